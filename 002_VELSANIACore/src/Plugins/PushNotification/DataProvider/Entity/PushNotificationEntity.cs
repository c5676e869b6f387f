/*
 * Chooses the push-notification entity that builds device registration requests for the server's
 * alarm plugin. Instance reads the alarm plugin's server version and the machine's mock flag, then
 * GetInstance maps them to a concrete subclass, which supplies the register and unregister calls
 * and their paths.
 */
using System.Security;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.Plugins;
using System.Net.Http;

namespace VELSANIA.Core.Main.PushNotification.DataProvider.Entity
{
    public abstract class PushNotificationEntity : BaseEntity
    {
        public PushNotificationEntity() : base() { }

        public static PushNotificationEntity Instance
        {
            get
            {
                // Each read of Instance queries the version again and returns a new object, so
                // callers share no entity state.
                VersionManager.VersionHolder v = CoreManager.Instance.VersionManager.GetServerPluginVersion(ServerPluginList.ALARM);
                return GetInstance(v.Major, CoreManager.Instance.Machine.IsMock);
            }
        }

        public static PushNotificationEntity GetInstance(int version, bool isMock = false)
        {
            // Only major version 2 on a non-mock machine is served; for example, version 3, or
            // version 2 on a mock machine, throws NotSupportedException.
            if (!isMock && version == 2)
            {
                return new PushNotificationEntityV2();
            }

            throw new System.NotSupportedException(string.Format("Unsupported version: {0}", version));
        }

        public abstract object RegisterDevice(string id, string data, object userState, OnRequestCompleted completedHandler);

        public abstract object UnRegisterDevice(string id, string data, object userState, OnRequestCompleted completedHandler);

        public abstract string UnRegisterDevicePath(string id);

        public abstract string GetRegisteredDevicesPath();
    }
}
