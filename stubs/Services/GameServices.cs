// Stand-in for the mobile plug-in's game services (UM_GameServiceManager, GooglePlayConnection):
// connects at once, keeps each leaderboard's best submitted score and logs the leaderboard when asked
// to show it. No server is reached.
using System;
using System.Collections.Generic;
using UnityHost;

public enum UM_ConnectionState { UNDEFINED, CONNECTED }

public enum GP_GamesStatusCodes { SUCCESS = 0 }

public class GooglePlayConnectionResult
{
    public GP_GamesStatusCodes code;
}

public static class GooglePlayConnection
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    internal static void Connected()
    {
        if (ActionConnectionResultReceived != null)
            ActionConnectionResultReceived(new GooglePlayConnectionResult { code = GP_GamesStatusCodes.SUCCESS });
    }

    internal static void Clear() { ActionConnectionResultReceived = null; }
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
    Dictionary<string, long> m_bestScores = new Dictionary<string, long>();

    public UM_ConnectionState ConnectionSate { get; private set; }

    public void Connect()
    {
        ConnectionSate = UM_ConnectionState.CONNECTED;
        Host.Log("game services: connected");
        GooglePlayConnection.Connected();
    }

    public void SubmitScore(string leaderboardId, long score)
    {
        if (ConnectionSate != UM_ConnectionState.CONNECTED)
        {
            Host.Log("game services: not connected, score " + score + " not sent");
            return;
        }
        long best;
        if (!m_bestScores.TryGetValue(leaderboardId, out best) || score > best)
            m_bestScores[leaderboardId] = score;
        Host.Log("game services: " + leaderboardId + " got " + score + ", best " + m_bestScores[leaderboardId]);
    }

    public void ShowLeaderBoardUI(string leaderboardId)
    {
        long best;
        m_bestScores.TryGetValue(leaderboardId, out best);
        Host.Log("game services: showing " + leaderboardId + ", best " + best);
    }
}
