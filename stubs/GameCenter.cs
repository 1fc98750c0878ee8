// Stand-in for Game Center sign-in and leaderboards: the local player signs in, reported scores
// are kept and shown.
using System;
using System.Collections.Generic;

public static class GameCenter
{
    public static bool signedIn;
    public static readonly Dictionary<string, int> scores = new Dictionary<string, int>();

    public static void SignIn()
    {
        signedIn = true;
        Console.WriteLine("  game center: signed in");
    }

    public static void ReportScore(string leaderboard, int score)
    {
        scores[leaderboard] = score;
        Console.WriteLine("  game center: " + leaderboard + " score " + score);
    }

    public static void ShowLeaderboard()
    {
        Console.WriteLine("  game center leaderboards:" + (scores.Count == 0 ? " none" : string.Empty));
        foreach (KeyValuePair<string, int> score in scores)
        {
            Console.WriteLine("    " + score.Key + ": " + score.Value);
        }
    }
}
