/*
 * On Awake, asks the game service manager to connect unless its state is already CONNECTED.
 */
using UnityEngine;

public class ConnectToGooglePlayOnAwake : MonoBehaviour  {
	// Use this for initialization
	void Awake ()
    {
        if(SA_Singleton<UM_GameServiceManager>.instance.ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            SA_Singleton<UM_GameServiceManager>.instance.Connect();
        }
	}
}
