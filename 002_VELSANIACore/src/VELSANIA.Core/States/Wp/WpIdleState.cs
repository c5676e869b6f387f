using System;
using VELSANIA.Core.Database;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider.Proxy;
using VELSANIA.Core.Main.Setting;

namespace VELSANIA.Core.States.Wp
{
	/// <summary>
	/// Not connected. It keeps the error of the state that ended the last connection.
	/// </summary>
	public class WpIdleState : BaseCoreState
	{
		internal static readonly string CONNECTION_NAME = "Session";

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

		/// <summary>
		/// Opens the database of the selected server with fresh settings, and connects to the demo farm or to the server.
		/// </summary>
		internal override void HandleConnect(string url, string username, string password, Helpers.IConnectionDetector connDetector)
		{
			var core = CoreManager.Instance;
			Machine.IsMock = MockDataManager.IsMockConnection(url, username);

			var serverDb = new CoreServerDatabase(core.AppSettings.SelectedServerProfileId.ToString());
			serverDb.InitializeDatabase();
			core.ServerDb = serverDb;
			var serverSetting = new ServerSetting(serverDb.DbAccess);
			serverSetting.Initialize();
			core.ServerSettings = serverSetting;

			BaseConnectionAsync connection;
			if (Machine.IsMock)
			{
				// The demo data answers in the shapes of API 2.1
				core.VersionManager.APIVersion.Major = 2;
				core.VersionManager.APIVersion.Minor = 1;
				new MockDataManager().InitCulture(username, Machine.ClientSupportedLocaleIds);
				connection = new MockConnectionAsync(CONNECTION_NAME, username);
			}
			else
			{
				connection = new ProxyConnectionAsync(CONNECTION_NAME, GetServerUri(url), username, password, connDetector);
			}
			connection.SetPhoneInformation(Machine.PhoneInformation);
			Machine.Connection = connection;
			Machine.State = new WpConnectingState(Machine);
		}

		/// <summary>
		/// The server's Web Access address, "http(s)://host/.../wa/", from what the user typed.
		/// </summary>
		internal static string GetServerUri(string url)
		{
			var uri = url.Trim();
			if (!uri.Contains("://"))
			{
				uri = "http://" + uri;
			}
			if (uri.Contains("/wa/"))
			{
				uri = uri.Substring(0, uri.LastIndexOf("/wa/"));
			}
			uri = uri.TrimEnd('/');
			if (!uri.EndsWith("/wa") || uri.EndsWith("://wa"))
			{
				uri += "/wa";
			}
			return uri + "/";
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
