using UnityEngine;

public class Test : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Debug keys: T wipes all PlayerPrefs, O sets the game state to GameOver.
		if(Input.GetKeyDown(KeyCode.T))
		{
			PlayerPrefs.DeleteAll();
			Debug.Log ("PlayerPrefs.DeleteAll ();");
		}


		if(Input.GetKeyDown(KeyCode.O))
		{
			Singleton<GameManager>.Instance.gameState = GameState.GameOver;
		}
	}
}
