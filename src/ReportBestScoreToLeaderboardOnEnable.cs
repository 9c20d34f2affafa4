/*
 * Whenever enabled, submits GameManager's best score to "leaderboard" if the game service is
 * connected; otherwise submits nothing.
 */
using UnityEngine;

public class ReportBestScoreToLeaderboardOnEnable : MonoBehaviour
{
    void OnEnable()
    {
        if (UM_GameServiceManager.instance.ConnectionSate == UM_ConnectionState.CONNECTED)
        {
            UM_GameServiceManager.instance.SubmitScore(
                "leaderboard", GameManager.Instance.bestScore);
        }
    }
}
