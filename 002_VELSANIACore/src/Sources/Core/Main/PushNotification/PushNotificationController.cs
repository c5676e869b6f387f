/*
 * Handles device registration for push notifications and keeps a local record of which servers the
 * device is registered with. RegisterDevice and UnRegisterDevice each queue a single command and
 * run it on the request thread. On success they write or delete the
 * PushNotificationRegistrationsTable row keyed by the saved server URI, then raise their event on
 * the respond thread. UnRegisterDeviceFromFarm and GetDeviceIsRegistered instead talk through a
 * connection the caller supplies, report through a Task, and ignore completions whose state is not
 * this controller.
 */
using System;
using Common.Data;
using Common.Util;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.Main.PushNotification.Controller;
using VELSANIA.Core.Main.PushNotification.DataProvider.Entity;
using VELSANIA.Core.Main.PushNotification.Model;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.States;
using System.Linq;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Proxy;
using VELSANIA.Core.DataProvider.Net;
using System.Threading.Tasks;

namespace VELSANIA.Core.Main.PushNotification
{
    public class PushNotificationController : IRequestRespond
    {
        #region OnRegisteredDevice Event

        /// <summary>
        /// handle push registration response event
        /// </summary>
        public event EventHandler<RegisterEventArgs> OnRegisteredDevice;

        #endregion

        #region OnUnRegisteredDevice Event

        /// <summary>
        /// handle push unregistration response event
        /// </summary>
        public event EventHandler<UnRegisterEventArgs> OnUnRegisteredDevice;

        #endregion

        #region Methods

        /// <summary>
        /// Builds the registration from a fresh platform token. Platform is always "gcm" (the enum
        /// name lower-cased), Language is the selected locale, and Items is "Layer" only for the
        /// Layer product type, otherwise null.
        /// </summary>
        public void RegisterDevice(string pushRegistrationToken)
        {
            // new token from mobile platform push registration
            NotificationData data = new NotificationData
                {
                    Id = pushRegistrationToken,
                    DeviceId = CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.DEVICEID].ToString(),
                    Platform = PushPlatform.Gcm.ToString().ToLower(),
                    Language = CoreManager.Instance.AppSettings.SelectedLocale,
                    Items = AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.Layer ? ApplicationInfo.AppProductType.Layer.ToString() : null
                };

            this.RegisterDevice(data);
        }

        /// <summary>
        /// register device.
        /// </summary>
        public void RegisterDevice(NotificationData notifyData)
        {
            // Without a selected server profile the call returns at once, so no command runs and
            // OnRegisteredDevice is not raised.
            ServerProfileController profController = new ServerProfileController();
            ServerProfileTable selProfile = profController.GetSelectedProfile();
            if (selProfile == null)
            {
                return;
            }

            BackgroundThreadRequestParam backgroundReqParam = new BackgroundThreadRequestParam();

            // assign RegisterCommand to apiCommandDictionary
            backgroundReqParam.Commands.Add(typeof(RegisterCommand).Name, new RegisterCommand(notifyData));

            // set extra to registration id
            backgroundReqParam.Extra = notifyData.Id;

            // call the mobility function to route this command to background-thread.
            this.BeginInvokeOnRequestThread(RegisterDeviceAction, CancelAction, backgroundReqParam);
        }

        /// <summary>
        /// Runs on the request thread. A cancelled command ends the method with no event and no
        /// database change. Otherwise the row is saved before the event is queued, so handlers can
        /// already read it.
        /// </summary>
        private void RegisterDeviceAction(BackgroundThreadRequestParam param)
        {
            // execute all queued APIs in param, and then invoke RegisterDevice event with result status.
            foreach (var apiCommand in param.Commands)
            {
                apiCommand.Value.Execute();

                // return if this process is aborted.
                if (apiCommand.Value.Result.IsCancelled)
                {
                    return;
                }
            }

            RegisterEventArgs args = new RegisterEventArgs(this);
            args.State = param.GetState();
            args.ErrData = param.GetErrorData();

            if (args.IsSuccess)
            {
                ServerProfileController profController = new ServerProfileController();
                ServerProfileTable selProfile = profController.GetSelectedProfile();
                // Uri is the primary key, so registering again with the same saved server URI
                // replaces the earlier row; Version records the API major version at registration
                // time.
                PushNotificationRegistrationsTable registrations = new PushNotificationRegistrationsTable()
                    {
                        Uri = CoreManager.Instance.AppSettings.SavedServerUri,
                        Username = selProfile.Username,
                        Password = selProfile.Password,
                        Version = CoreManager.Instance.VersionManager.APIVersion.Major,
                    };
                CoreManager.Instance.AppDb.DbAccess.InsertOrReplace(registrations);
            }

            this.BeginInvokeOnRespondThread(() =>
            {
                if (this.OnRegisteredDevice != null)
                {
                    this.OnRegisteredDevice(this, args);
                }
            });
        }

