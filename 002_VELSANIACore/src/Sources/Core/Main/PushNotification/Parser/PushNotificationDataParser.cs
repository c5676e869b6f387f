/*
 * Chooses the push-notification JSON parser from the ALARM server plugin's major version and
 * declares the serialization calls every parser provides.
 */
using System;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.PushNotification.Model;

namespace VELSANIA.Core.Main.PushNotification.Parser
{
    public abstract class PushNotificationDataParser : BaseDataParser
    {
        #region Properties

        public static PushNotificationDataParser Instance
        {
            get
            {
                // Each read builds a new parser. Majors 1 and 2 both get
                // PushNotificationDataParserV2, while a mock machine or any other major, such as
                // 3, falls through to NotSupportedException.
                VersionManager.VersionHolder serverVersion = CoreManager.Instance.VersionManager.GetServerPluginVersion(Plugins.ServerPluginList.ALARM);

                if (CoreManager.Instance.Machine.IsMock == false)
                {
                    switch (serverVersion.Major)
                    {
                        case 1:
                            return new PushNotificationDataParserV2();
                        case 2:
                            return new PushNotificationDataParserV2();
                        default:
                            break;
                    }
                }
                throw new NotSupportedException(string.Format("Unsupported version: {0}", serverVersion));
            }
        }

        #endregion

        #region Methods

        public abstract string ParseRegisterInfoToJson(NotificationData notifyData);

        /// <summary>
        /// The base version throws NotSupportedException, so a parser has to override it to produce
        /// unregister bodies.
        /// </summary>
        public virtual string ParseUnRegisterInfoToJson(string registrationId)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
