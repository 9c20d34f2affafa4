// Stand-ins for the sharing of the mobile plug-in (UM_ShareUtility), the rating prompt (UniRate) and
// the analytics SDK (Umeng.Analytics): each logs what it was asked to do. Nothing reaches a network.
using UnityEngine;
using UnityHost;

public static class UM_ShareUtility
{
    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Host.Log("share: " + caption + ": " + message + " [image " + texture.width + "x" + texture.height + "]");
    }
}

public class UniRate
{
    static UniRate s_instance;

    public static UniRate Instance { get { return s_instance ?? (s_instance = new UniRate()); } }

    internal static void Clear() { s_instance = null; }

    public void PromptIfNetworkAvailable()
    {
        Host.Log("rate: prompt shown");
    }
}

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Host.Log("analytics: started, app key " + appKey + ", channel " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Host.Log("analytics: log " + (value ? "on" : "off"));
        }
    }
}
