/*
 * Receiver contract for push messages: an object argument passed along with the NotificationData
 * payload.
 */
using VELSANIA.Core.Main.PushNotification.Model;

namespace VELSANIA.Core.Main.PushNotification
{
    public interface IPushNotification
    {
        void NotificationMessage(object obj, NotificationData pushMessage);
    }
}
