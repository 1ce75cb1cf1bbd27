// Stand-in for the Google Play Games leaderboards: it keeps each board's best score and prints them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var b in boards) Console.WriteLine($"Leaderboard {b.Key}: {b.Value}");
        }
    }
}
