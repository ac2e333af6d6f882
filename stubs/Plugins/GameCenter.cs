// Stand-in for the device's leaderboard service (Game Center / Google Play Games leaderboards): keeps the scores it is sent, per leaderboard.
using System.Collections.Generic;
using UnityEngine;

public static class GameCenter
{
    // Every score sent, in the order sent, by leaderboard id.
    public static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

    public static void ReportScore(long score, string leaderboardId)
    {
        if (!Scores.ContainsKey(leaderboardId))
            Scores[leaderboardId] = new List<long>();
        Scores[leaderboardId].Add(score);
    }

    // The device would open its leaderboard screen; here the boards and their best scores are logged.
    public static void ShowLeaderboard()
    {
        string text = "Leaderboard:";
        foreach (KeyValuePair<string, List<long>> board in Scores)
        {
            long best = 0;
            foreach (long score in board.Value)
                if (score > best)
                    best = score;
            text += " " + board.Key + " " + best;
        }
        EngineHost.Log(text);
    }
}
