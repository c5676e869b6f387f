using Android.App;
using Android.Content;
using Android.Support.V4.App;

namespace VELSANIA.UI
{
	/// <summary>
	/// The app's notifications (channel "mob_notification"): the alarm one, the connection one, and the sounds an alarm
	/// tone can be (the device's default, or none).
	/// </summary>
	public class NotificationHelper
	{
		public const string SILENT_NOTIFICATION = "silent";

		public const int NOTIFICATION_ID_ALARM = 1;

		private const int NOTIFICATION_ID_CONNECTION = 2;

		private const string CHANNEL_ID = "mob_notification";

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

		private NotificationManager Manager
		{
			get { return (NotificationManager)Context.GetSystemService(Context.NotificationService); }
		}

		public void Notify(int id, Notification notification)
		{
			Manager.Notify(id, notification);
		}

		public void ClearNotification(int id)
		{
			Manager.Cancel(id);
		}

		public void ClearAllNotifications()
		{
			Manager.CancelAll();
		}

		/// <summary>
		/// Shows the connection state of the app (connected to a farm, or offline); a tap opens the intent.
		/// </summary>
		public void CreateConnectionNotification(string tickerText, string contentTitle, string contentText, Intent intent, int icon, int color)
		{
			var notification = new NotificationCompat.Builder(Context, CHANNEL_ID)
				.SetContentIntent(PendingIntent.GetActivity(Context, NOTIFICATION_ID_CONNECTION, intent, PendingIntentFlags.UpdateCurrent))
				.SetSmallIcon(icon)
				.SetColor(color)
				.SetTicker(tickerText)
				.SetContentTitle(contentTitle)
				.SetContentText(contentText)
				.Build();

			Notify(NOTIFICATION_ID_CONNECTION, notification);
		}
	}
}
