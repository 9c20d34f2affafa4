/*
 * Starts Umeng analytics on Start with the runtime platform name as channel id, then turns its
 * logging off.
 */
using UnityEngine;

public class StartUmengAnalyticsOnStart : MonoBehaviour {
	// Use this for initialization
	void Start () {	
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", Application.platform.ToString());
		Umeng.Analytics.SetLogEnabled(false);
	}
}
