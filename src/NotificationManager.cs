/*
 * Schedules the daily-gift Android notification through the SimpleAndroidNotifications plugin and
 * cancels pending ones. Access goes through Instance, which creates a host GameObject on first
 * use.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using System;

public class NotificationManager : MonoBehaviour
{
    private static NotificationManager instance;

    public static NotificationManager Instance
    {
        get
        {
            // Creates a new GameObject with this component the first time Instance is read while
            // the field is still empty.
            if (instance == null)
            {
                instance = new GameObject("Notification Manager").AddComponent<NotificationManager>();
            }

            return instance;
        }
    }

    const bool WithIndication = false;


    void Awake()
    {
    }

    void Start()
    {
        Debug.Log(TimeSpan.FromSeconds(1000).TotalHours);
    }

    void Update()
    {
        
    }

    public void SetGiftNotificationTimer(int afterSec)
    {
        // Each notification gets a random id in [0, int.MaxValue) and fires afterSec seconds after
        // this call.
        NotificationParams param = new NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromSeconds(afterSec),
            Title = "You daily gift is available!",
            Message = "Dive deep to pick it up!",
            Ticker = "Ticker",
            Sound = false,
            Vibrate = false,
            Light = false,
            SmallIcon = NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.6f, 1),
            LargeIcon = "app_icon",
        };

        Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(param);

    }

    public void CancelAll()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }
}
