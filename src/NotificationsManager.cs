/*
 * Keeps one scene instance that connects the UTNotifications Manager to the game. Start attaches
 * the click, registration and receive handlers before calling Initialize. Received notifications
 * collect in a list that GetLatestNotification drains, while the clicked one is kept apart as
 * EntryNotification. Registration details go into DataManager's ParseDataStore, and
 * ParseNotificationsBulkUpdate sends a dictionary to a Parse cloud function and only logs
 * failures.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InfiniteRunner.Game;
using Parse;
using UTNotifications;

public class NotificationsManager : MonoBehaviour
{
    private List<ReceivedNotification> receivedNotifications = new List<ReceivedNotification>();

    private static NotificationsManager instance;

    private ReceivedNotification entryNotification;

    public static NotificationsManager Instance
    {
        get { return instance; }
    }

    public ReceivedNotification EntryNotification
    {
        get { return entryNotification; }
        set { entryNotification = value; }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject, so the first instance
            // stays the one Instance returns.
            Destroy(this);
        }
    }
	// Use this for initialization
	void Start ()
    {
        Manager manager = Manager.Instance;
        manager.OnNotificationClicked += OnClicked;
        manager.OnSendRegistrationId += OnSendRegID;
        manager.OnNotificationsReceived += OnNotify;

        manager.Initialize(true, 0, false);

        if (Debug.isDebugBuild)
        {
            Debug.Log("UT initialize called");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnSendRegID(string providerName, string registrationId)
    {

        // Stored under fixed keys, so a later registration replaces the earlier provider and id.
        DataManager.instance.parseDataStore.StoreData(DeviceDataKey.platform,providerName);
        DataManager.instance.parseDataStore.StoreData(DeviceDataKey.deviceToken,registrationId);

    }

    void OnNotify(IList<ReceivedNotification> notifications)
    {
        receivedNotifications.AddRange(notifications);
    }

    public void ParseNotificationsBulkUpdate(Dictionary<string,object> dict)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Bulk Data Sent");
        }
        try
        {
            // The call runs asynchronously and this method returns before it finishes; the
            // continuation only logs failures in debug builds, and the try/catch covers only
            // errors raised while starting the call.
            ParseCloud.CallFunctionAsync<string>("bulkStoreNotificationData", dict).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    foreach (var e in t.Exception.InnerExceptions)
                    {
                        ParseException pe = (ParseException) e;
                        if (Debug.isDebugBuild)
                        {
                            Debug.Log(pe.Message);
                        }
                    }
                }
            });

        }
        catch (System.Exception e)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(e.Message + e.StackTrace);
            }
        }
    }

    public void OnClicked(ReceivedNotification notification)
    {
        if (notification != null)
        {
            entryNotification = notification;
        }
        else
        {
            // A null click still sets EntryNotification, to a placeholder with id -1 and ERROR
            // text, so readers get a non-null value.
            entryNotification = new ReceivedNotification("ERROR", "ERROR", -1, null, "ERROR");
        }
        // Handle notification(s) clicked if you want
        if (notification != null && notification.userData != null)
        {
            foreach (KeyValuePair<string, string> keyVal in notification.userData)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log(keyVal.Key + " : " + keyVal.Value);
                }
            }
        }
    }

    public ReceivedNotification GetNotification(int index)
    {
        // Returns null when the index is at or past the count; unlike GetLatestNotification it
        // leaves the list unchanged.
        return index < receivedNotifications.Count ? receivedNotifications[index] : null;
    }

    public ReceivedNotification GetLatestNotification()
    {
        if (receivedNotifications.Count == 0)
        {
            return null;
        }
        ReceivedNotification latest = receivedNotifications[receivedNotifications.Count - 1];
        // Every pending notification is dropped, not only the returned one; with three queued, the
        // third is returned and the list ends empty.
        receivedNotifications.Clear();
        return latest;
    }

    public void clearNotifications()
    {
        receivedNotifications.Clear();
        // Also forgets the clicked entry notification.
        entryNotification = null;
    }

}
