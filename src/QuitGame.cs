/*
 * Quits the application and logs the quit call when Entry runs.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
	public void Entry()
    {
        Application.Quit();
        Debug.Log("Application.Quit ();");
    }

}
