/*
 * Entry asks UniRate to show its rating prompt if a network is available.
 */
using UnityEngine;

public class RateApp : MonoBehaviour
{
	public void Entry()
    {
        UniRate.Instance.PromptIfNetworkAvailable();
    }

}
