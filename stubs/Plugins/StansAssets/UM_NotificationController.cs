// Stand-in for Stan's Assets Ultimate Mobile local notifications, UM_NotificationController, and Android Native's
// toast (not the real asset): scheduled notifications are kept in a list with their due time; every call is
// recorded in Calls (tests read it) and logged.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public class UM_LocalNotification
{
    public int Id;
    public string Title;
    public string Message;
    public DateTime DueTime;
}

public class UM_NotificationController : Singleton<UM_NotificationController>
{
    public static readonly SA_CallLog Calls = new SA_CallLog("UM_NotificationController");
    /// <summary>Notifications waiting to fire.</summary>
    public static readonly List<UM_LocalNotification> Scheduled = new List<UM_LocalNotification>();
    private static int s_lastId;

    /// <summary>Schedules a notification after the given seconds and returns its id.</summary>
    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        var n = new UM_LocalNotification { Id = ++s_lastId, Title = title, Message = message, DueTime = DateTime.Now.AddSeconds(seconds) };
        Scheduled.Add(n);
        Calls.Record("ScheduleLocalNotification " + n.Id + " \"" + title + "\" \"" + message + "\" in " + seconds + "s");
        return n.Id;
    }

    public void CancelLocalNotification(int id)
    {
        Calls.Record("CancelLocalNotification " + id + (Scheduled.RemoveAll(n => n.Id == id) > 0 ? "" : " (none)"));
    }

    public void CancelAllLocalNotifications()
    {
        Calls.Record("CancelAllLocalNotifications (" + Scheduled.Count + ")");
        Scheduled.Clear();
    }

    /// <summary>Shows a notification at once.</summary>
    public void ShowNotificationPoup(string title, string message)
    {
        Calls.Record("ShowNotificationPoup \"" + title + "\" \"" + message + "\"");
    }
}

/// <summary>Android Native toast: a short (0) or long (1) message at the bottom of the screen.</summary>
public static class AndroidToast
{
    public static void ShowToastNotification(string text, int duration)
    {
        UM_NotificationController.Calls.Record("Toast " + (duration == 0 ? "short" : "long") + " \"" + text + "\"");
    }
}