        /// <summary>
        /// Cancel callback shared by both queued operations; it cancels the commands held in param.
        /// </summary>
        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        [Obsolete("ID parameter that is passed into this method is not used anymore. Use the parameterless method instead")]
        public void UnRegisterDevice(string id)
        {
            this.UnRegisterDevice();
        }

        /// <summary>
        /// unRegister device.
        /// </summary>
        public void UnRegisterDevice()
        {
            // The device id is sent as the registration id, and the same value is placed in Extra.
            string registrationId = CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.DEVICEID].ToString();
            BackgroundThreadRequestParam backgroundReqParam = new BackgroundThreadRequestParam();

            // assign UnRegisterCommand to apiCommandDictionary
            backgroundReqParam.Commands.Add(typeof(UnRegisterCommand).Name, new UnRegisterCommand(registrationId));

            // set extra to registration id
            backgroundReqParam.Extra = registrationId;

            // call the mobility function to route this command to background-thread.
            this.BeginInvokeOnRequestThread(UnRegisterDeviceAction, CancelAction, backgroundReqParam);
        }

        /// <summary>
        /// Follows RegisterDeviceAction: a cancelled command returns without an event, and success
        /// deletes the row keyed by the currently saved server URI before OnUnRegisteredDevice is
        /// queued.
        /// </summary>
        private void UnRegisterDeviceAction(BackgroundThreadRequestParam param)
        {
            // execute all queued APIs in param, and then invoke UnRegisterDevice event with result status.
            foreach (var apiCommand in param.Commands)
            {
                apiCommand.Value.Execute();

                // return if this process is aborted.
                if (apiCommand.Value.Result.IsCancelled)
                {
                    return;
                }
            }

            UnRegisterEventArgs args = new UnRegisterEventArgs(this);
            args.State = param.GetState();
            args.ErrData = param.GetErrorData();

            if (args.IsSuccess)
            {
                string uri = CoreManager.Instance.AppSettings.SavedServerUri;
                CoreManager.Instance.AppDb.DbAccess.Delete<PushNotificationRegistrationsTable>(uri);
            }

            this.BeginInvokeOnRespondThread(() =>
            {
                if (this.OnUnRegisteredDevice != null)
                {
                    this.OnUnRegisteredDevice(this, args);
                }
            });
        }

        /// <summary>
        /// Reads every stored registration row from the app database.
        /// </summary>
        public System.Collections.Generic.List<PushNotificationRegistrationsTable> GetAllRegisteredServers()
        {
            return CoreManager.Instance.AppDb.DbAccess.GetAllItems<PushNotificationRegistrationsTable>();
        }

        /// <summary>
        /// Completes with false straight away when the machine is connecting to, or loading data
        /// from, the same server URI. Otherwise it sends a DELETE for this device and completes
        /// with the request's success flag. A connection that is not an AdHocProxyConnectionAsync
        /// makes the cast throw, and the catch turns that into a faulted task.
        /// </summary>
        public Task<bool> UnRegisterDeviceFromFarm(BaseConnectionAsync connection, string serverUri)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            object request = null;

            // Cancels the outstanding request if, while it runs, the machine enters the connecting
            // or data-loading state for the same server URI. The null check covers state changes
            // that arrive before UploadObject has returned a request.
            System.Action<object, CoreStateChangedEventArgs> stateChanged = (obj, arg) =>
            {
                if (request != null)
                {
                    if (arg.CurrentState.Name == SystemCoreState.CsConnecting || arg.CurrentState.Name == SystemCoreState.CsDataLoading)
                    {
                        if (CoreManager.Instance.AppSettings.SavedServerUri == serverUri)
                        {
                            connection.CancelRequest(request);
                        }
                    }
                }
            };

            // Only completions carrying this controller as their state are handled. The state
            // handler is unhooked before the result is set, and TrySetResult keeps a second
            // completion from throwing.
            AsyncCallback OnRequestCompleted = (result) =>
            {
                AsyncResult res = (AsyncResult)result;

                if (res.AsyncState != this)
                {
                    return;
                }

                CoreManager.Instance.Machine.StateChanged -= stateChanged;
                tcs.TrySetResult(res.IsSuccess);
            };

            try
            {
                if ((CoreManager.Instance.Machine.State.Name == SystemCoreState.CsConnecting ||
                    CoreManager.Instance.Machine.State.Name == SystemCoreState.CsDataLoading)
                    && CoreManager.Instance.AppSettings.SavedServerUri == serverUri)
                {
                    tcs.TrySetResult(false);
                    return tcs.Task;
                }

                string registrationId = CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.DEVICEID].ToString();
                PushNotificationEntity entity = PushNotificationEntity.GetInstance(((AdHocProxyConnectionAsync)connection).ServerVersion, false);
                string path = entity.UnRegisterDevicePath(registrationId);
                request = connection.UploadObject("DELETE", path, string.Empty, OnRequestCompleted, this);

                // The state handler is hooked only when the request object is a WaHttpRequest; for
                // any other result, a change of connection state does not cancel the request.
                if (request != null && request is WaHttpRequest)
                {
                    CoreManager.Instance.Machine.StateChanged += stateChanged;
                }
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Asks the server which devices are registered and reports through the task whether this
        /// device is among them.
        /// </summary>
        public Task<GetRegisterEventArgs> GetDeviceIsRegistered(BaseConnectionAsync connection)
        {
            TaskCompletionSource<GetRegisterEventArgs> tcs = new TaskCompletionSource<GetRegisterEventArgs>();

            AsyncCallback onCompleted = (result) =>
            {
                AsyncResult res = (AsyncResult)result;

                if (res.AsyncState != this)
                {
                    return;
                }

                GetRegisterEventArgs args = new GetRegisterEventArgs(null);

                // A failed request maps to Failure when it has an error and to Cancelled
                // otherwise, and IsRegistered stays false.
                if (!res.IsSuccess)
                {
                    args.State = res.HasError ? ResultState.Failure : ResultState.Cancelled;
                }

                if (res.IsSuccess)
                {
                    try
                    {
                        var deviceId = CoreManager.Instance.Machine.PhoneInformation[PhoneInfo.DEVICEID].ToString();
                        // The device counts as registered only when an entry in the "ids" array
                        // has an "id" equal to the device id and a non-empty "tagid". Example:
                        // [{"id":"abc","tagid":"t1"}] with device id "abc" gives true, while the
                        // same entry with an empty tagid gives false. A reply without an "ids"
                        // array leaves response null, so Any throws and the catch reports Failure.
                        var response = res.Value.ParseAsJsToken().SelectToken("ids") as JArray;

                        args.IsRegistered = response.Any(j => j.GetTokenString("id") == deviceId && !string.IsNullOrEmpty(j.GetTokenString("tagid")));
                    }
                    catch (Exception)
                    {
                        args.State = ResultState.Failure;
                        args.IsRegistered = false;
                    }
                }

                tcs.TrySetResult(args);
            };

            try
            {
                // Any exception from resolving the entity, casting the connection or sending the
                // request faults the returned task instead of escaping.
                PushNotificationEntity entity = PushNotificationEntity.GetInstance(((AdHocProxyConnectionAsync)connection).ServerVersion, false);
                string path = entity.GetRegisteredDevicesPath();
                connection.Request(path, string.Empty, onCompleted, this, true);
            }
            catch (Exception ex)
            {
                tcs.TrySetException(ex);
            }

            return tcs.Task;
        }

        /// <summary>
        /// Removes the given registration row from the app database without any server call.
        /// </summary>
        public void DeleteRegistrationFromDb(PushNotificationRegistrationsTable registration)
        {
            CoreManager.Instance.AppDb.DbAccess.Delete(registration);
        }

        #endregion
    }
}
