using Android.App;
using Android.Gms.Common;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Main.PushNotification;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.States;

namespace VELSANIA.UI
{
	/// <summary>
	/// Push notifications (Firebase Cloud Messaging): on a device with Google Play services, the device's push token is
	/// registered with the farm server once connected, when the server has the push plugin.
	/// </summary>
	public class MOBPushNotification
	{
		private readonly Application mApplication;

		public MOBPushNotification(Application application)
		{
			mApplication = application;
		}

		public static bool IsPlayServicesAvailable()
		{
			return GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(AppState.Instance.Application) == ConnectionResult.Success;
		}

		public void Initialize()
		{
			if (!IsPlayServicesAvailable())
			{
				D.LogW("No Google Play services: no push notifications");
				return;
			}
			Firebase.FirebaseApp.InitializeApp(mApplication);
			CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
		}

		public void Uninitialize()
		{
			CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
		}

		private void HandleStateChanged(object sender, CoreStateChangedEventArgs e)
		{
			var token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
			if (e.CurrentState.Name == SystemCoreState.CONNECTED && !string.IsNullOrEmpty(token)
				&& CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.PUSH))
			{
				new PushNotificationController().RegisterDevice(token);
			}
		}
	}
}
