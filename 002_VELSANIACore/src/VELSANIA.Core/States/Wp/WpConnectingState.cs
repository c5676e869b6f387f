/*
 * Models the connecting state: on entry it subscribes to connection notices and starts the
 * connection on a worker task, then the first notice decides the next state. Success leads to data
 * loading; every other result leads to disconnecting, with a client error carrying the notice's
 * code except on Cancel. Requests, uploads and cancels pass through to the connection meanwhile.
 */
using System;
using System.Net.Http;
using VELSANIA.Core.DataProvider;

namespace VELSANIA.Core.States.Wp
{
	public class WpConnectingState : BaseCoreState
	{
		public override SystemCoreState Name { get { return SystemCoreState.CsConnecting; } }

		public WpConnectingState (BaseCoreMachine machine): base(machine)
		{
		}

		public WpConnectingState(BaseCoreMachine machine, Error.ErrorData error): base(machine, error)
		{
		}

		/// <summary>
		/// The notice handler only moves to data loading or disconnecting; online and offline are
		/// also accepted here, so a transition set by other code to either of them is not refused.
		/// </summary>
		internal override bool AllowEnterNewState (BaseCoreState newState)
		{
			switch (newState.Name)
			{
				case SystemCoreState.CsConnectedOffline:
				case SystemCoreState.CsConnectedOnline:
				case SystemCoreState.CsDataLoading:
				case SystemCoreState.CsDisconnecting:
					return true;
			}

			return false;
		}

		private void HandleOnConnectionNotify(object sender, BaseConnectionAsync.ConnectionEventArgs e)
		{
		    switch (e.State)
		    {
                case Common.Data.ResultState.Success:
		            Machine.State = new WpDataLoadingState(Machine);
                    break;
                case Common.Data.ResultState.NeedProcess:
                    // No Error when server still processing login request, just reject now  
		            var errorData = new Error.ErrorData
		                            {
		                                Origin = VELSANIA.Core.Error.ErrorOrigin.Client,
		                                Code = e.ErrorCode,
		                            };
                    Machine.State = new WpDisconnectingState(Machine, errorData);
		            break;
		        default:
		            // Cancel leaves the disconnect without an error. Example: a failed notice with
		            // code CONN_TIMEOUT (0xB) gives a Client error that ErrorHelper shows as
		            // C000000B.
		            Machine.State = new WpDisconnectingState(Machine, e.State == Common.Data.ResultState.Cancel ? null
		                : new Error.ErrorData { Origin = VELSANIA.Core.Error.ErrorOrigin.Client, Code = e.ErrorCode });
		            break;
		    }
		}

		internal override void Enter (BaseCoreState oldState)
		{
			// Subscribing before Start means a notice raised as soon as the connection starts
			// still reaches the handler.
			Machine.Connection.OnConnectionNotify += HandleOnConnectionNotify;
            // Started off this call: a server name that doesn't resolve fails at once, and its state change must follow this one
            var isAutoLogin = CoreManager.Instance.AppSettings.IsLoggedIn;
            // The logged-in flag is read on entry, before the task runs, and Start gets that
            // value.
            System.Threading.Tasks.Task.Run(() => Machine.Connection.Start(isAutoLogin));
		}

		internal override void Exit (BaseCoreState newState)
		{
			Machine.Connection.OnConnectionNotify -= HandleOnConnectionNotify;
		}
		
		internal override void HandleConnect(string url, string username, string password, Helpers.IConnectionDetector connDetector)
		{
			// Do nothing. We connect already
		}
		
		internal override void HandleDisconnect ()
		{
			Machine.State = new WpDisconnectingState(Machine);
		}
		
		internal override object HandleRequest(String path, String parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true)
		{
			return Machine.Connection.Request(path, parameters, callback, userState, isUriWithVersion);
		}
		
		internal override object HandleUpload(String method, String path, String data, AsyncCallback callback, object userState)
		{
			return Machine.Connection.UploadObject(method, path, data, callback, userState);
		}
		
		internal override void HandleCancelRequest(object handler)
		{
			Machine.Connection.CancelRequest(handler);
		}
	}
}
