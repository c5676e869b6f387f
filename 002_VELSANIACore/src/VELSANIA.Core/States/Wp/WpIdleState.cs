using System;
using VELSANIA.Core.DataProvider.Proxy;

namespace VELSANIA.Core.States.Wp
{
	/// <summary>
	/// Not connected. It keeps the error of the state that ended the last connection.
	/// </summary>
	public class WpIdleState : BaseCoreState
	{
		public override SystemCoreState Name { get { return SystemCoreState.CsIdle; } }

		public WpIdleState (BaseCoreMachine machine): base(machine, machine.State != null ? machine.State.Error : null)
		{
		}

		internal override bool AllowEnterNewState (BaseCoreState newState)
		{
			switch (newState.Name)
			{
				case SystemCoreState.CsConnecting:
					return true;
			}

			return false;
		}

		internal override void Enter (BaseCoreState oldState)
		{
		}

		internal override void Exit (BaseCoreState newState)
		{
		}

		internal override void HandleConnect(string url, string username, string password, Helpers.IConnectionDetector connDetector)
		{
			var connection = new ProxyConnectionAsync(WinPhoneBackgroundCoreMachine.CONNECTION_NAME, url, username, password, connDetector);
			connection.SetPhoneInformation(Machine.PhoneInformation);
			Machine.Connection = connection;
			Machine.State = new WpConnectingState(Machine);
		}

		internal override void HandleDisconnect ()
		{
			// Do nothing. Not connected
		}

		internal override object HandleRequest(String path, String parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true)
		{
			return null;
		}

		internal override object HandleUpload(String method, String path, String data, AsyncCallback callback, object userState)
		{
			return null;
		}

		internal override void HandleCancelRequest(object handler)
		{
		}
	}
}
