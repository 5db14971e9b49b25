/*
 * Lists the small-icon choices available through NotificationParams.SmallIcon.
 */
namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Icons for notification.
    /// </summary>
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star
    }
}
