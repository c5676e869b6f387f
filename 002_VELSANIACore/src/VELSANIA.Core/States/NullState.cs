using System;

namespace VELSANIA.Core.States
{
	/// <summary>
	/// The state of a machine that is not initialized yet.
	/// </summary>
	public class NullState : BaseCoreState
	{
		public override SystemCoreState Name { get { return SystemCoreState.CsUnknown; } }

		public NullState(BaseCoreMachine machine) : base(machine)
		{
		}

		internal override bool AllowEnterNewState(BaseCoreState newState)
		{
			return true;
		}

		internal override void Enter(BaseCoreState oldState)
		{
		}

		internal override void Exit(BaseCoreState newState)
		{
		}

		internal override void HandleConnect(string url, string username, string password, Helpers.IConnectionDetector connDetector)
		{
		}

		internal override void HandleDisconnect()
		{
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
