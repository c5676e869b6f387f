/*
 * Models the disconnecting state: entry stops the connection, cancels its requests and clears the
 * machine's connection, and after the base wait the machine moves to idle, the only state this one
 * allows. Connect and disconnect calls are ignored meanwhile.
 */
using System;
using System.Net.Http;
using VELSANIA.Core.DataProvider;

namespace VELSANIA.Core.States.Wp
{
	public class WpDisconnectingState : BaseCoreState
	{
		public override SystemCoreState Name { get { return SystemCoreState.CsDisconnecting; } }

		public WpDisconnectingState (BaseCoreMachine machine): base(machine)
		{
		}

		public WpDisconnectingState(BaseCoreMachine machine, Error.ErrorData error): base(machine, error)
		{
		}

		internal override bool AllowEnterNewState (BaseCoreState newState)
		{
			switch (newState.Name)
			{
				case SystemCoreState.CsIdle:
					return true;
			}

			return false;
		}

		internal override void Enter (BaseCoreState oldState)
		{
			Machine.Connection.Stop();
			Machine.Connection.CancelAllRequest();
			// From here on Connection is null, so the request and upload handlers return null
			// instead of reaching a connection.
			Machine.Connection = null;
		}

		internal override void Exit (BaseCoreState newState)
		{
		}

		/// <summary>
		/// Idle is the only state AllowEnterNewState accepts, and it is set only after the base
		/// wait returns.
		/// </summary>
		internal override void HandleWaitChangeState()
		{
            base.HandleWaitChangeState();
			Machine.State = new WpIdleState(Machine);
		}
		
		internal override void HandleConnect(string url, string username, string password, Helpers.IConnectionDetector connDetector)
		{
			// Do nothing. Wait until the state change Disconnected
		}

		/// <summary>
		/// A second disconnect does nothing, so no second disconnecting state is created.
		/// </summary>
		internal override void HandleDisconnect ()
		{
			// Do nothing. Already disconnecting
		}
			
		internal override object HandleRequest(String path, String parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true)
		{
			return Machine.Connection?.Request(path, parameters, callback, userState, isUriWithVersion);
		}
		
		internal override object HandleUpload(String method, String path, String data, AsyncCallback callback, object userState)
		{
			return Machine.Connection?.UploadObject(method, path, data, callback, userState);
		}
		
		internal override void HandleCancelRequest(object handler)
		{
			// Enter has cancelled the connection's requests and dropped it; the session's commands cancel after that
			Machine.Connection?.CancelRequest(handler);
		}
	}
}
