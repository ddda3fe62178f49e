/*
 * Lets any code send a notification to the player.
 */
namespace ElleLia.VF.Notification.Logic
{
    public interface INotificationSceneManager
    {
        void Print(DefaultNotification p_notification);
    }
}
