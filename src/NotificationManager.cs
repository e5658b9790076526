/*
 * Schedules local notifications through the Android notification API and keeps its own record of
 * each one, keyed by a request id it generates. Each record keeps its registration time and its
 * delay, so SetOn can cancel everything and re-schedule only the notifications with time left. A
 * notification is handed to the system only while the player's notification_on setting is true,
 * but it is recorded either way. Init sets up the mission refresh and calling-back reminders;
 * pausing the app arms a short chest reminder, and resuming removes it.
 */
#define DORVIMEX_DEBUG_LOG
using SA.iOS.UserNotifications;
using System.Collections.Generic;
using UnityEngine;
using SA.Android.App;
using System;
using SA.Android.Manifest;
using System.Linq;
using Dorvimex.Core;
using Dorvimex.Core.Libraries;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.Entity;
using Dorvimex.Game.EntityData;

/// <summary>
/// Record of one requested notification; registerTime plus timeSpan gives its firing time, which is
/// used to work out the remaining delay when rescheduling.
/// </summary>
public class Notification
{
    public DateTime registerTime;

    public TimeSpan timeSpan;
    public NotificationType type;

    public string title;

    public string content;

    public Notification(DateTime registerTime, TimeSpan timeSpan, NotificationType type, string title, string content)
    {
        this.registerTime = registerTime;
        this.timeSpan = timeSpan;
        this.type = type;
        this.title = title;
        this.content = content;
    }
}

public class NotificationManager : MonoBehaviour
{
    // =========================================================
    // Public Fields
    // =========================================================
    public static NotificationManager Instance;

    // =========================================================
    // Internal/Private Fields
    // =========================================================

    int requestCounter;
    /// <summary>
    /// Holds every notification added since the last CancelAll or SetOn, keyed by request id; the
    /// by-type unschedule and query methods search it.
    /// </summary>
    Dictionary<int, Notification> notificationDic = new Dictionary<int, Notification>();

