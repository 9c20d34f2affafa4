using UnityEngine;

public class ShowLeaderboardUI : MonoBehaviour {

#if UNITY_ANDROID
	void Awake()
	{
	}
	
	public void Entry()
	{
		ReportScore ();
		OpenLeaderboard ();
	}

	void ReportScore()
	{
		if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED)
		{
			SA_Singleton<UM_GameServiceManager>.instance.Connect();
		}
		SA_Singleton<UM_GameServiceManager>.instance.SubmitScore("leaderboard",Singleton<GameManager>.Instance.bestScore);
	}
	
	void OpenLeaderboard()
	{
		if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED)
		{
			SA_Singleton<UM_GameServiceManager>.instance.Connect();
		}
		
		SA_Singleton<UM_GameServiceManager>.instance.ShowLeaderBoardUI("leaderboard");
		
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
	}
	
	void ActionConnectionResultReceived (GooglePlayConnectionResult result) {
		GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
		
		Debug.Log("Show Leaderboard UI : " + result.code.ToString ());
	}
#endif
	
}
