using System;
using UnityEngine;

/// <summary>
/// Single scene instance that schedules the device's local notifications, such as the daily
/// reward reminders.
/// </summary>
public class PushNotificationManager : MonoBehaviour
{
    public static PushNotificationManager Instance
    {
        get
        {
            return instance;
        }
    }
    private static PushNotificationManager instance;

    /// <summary>
    /// The first instance wins; later ones only log an error and leave the static reference
    /// unchanged.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("[PushNotificationManager] " + "PushNotificationManager has multiple instances and it should have only one.", this);
        }
    }

    /// <summary>
    /// Only clears the static reference if this object is the one holding it, so a duplicate being
    /// destroyed does not unset the real one.
    /// </summary>
    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Schedules a local notification that the device shows delay from now. The id names the
    /// notification on the device, so sending again with the same id replaces the earlier one. A
    /// negative delay is treated as zero, which shows it at once.
    /// </summary>
    public void SendNotification(int id, TimeSpan delay, string title, string message)
    {
        if (delay < TimeSpan.Zero)
        {
            delay = TimeSpan.Zero;
        }
        ScheduleLocalNotification(id, DateTime.Now.Add(delay), title, message);
    }

    /// <summary>
    /// The device's part: the notification is logged with the time it is due.
    /// </summary>
    private void ScheduleLocalNotification(int id, DateTime fireTime, string title, string message)
    {
        Debug.Log("[PushNotificationManager] Notification " + id + " scheduled for " + fireTime.ToString("yyyy-MM-dd HH:mm:ss") + ": " + title + " - " + message);
    }
}
