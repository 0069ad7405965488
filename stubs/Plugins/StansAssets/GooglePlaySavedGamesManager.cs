// Stand-in for Stan's Assets Android Native saved games, GooglePlaySavedGamesManager (not the real asset): each
// signed-in player's snapshots are files under Application.persistentDataPath/CloudSave/<player id>/.
using System;
using System.IO;
using System.Text;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    public static readonly SA_CallLog Calls = new SA_CallLog("GooglePlaySavedGamesManager");

    /// <summary>Writes a snapshot of the signed-in player; fails while nobody is signed in.</summary>
    public void CreateNewSnapshot(string name, string data, Action<bool> onResult)
    {
        string path = SnapshotPath(name);
        if (path == null)
        {
            Calls.Record("CreateNewSnapshot " + name + " failed: not signed in");
            onResult?.Invoke(false);
            return;
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data ?? string.Empty, Encoding.UTF8);
        Calls.Record("CreateNewSnapshot " + name + " (" + (data ?? string.Empty).Length + " chars)");
        onResult?.Invoke(true);
    }

    /// <summary>Reads a snapshot: onResult(true, data), or (true, null) when there is none, or (false, null) while signed out.</summary>
    public void LoadSnapshot(string name, Action<bool, string> onResult)
    {
        string path = SnapshotPath(name);
        if (path == null)
        {
            Calls.Record("LoadSnapshot " + name + " failed: not signed in");
            onResult?.Invoke(false, null);
            return;
        }
        string data = File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : null;
        Calls.Record("LoadSnapshot " + name + (data == null ? " (none)" : ""));
        onResult?.Invoke(true, data);
    }

    private static string SnapshotPath(string name)
    {
        var player = UM_GameServiceManager.Instance.Player;
        if (!UM_GameServiceManager.Instance.IsConnected || player == null)
            return null;
        return Path.Combine(Application.persistentDataPath, "CloudSave", Safe(player.PlayerId), Safe(name) + ".json");
    }

    private static string Safe(string s)
    {
        foreach (char c in Path.GetInvalidFileNameChars())
            s = s.Replace(c, '_');
        return s;
    }
}
