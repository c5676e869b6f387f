/*
 * Wraps the push registration calls as APICommand objects for the background command queue. Each
 * APICall returns null when PushNotificationEntity.Instance is null; otherwise it starts the
 * request on that entity and passes HandleOnCompleted as the completion callback. RegisterCommand
 * turns its NotificationData into a JSON body using the parser chosen for the server version,
 * while UnRegisterCommand sends only the registration id with an empty body. The event-argument
 * classes carry each outcome back to subscribers, and GetRegisterEventArgs adds an IsRegistered
 * flag.
 */
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.PushNotification.DataProvider.Entity;
using VELSANIA.Core.Main.PushNotification.Model;
using VELSANIA.Core.Main.PushNotification.Parser;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.States;

namespace VELSANIA.Core.Main.PushNotification.Controller
{
    public class RegisterCommand : APICommand
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; its Id is passed to the entity as the device registration
        /// key.
        /// </summary>
        private NotificationData mNotifyData;
        #endregion

        #region Constructors

        /// <summary>
        /// constructs a new instance
        /// </summary>
        public RegisterCommand(NotificationData notifyData)
        {
            APIName = "RegisterCommand";
            this.mNotifyData = notifyData;
        }

        #endregion

        #region Implementation

        protected override object APICall()
        {
            if (PushNotificationEntity.Instance == null)
            {
                return null;
            }

            string body = string.Empty;

            if (this.mNotifyData != null)
            {
                // The body stays empty when no data was given. PushNotificationDataParser.Instance
                // throws NotSupportedException on a mock machine or an unsupported server version,
                // and that exception leaves this method.
                body = PushNotificationDataParser.Instance.ParseRegisterInfoToJson(this.mNotifyData);
            }

            return PushNotificationEntity.Instance.RegisterDevice(mNotifyData.Id, body, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            WaHttpResponse response = Result.Value;
        }

        #endregion
    }

    public class RegisterEventArgs : BaseEventArgs
    {
        #region Constructors

        /// <summary>
        /// constructs a new instance
        /// </summary>
        public RegisterEventArgs(object userState) : base(userState) { /* Nothing to do */ }

        #endregion
    }

    public class UnRegisterCommand : APICommand
    {
        #region Fields

        /// <summary>
        /// The id the unregister request is sent for; PushNotificationController fills it with the
        /// device id.
        /// </summary>
        private string mRegistrationId;
        #endregion

        #region Constructors

        /// <summary>
        /// constructs a new instance
        /// </summary>
        public UnRegisterCommand(string registrationId)
        {
            APIName = "UnRegisterCommand";
            this.mRegistrationId = registrationId;
        }

        #endregion

        #region Implementation

        protected override object APICall()
        {
            if (PushNotificationEntity.Instance == null)
            {
                return null;
            }

            return PushNotificationEntity.Instance.UnRegisterDevice(this.mRegistrationId, string.Empty, this, HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            WaHttpResponse response = Result.Value;
        }

        #endregion
    }

    public class UnRegisterEventArgs : BaseEventArgs
    {
        #region Constructors

        /// <summary>
        /// constructs a new instance
        /// </summary>
        public UnRegisterEventArgs(object userState) : base(userState) { /* Nothing to do */ }

        #endregion
    }

    public class GetRegisterEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Set by PushNotificationController.GetDeviceIsRegistered, and left false when the reply
        /// cannot be read.
        /// </summary>
        public bool IsRegistered { get; set; }

        /// <summary>
        /// constructs a new instance
        /// </summary>
        public GetRegisterEventArgs(object userState) : base(userState) { /* Nothing to do */ }
    }
}
