/*
 * Models the connected, online state: on entry it binds the plugins' scheduled tasks and listens
 * for connection notices, and while entered it passes requests, uploads and cancels straight to
 * the machine's connection. A failed notice moves the machine to offline, and a disconnect call
 * moves it to disconnecting; these two are the only states it lets the machine enter.
 */
using System;
using VELSANIA.Core.DataProvider;

namespace VELSANIA.Core.States.Wp
{
	public class WpConnectedOnlineState : BaseCoreState
	{
		public override SystemCoreState Name { get { return SystemCoreState.CsConnectedOnline; } }

		public WpConnectedOnlineState (BaseCoreMachine machine): base(machine)
		{
		}

		public WpConnectedOnlineState(BaseCoreMachine machine, Error.ErrorData error): base(machine, error)
		{
		}

		internal override bool AllowEnterNewState (BaseCoreState newState)
		{
			switch (newState.Name)
			{
				case SystemCoreState.CsConnectedOffline:
				case SystemCoreState.CsDisconnecting:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Any result other than Success, Cancel included, goes to offline; Success leaves the
		/// state unchanged.
		/// </summary>
		private void HandleOnConnectionNotify(object sender, BaseConnectionAsync.ConnectionEventArgs e)
		{
			if (e.State != Common.Data.ResultState.Success)
			{
				Machine.State = new WpConnectedOfflineState(Machine);
			}
		}

		internal override void Enter (BaseCoreState oldState)
		{
			// The plugins' tasks start once the machine is online (their first run checks it), before the state change is told
			Machine.TaskScheduler.Bind(CoreManager.Instance.GetPluginsNameSpace());
			Machine.Connection.OnConnectionNotify += HandleOnConnectionNotify;
		}

		/// <summary>
		/// Unsubscribing here stops a later notice from setting a new state after this one has been
		/// left.
		/// </summary>
		internal override void Exit (BaseCoreState newState)
		{
			Machine.Connection.OnConnectionNotify -= HandleOnConnectionNotify;
		}
		
		/// <summary>
		/// Connect calls are ignored, so a second connect cannot restart an open session.
		/// </summary>
		internal override void HandleConnect(string url, string username, string password, Helpers.IConnectionDetector connDetector)
		{
			// Do nothing. We are connected to the server already.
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
