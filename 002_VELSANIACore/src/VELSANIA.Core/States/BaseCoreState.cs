using System;

namespace VELSANIA.Core.States
{
	/// <summary>
	/// A state of the core machine: what connect, disconnect and requests do while the machine is in it.
	/// </summary>
	public abstract class BaseCoreState
	{
		public abstract SystemCoreState Name { get; }

		public BaseCoreMachine Machine { get; private set; }

		public VELSANIA.Core.Error.ErrorData Error { get; private set; }

		protected BaseCoreState(BaseCoreMachine machine) : this(machine, null)
		{
		}

		protected BaseCoreState(BaseCoreMachine machine, VELSANIA.Core.Error.ErrorData error)
		{
			Machine = machine;
			Error = error;
		}

		internal abstract bool AllowEnterNewState(BaseCoreState newState);

		internal abstract void Enter(BaseCoreState oldState);

		internal abstract void Exit(BaseCoreState newState);

		internal abstract void HandleConnect(string url, string username, string password, Helpers.IConnectionDetector connDetector);

		internal abstract void HandleDisconnect();

		internal abstract object HandleRequest(String path, String parameters, AsyncCallback callback, object userState, bool isUriWithVersion = true);

		internal abstract object HandleUpload(String method, String path, String data, AsyncCallback callback, object userState);

		internal abstract void HandleCancelRequest(object handler);

		/// <summary>
		/// Called once the machine has entered this state and raised its change.
		/// </summary>
		internal virtual void HandleWaitChangeState()
		{
		}

		public override string ToString()
		{
			return Name.ToString();
		}
	}
}
