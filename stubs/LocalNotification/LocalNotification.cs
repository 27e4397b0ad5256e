// Stand-in for the Android local-notification plugin: there is no notification tray, so nothing is scheduled.
using System;
using UnityEngine;

public static class LocalNotification
{
    public static void SetNotificationIcon(string smallIcon, string largeIcon)
    {
    }

    public static void SendNotification(int id, TimeSpan delay, string title, string message, Color bgColor, bool sound, bool vibrate, bool lights, string bigIcon, string soundName, string channel)
    {
    }

    public static void CancelNotification(int id)
    {
    }

    public static void ClearNotifications()
    {
    }
}
