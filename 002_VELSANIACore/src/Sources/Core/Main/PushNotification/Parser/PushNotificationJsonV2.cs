/*
 * Holds the JSON key names used by the V2 push-notification format. ROOT and ITEMS share the value
 * "items", and the registration parser writes that key as a literal string rather than through
 * either constant.
 */
namespace VELSANIA.Core.Main.PushNotification.Parser
{
    public class PushNotificationJsonV2
    {
        public static readonly string ROOT = "items";
        public static readonly string ERROR = "errors";
        public static readonly string ID = "id";
        public static readonly string DEVICEID = "deviceid";
        public static readonly string PLATFORM = "platform";
        public static readonly string LANGUAGE = "language";
        public static readonly string ITEMS = "items";
        public static readonly string MESSAGE1 = "message1";
        public static readonly string MESSAGE2 = "message2";
        public static readonly string MESSAGE3 = "message3";
        #region Constructors
        public PushNotificationJsonV2()
        {
            /* Nothing to do */
        }
        #endregion
    }
}
