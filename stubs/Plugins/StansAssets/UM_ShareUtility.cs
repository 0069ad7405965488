// Stand-in for Stan's Assets Ultimate Mobile sharing, UM_ShareUtility (not the real asset): posts to Twitter,
// Facebook or the system share sheet are recorded in Calls (tests read it) and logged; nothing leaves the machine.
using UnityEngine;

public static class UM_ShareUtility
{
    public static readonly SA_CallLog Calls = new SA_CallLog("UM_ShareUtility");

    public static void TwitterShare(string status, Texture2D texture = null)
    {
        Calls.Record("TwitterShare \"" + status + "\"" + Describe(texture));
    }

    public static void FacebookShare(string message, Texture2D texture = null)
    {
        Calls.Record("FacebookShare \"" + message + "\"" + Describe(texture));
    }

    public static void ShareMedia(string caption, string message, Texture2D texture)
    {
        Calls.Record("ShareMedia \"" + caption + "\" \"" + message + "\"" + Describe(texture));
    }

    private static string Describe(Texture2D texture)
    {
        return texture == null ? "" : " with image " + texture.width + "x" + texture.height;
    }
}
