/*
 * Serializes a NotificationData into the compact JSON body sent when registering a device.
 */
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.PushNotification.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.Main.PushNotification.Parser
{
    public class PushNotificationDataParserV2 : PushNotificationDataParser
    {
        #region Methods

        /// <summary>
        /// Writes the keys id, deviceid, platform and language, plus a literal "items" key;
        /// Formatting.None produces a single line with no indentation. The message fields of
        /// NotificationData are not written.
        /// </summary>
        public override string ParseRegisterInfoToJson(NotificationData notifyData)
        {
            JObject deviceRegistration = new JObject();

            deviceRegistration.AddStringValue(PushNotificationJsonV2.ID, notifyData.Id);
            deviceRegistration.AddStringValue(PushNotificationJsonV2.DEVICEID, notifyData.DeviceId);
            deviceRegistration.AddStringValue(PushNotificationJsonV2.PLATFORM, notifyData.Platform);
            deviceRegistration.AddStringValue(PushNotificationJsonV2.LANGUAGE, notifyData.Language);
            deviceRegistration.AddStringValue("items", notifyData.Items);
            return deviceRegistration.ToString(Formatting.None);
        }
        #endregion
    }
}
