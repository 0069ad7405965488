// Stand-in for Stan's Assets Ultimate Mobile UM_GameServiceManager (not the real asset): sign-in of a local player,
// leaderboards and achievements. Settings (environment variables): PLATFORM_PLAYER_ID and PLATFORM_PLAYER_NAME give
// the player signed in; PLATFORM_LOGIN_FAIL=1 makes sign-in fail. Leaderboard and achievement calls are recorded
// in Calls (tests read it) and logged.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_PlayerTemplate
{
    public UM_PlayerTemplate(string playerId, string name)
    {
        PlayerId = playerId;
        Name = name;
    }

    public string PlayerId { get; private set; }
    public string Name { get; private set; }
    /// <summary>Null until LoadSmallPhoto.</summary>
    public Texture2D SmallPhoto { get; private set; }

    public void LoadSmallPhoto()
    {
        SmallPhoto = new Texture2D(96, 96) { name = "photo_" + PlayerId };
    }
}

public class UM_GameServiceManager : Singleton<UM_GameServiceManager>
{
    public static readonly SA_CallLog Calls = new SA_CallLog("UM_GameServiceManager");

    /// <summary>Leaderboard id → best score submitted.</summary>
    public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
    /// <summary>Achievement id → progress in percent (100 = unlocked).</summary>
    public static readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();

    public UM_ConnectionState ConnectionState { get; private set; } = UM_ConnectionState.UNDEFINED;
    public bool IsConnected => ConnectionState == UM_ConnectionState.CONNECTED;
    /// <summary>The signed-in player; null while signed out.</summary>
    public UM_PlayerTemplate Player { get; private set; }

    /// <summary>Signs in the local player named by the settings; reports whether it worked.</summary>
    public void Connect(Action<bool> onResult)
    {
        if (!IsConnected)
        {
            ConnectionState = UM_ConnectionState.CONNECTING;
            if (Environment.GetEnvironmentVariable("PLATFORM_LOGIN_FAIL") == "1")
            {
                ConnectionState = UM_ConnectionState.DISCONNECTED;
                Calls.Record("Connect failed");
            }
            else
            {
                string user = Environment.UserName;
                string id = Environment.GetEnvironmentVariable("PLATFORM_PLAYER_ID");
                string name = Environment.GetEnvironmentVariable("PLATFORM_PLAYER_NAME");
                Player = new UM_PlayerTemplate(string.IsNullOrEmpty(id) ? "local-" + user : id, string.IsNullOrEmpty(name) ? user : name);
                ConnectionState = UM_ConnectionState.CONNECTED;
                Calls.Record("Connect " + Player.PlayerId);
            }
        }
        onResult?.Invoke(IsConnected);
    }

    public void Disconnect()
    {
        Calls.Record("Disconnect");
        Player = null;
        ConnectionState = UM_ConnectionState.DISCONNECTED;
    }

    public void ShowLeaderBoardsUI() => Calls.Record("ShowLeaderBoardsUI");

    public void ShowLeaderBoardUI(string leaderboardId) => Calls.Record("ShowLeaderBoardUI " + leaderboardId);

    /// <summary>Keeps the best score per leaderboard; fails while signed out.</summary>
    public void SubmitScore(string leaderboardId, long score, Action<bool, string> onResult)
    {
        if (!IsConnected)
        {
            Calls.Record("SubmitScore " + leaderboardId + " " + score + " failed: not signed in");
            onResult?.Invoke(false, "not signed in");
            return;
        }
        Calls.Record("SubmitScore " + leaderboardId + " " + score);
        if (!Scores.TryGetValue(leaderboardId, out long best) || score > best)
            Scores[leaderboardId] = score;
        onResult?.Invoke(true, null);
    }

    public void ShowAchievementsUI() => Calls.Record("ShowAchievementsUI");

    public void UnlockAchievement(string achievementId)
    {
        Calls.Record("UnlockAchievement " + achievementId);
        Achievements[achievementId] = 100f;
    }

    public void IncrementAchievement(string achievementId, float percentage)
    {
        Calls.Record("IncrementAchievement " + achievementId + " " + percentage);
        Achievements.TryGetValue(achievementId, out float progress);
        Achievements[achievementId] = Math.Min(100f, progress + percentage);
    }

    public void ResetAchievements()
    {
        Calls.Record("ResetAchievements");
        Achievements.Clear();
    }
}
