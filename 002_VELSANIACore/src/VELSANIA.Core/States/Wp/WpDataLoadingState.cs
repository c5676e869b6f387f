using System;
using VELSANIA.Core.Main.ChangeLog;
using VELSANIA.Core.Main.Preload;

namespace VELSANIA.Core.States.Wp
{
	/// <summary>
	/// Connected: loads the farm's data, then starts the plugins and the background managers.
	/// </summary>
	public class WpDataLoadingState : BaseCoreState
	{
		public override SystemCoreState Name { get { return SystemCoreState.CsDataLoading; } }

		public WpDataLoadingState (BaseCoreMachine machine): base(machine)
		{
		}

		internal override bool AllowEnterNewState (BaseCoreState newState)
		{
			switch (newState.Name)
			{
				case SystemCoreState.CsConnectedOnline:
				case SystemCoreState.CsDisconnecting:
					return true;
			}

			return false;
		}

		internal override void Enter (BaseCoreState oldState)
		{
			Machine.Loader.LoadDataCompleted = HandleLoadDataCompleted;
			Machine.Loader.LoadData();
		}

		internal override void Exit (BaseCoreState newState)
		{
			Machine.Loader.LoadDataCompleted = null;
		}

		private void HandleLoadDataCompleted(object sender, Error.ErrorData error)
		{
			if (error != null)
			{
				Machine.State = new WpDisconnectingState(Machine, error);
				return;
			}

			var core = CoreManager.Instance;
			core.InitServerPluginsInfo();
			var userType = core.ServerSettings.UserType;
			core.InitPlugins(string.IsNullOrEmpty(userType) ? new string[0] : new[] { userType }, new string[0]);

			Machine.PreloadManager = new PreloadManager();
			Machine.ChangesManager = new ChangesManager();
			var taskScheduler = new Main.TaskScheduler.TaskScheduler();
			Machine.TaskScheduler = taskScheduler;
			Machine.PreloadManager.Start();
			Machine.ChangesManager.Start();

			Machine.State = new WpConnectedOnlineState(Machine);
		}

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
