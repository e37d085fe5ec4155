// Stand-in for Stan's Assets' Google Play services (GooglePlayConnection, GooglePlayManager). There is
// no sign-in server here: Connect() connects at once, and submitted scores stay in memory.
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection
{
    public static GPConnectionState State { get; private set; } = GPConnectionState.STATE_DISCONNECTED;
    public bool IsInitialized { get; private set; }
    public void Connect()
    {
        IsInitialized = true;
        State = GPConnectionState.STATE_CONNECTED;
        Debug.Output("[GooglePlay] connected");
    }
}

public class GooglePlayManager
{
    public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
    public void SubmitScoreById(string leaderboardId, long score)
    {
        scores[leaderboardId] = score;
        Debug.Output("[GooglePlay] score " + leaderboardId + " " + score);
    }
    public void ShowLeaderBoardsUI()
    {
        Debug.Output("[GooglePlay] leaderboards");
        foreach (var s in scores) Debug.Output("[GooglePlay] " + s.Key + " " + s.Value);
    }
}
