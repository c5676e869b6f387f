/*
 * Holds one device's push registration; PushNotificationController fills it, and the V2 parser
 * writes Id, DeviceId, Platform, Language and Items as JSON.
 */
namespace VELSANIA.Core.Main.PushNotification.Model
{
    public class NotificationData
    {
        public NotificationData() { }

        public string Id { get; set; }

        public string DeviceId { get; set; }

        public string Platform { get; set; }

        public string Language { get; set; }

        public string Items { get; set; }

        public string Message1 { get; set; }

        public string Message2 { get; set; }

        public string Message3 { get; set; }
    }
}