    // =========================================================
    // Public Methods
    // =========================================================
    NotificationManager() { }

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        ScheduleMissionRefreshNotification();
        ScheduleCallingBackNotification();
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            UnscheduleAllByType(NotificationType.ForgetToUnlockChest);
            return;
        }
        SortedDictionary<int, ChestDBEntity> chestDic = ClientDataController.Instance.fromServerData.playerData.playerChest;
        bool hasIdleChest = chestDic.Values.Any(chest => chest.ActiveStatus == EChestActiveStatus.Cycle_Idle);
        // A countdown chest counts as incomplete while its required time minus the elapsed time is
        // still positive, so 600 s required with 450 s elapsed leaves 150 s.
        bool hasIncompleteCountdownChest = chestDic.Values.Any(chest => chest.ActiveStatus == EChestActiveStatus.Cycle_Countdown && (chest.mainExcel.requireTime - (TimeControl.GetNowTime() - chest.ChestStartTime)).TotalSeconds > 0);

        // The reminder is armed only when a chest sits idle and no chest is still counting down.
        if (hasIdleChest && !hasIncompleteCountdownChest)
        {
            Add(GameDefinitions.Instance.NOTIFICATION_ID_FORGETTOOPENCHEST, TimeSpan.FromSeconds(5), string.Empty, string.Empty);
        }

    }

    public void Add(Notification notification)
    {
        AN_NotificationCompat.Builder builder = new AN_NotificationCompat.Builder();

        builder.SetContentTitle(notification.title);
        builder.SetContentText(notification.content);
        builder.SetSmallIcon("icon");

        var trigger = new AN_AlarmNotificationTrigger();
        trigger.SetDate(notification.timeSpan);

        // Ids increase by one per request and restart at 0 after CancelAll or SetOn.
        int notificationId = requestCounter++;

        var request = new AN_NotificationRequest(notificationId, builder, trigger);

        if (!notificationDic.ContainsKey(notificationId))
        {
            notificationDic.Add(notificationId, notification);
        }

        // When notifications are off, the request is still recorded so SetOn can schedule it
        // later.
        if (ClientDataController.Instance.clientLocalData.notification_on)
        {
            AN_NotificationManager.Schedule(request);
        }

        PrintAllNotification();

    }

    public void Add(string title, string content, TimeSpan timeSpan, NotificationType type)
    {
        Notification thisNotifiaction = new Notification(TimeControl.GetNowTime(), timeSpan, type, title, content);
        Add(thisNotifiaction);
    }

    public void Add(int dataId, TimeSpan timeSpan, string prefix = "", string suffix = "")
    {
        NotificationExcelEntity notificationData = NotificationExcelManager.Instance.GetDataByID(dataId);
        Add(notificationData.title, prefix + notificationData.content + suffix, timeSpan, notificationData.type);
    }

    public void Add(int dataId, DateTime timePoint)
    {
        // Converts an absolute time into a delay from now; a time in the past gives a negative
        // span.
        Add(dataId, timePoint.Subtract(TimeControl.GetNowTime()));
    }


    public void Unschedule(int id)
    {
        AN_NotificationManager.Unschedule(id);
        notificationDic.Remove(id);
    }

    public void UnscheduleAllByType(NotificationType type)
    {
        // Ids are collected first because Unschedule removes entries from the dictionary, which
        // cannot change while it is being enumerated.
        List<int> removeList = new List<int>();
        foreach (KeyValuePair<int, Notification> kvp in notificationDic)
        {
            if (kvp.Value.type == type)
            {
                removeList.Add(kvp.Key);
            }
        }
        foreach (int id in removeList)
        {
            Unschedule(id);
        }
    }

    public void Cancel(int id)
    {
        AN_NotificationManager.Cancel(id);
        notificationDic.Remove(id);
    }

    public void CancelAll()
    {
        AN_NotificationManager.CancelAll();
        this.requestCounter = 0;
        this.notificationDic.Clear();
    }

    public Dictionary<int, Notification> GetNotificationsByType(NotificationType type)
    {
        return notificationDic.Where(kvp => kvp.Value.type == type).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    /// <summary>
    /// Rebuilds the schedule from the records. The remaining delay is the original span minus the
    /// time since registration, so a 1 h notification registered 10 min ago is re-added with 50
    /// min. Expired notifications and chest reminders are dropped, and the rest get fresh ids
    /// starting at 0.
    /// </summary>
    public void SetOn()
    {
        AN_NotificationManager.CancelAll();
        this.requestCounter = 0;
        List<Notification> notifications = notificationDic.Values.ToList();
        this.notificationDic.Clear();

        for (int i = 0; i < notifications.Count; i++)
        {
            Notification notification = notifications[i];
            TimeSpan timeLeft = notification.timeSpan - (TimeControl.GetNowTime() - notification.registerTime);
            if (timeLeft.TotalSeconds > 0 && notification.type != NotificationType.ForgetToUnlockChest)
            {
                Add(notification.title, notification.content, timeLeft, notification.type);
            }
        }
    }

    /// <summary>
    /// Only cancels with the system; the records are kept so SetOn can restore them.
    /// </summary>
    public void SetOff()
    {
        AN_NotificationManager.CancelAll();
    }

    public void ScheduleMissionRefreshNotification()
    {
        UnscheduleAllByType(NotificationType.MissionRefreshed);
        TimeSpan timePoint1 = DailyRoutineExcelManager.Instance.GetTimeToNearestTimeSpan("AddNewMissionRoutine");
        // Sets three mission refresh reminders a day apart, so a nearest routine time 3 h away
        // gives 3 h, 27 h and 51 h.
        TimeSpan timePoint2 = timePoint1 + new TimeSpan(24, 0, 0);
        TimeSpan timePoint3 = timePoint2 + new TimeSpan(24, 0, 0);

        Add(GameDefinitions.Instance.NOTIFICATION_ID_MISSIONREFRESHED, timePoint1, string.Empty, string.Empty);
        Add(GameDefinitions.Instance.NOTIFICATION_ID_MISSIONREFRESHED, timePoint2, string.Empty, string.Empty);
        Add(GameDefinitions.Instance.NOTIFICATION_ID_MISSIONREFRESHED, timePoint3, string.Empty, string.Empty);
    }

    public void ScheduleCallingBackNotification()
    {
        // Any earlier calling-back reminder is removed, so only one 72 h reminder is pending at a
        // time.
        UnscheduleAllByType(NotificationType.CallingBack);
        Add(GameDefinitions.Instance.NOTIFICATION_ID_CALLINGBACK, new TimeSpan(72, 0, 0), string.Empty, string.Empty);
    }

    public void PrintAllNotification()
    {
        // Logs at error level after every add, with the count and each id's type.
        DorvimexLogger.LogError("Notification count:" + this.notificationDic.Count);
        foreach (KeyValuePair<int, Notification> kvp in notificationDic)
        {
            DorvimexLogger.LogError(kvp.Key + ": " + kvp.Value.type);
        }
    }
}
