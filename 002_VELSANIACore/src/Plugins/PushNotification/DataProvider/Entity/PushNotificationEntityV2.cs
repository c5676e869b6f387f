/*
 * Builds the version 2 push registration paths and sends requests through the inherited Upload
 * call. Every path starts at "push" and gains a "layer" segment when the product type is Layer.
 * RegisterDevice posts to that base path, while UnRegisterDevice sends DELETE to the base path
 * followed by the device id.
 */
using System.Security;
using VELSANIA.Core.DataProvider.Entity;

namespace VELSANIA.Core.Main.PushNotification.DataProvider.Entity
{
    public class PushNotificationEntityV2 : PushNotificationEntity
    {
        public PushNotificationEntityV2()
            : base()
        {
        }

        public override object RegisterDevice(string id, string data, object userState, OnRequestCompleted completedHandler)
        {
            string path = string.Format("push");
            // The product type decides the segment, so a Layer build registers at "push/layer"
            // instead of "push".
            if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer)
            {
                path = string.Format("push/layer");
            }
            return this.Upload("POST", path, data, userState, completedHandler);
        }

        public override object UnRegisterDevice(string id, string data, object userState, OnRequestCompleted completedHandler)
        {
            // Reusing UnRegisterDevicePath keeps the DELETE target identical to the path that
            // callers obtain separately.
            string path = this.UnRegisterDevicePath(id);
            return this.Upload("DELETE", path, data, userState, completedHandler);
        }

        public override string UnRegisterDevicePath(string id)
        {
            // The id is inserted as given: "abc" yields "push/abc", or "push/layer/abc" for Layer.
            string path = string.Format("push/{0}", id);
            if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer)
            {
                path = string.Format("push/layer/{0}", id);
            }
            return path;
        }
        public override string GetRegisteredDevicesPath()
        {
            // Matches the RegisterDevice path but only returns it, sending no request.
            string path = string.Format("push");
            if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer)
            {
                path = string.Format("push/layer");
            }
            return path;
        }
    }
}
