using Android.Content;

namespace VELSANIA.UI
{
	/// <summary>
	/// The app's notifications: the sounds an alarm tone can be (the device's default, or none).
	/// </summary>
	public class NotificationHelper
	{
		public const string SILENT_NOTIFICATION = "silent";

		protected Context Context { get; private set; }

		public NotificationHelper(Context context)
		{
			Context = context;
		}

		public string DefaultNotificationSound
		{
			get { return Android.Provider.Settings.System.DefaultNotificationUri.ToString(); }
		}

		public string SilentNotification
		{
			get { return SILENT_NOTIFICATION; }
		}
	}
}
