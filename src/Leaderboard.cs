/*
 * Passes leaderboard work to Social: it shows the board UI and reports a score to the levels
 * board, then logs whether the report succeeded.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    public static Leaderboard instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShowLeaderboard()
    {
        Social.ShowLeaderboardUI();
    }

    public void ReportScore(int score)
    {
        Social.ReportScore(score, GPGSIds.leaderboard_levels, (bool success) =>
        {
            Debug.Log("Score reported: " + success);
        });
    }
}
