/*
 * Keeps Android status-bar notifications in step with the core connection state machine and the
 * alarm controller. On creation it applies the saved locale and builds the notification helper. It
 * then subscribes to state and setting changes and either shows the connected notification and
 * listens for alarm data, or tries an automatic login with saved credentials. Later state changes
 * attach or drop the alarm-data subscription. Alarm batches create or clear the alarm
 * notification, and the last batch with new alarms is kept so a locale change can rewrite its
 * text. Removing the task clears the notifications, unsubscribes from both events and stops the
 * service.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.UI.Helper;
using VELSANIA.Core;
using VELSANIA.Core.States;
using VELSANIA.UI;
using Common.Util;

namespace VELSANIA.Plugins.Alarm.UI.Services
{
	[Service]
	public class AlarmService : Service
	{
		/// <summary>
		/// Created in OnCreate before Initialize runs, because Initialize and every handler may
		/// post or clear notifications through it.
		/// </summary>
		AlarmNotificationHelper mNotificationHelper;

		/// <summary>
		/// Last batch that contained new alarms, or null after a batch with none;
		/// HandleOnSettingChanged rebuilds the notification from it.
		/// </summary>
		AlarmEventArgs mAlarmEventArgs;
		AlarmController mAlarmController;
		/// <summary>
		/// Last state name seen, so HandleStateChanged can ignore events that repeat the current
		/// state.
		/// </summary>
		SystemCoreState mConnectionState;

		public override void OnCreate()
		{
			D.LogD(string.Format("AlarmService - {0} - {1}", AppState.Instance.Application, this));
			D.LogD(string.Format("AlarmService - {0}", ActivityManager.FromContext(this).MemoryClass));

			base.OnCreate();

			// Applies the saved locale before any notification text is read from resources.
			ResourceHelper.UpdateLocale(this, CoreManager.Instance.AppSettings.SelectedLocale);

			mNotificationHelper = new AlarmNotificationHelper(this);

			Initialize();
		}

		public override void OnDestroy()
		{
			base.OnDestroy();

			D.LogD(string.Format("AlarmService - {0} - {1}", AppState.Instance.Application, this));
		}

		public override void OnLowMemory()
		{
			base.OnLowMemory();

			ActivityManager.MemoryInfo memoryInfo = new ActivityManager.MemoryInfo();
			ActivityManager.FromContext(this).GetMemoryInfo(memoryInfo);

			if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
			{
				D.LogD(string.Format("{0} - {1}/{2}", this, memoryInfo.AvailMem, memoryInfo.TotalMem));
			}
			else
			{
				D.LogD(string.Format("{0} - {1}", this, memoryInfo.AvailMem));
			}
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);

			D.LogD(string.Format("AlarmService - {0} - {1}: {2}", AppState.Instance.Application, this, newConfig));
		}

		public override void OnTrimMemory(TrimMemory level)
		{
			base.OnTrimMemory(level);

			D.LogD(string.Format("AlarmService - {0} - {1}: {2}", AppState.Instance.Application, this, level));

			ActivityManager.MemoryInfo memoryInfo = new ActivityManager.MemoryInfo();
			ActivityManager.FromContext(this).GetMemoryInfo(memoryInfo);

			if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBean)
			{
				D.LogD(string.Format("{0} - {1}/{2}", this, memoryInfo.AvailMem, memoryInfo.TotalMem));
			}
			else
			{
				D.LogD(string.Format("{0} - {1}", this, memoryInfo.AvailMem));
			}
		}

		public override void OnRebind(Intent intent)
		{
			base.OnRebind(intent);

			D.LogD(string.Format("AlarmService - {0} - {1}: {2}", AppState.Instance.Application, this, intent));
		}

		public override bool OnUnbind(Intent intent)
		{
			D.LogD(string.Format("AlarmService - {0} - {1}: {2}", AppState.Instance.Application, this, intent));

			return base.OnUnbind(intent);
		}

		void Initialize()
		{
			// Subscribing before the state is read below means a transition after this point is
			// still handled.
			CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
			CoreManager.Instance.AppSettings.OnSettingChanged += HandleOnSettingChanged;

			// The current state is read once here because StateChanged only reports later
			// transitions.
			mConnectionState = CoreManager.Instance.Machine.State.Name;

			D.LogD("AlarmService - current state: " + mConnectionState);

			if (mConnectionState == SystemCoreState.Logged_In)
			{
				NotifyConnection(mConnectionState);

				mAlarmController = CoreManager.Instance.TaskScheduler.GetAlarmTask();
				mAlarmController.OnAlarmData += HandleOnAlarmData;
			}
			else
			{
				var settings = CoreManager.Instance.AppSettings;

				D.LogD("AlarmService - IsLoggedIn: " + settings.IsLoggedIn);

				// Tries an automatic login only when settings say the user was logged in and the
				// machine is idle in Not_Logged_In; a Connection_Failed state is not retried here
				// and only gets its notification.
				if (settings.IsLoggedIn && mConnectionState == SystemCoreState.Not_Logged_In)
				{
					string serverUri = settings.SavedServerUri.Trim();
					// A saved server URI that is blank after trimming skips the connect call.
					if (serverUri != string.Empty)
					{
						string userEmail = settings.SavedUser.Trim();
						string password = settings.SavedPassword.Trim();
						CoreManager.Instance.Machine.Connect(serverUri, userEmail, password, null, true);
					}
				}

				if (mConnectionState == SystemCoreState.Connection_Failed)
				{
					NotifyConnection(mConnectionState);
				}
			}
		}

		void HandleOnSettingChanged(object arg1, VELSANIA.Core.Main.Setting.SettingEventArgs arg2)
		{
			// Only a locale change rebuilds notifications; other setting changes are ignored.
			if (arg2.ChangedSetting == "SelectedLocale")
			{
				SystemCoreState connectionState = CoreManager.Instance.Machine.State.Name;
				if (connectionState == SystemCoreState.Logged_In || connectionState == SystemCoreState.Connection_Failed)
				{
					NotifyConnection(connectionState);
				}

				// The alarm notification is updated in place from the cached batch rather than
				// created again.
				if (mAlarmEventArgs != null && mAlarmEventArgs.NewAlarms.Any())
				{
					NotifyAlarms(mAlarmEventArgs, true);
				}
			}
		}

		void HandleStateChanged(object obj, CoreStateChangedEventArgs arg)
		{
			// A repeated state returns early, so HandleOnAlarmData is not attached a second time.
			if (mConnectionState == arg.CurrentState.Name)
			{
				return;
			}

			mConnectionState = arg.CurrentState.Name;

			D.LogD("AlarmService - ConnectionStateChanged: " + arg.CurrentState.Name);

			if (arg.CurrentState.Name == SystemCoreState.Logged_In)
			{
				NotifyConnection(arg.CurrentState.Name);

				// A fresh controller is fetched on every login, since any earlier one was dropped
				// on leaving Logged_In.
				mAlarmController = CoreManager.Instance.TaskScheduler.GetAlarmTask();
				if (mAlarmController != null)
				{
					mAlarmController.OnAlarmData += HandleOnAlarmData;
				}
			}
			else if (arg.CurrentState.Name == SystemCoreState.Connection_Failed)
			{
				NotifyConnection(arg.CurrentState.Name);
			}
			else if (arg.CurrentState.Name == SystemCoreState.Logged_Out)
			{
				mNotificationHelper.ClearAllNotifications();
			}

			// Leaving Logged_In detaches and drops the controller, so alarm data stops updating
			// notifications until the next login.
			if (arg.CurrentState.Name != SystemCoreState.Logged_In)
			{
				if (mAlarmController != null)
				{
					mAlarmController.OnAlarmData -= HandleOnAlarmData;
					mAlarmController = null;
				}
			}
		}

		string GetConnectedFarmString()
		{
			return string.Format(Core.Resources.Strings.AlarmStrings.AlarmService_Connected_ContentText, CoreManager.Instance.ServerSettings.ServerName);
		}

		void HandleOnAlarmData(object obj, AlarmEventArgs arg)
		{
			D.LogD(string.Format("AlarmService - {0}", this));

			D.LogD("AlarmService - HandleOnAlarmData: TotalAlarms - " + arg.Alarms.Count() + " NewAlarms - " + arg.NewAlarms.Count());

			ActivityManager.MemoryInfo memoryInfo = new ActivityManager.MemoryInfo();
			ActivityManager.FromContext(this).GetMemoryInfo(memoryInfo);

			// The cache is reset on every batch, so a later locale change only replays a batch
			// that had new alarms.
			mAlarmEventArgs = null;

			if (arg.NewAlarms.Any())
			{
				mAlarmEventArgs = arg;
				NotifyAlarms(arg);
			}
			else if (!arg.Alarms.Any())
			{
				D.LogD("AlarmService - ClearNotification - Start");
				mNotificationHelper.ClearNotification(NotificationHelper.NOTIFICATION_ID_ALARM);
				D.LogD("AlarmService - ClearNotification - End");
			}

			D.LogD("AlarmService - HandleOnAlarmData: TotalAlarms - " + arg.Alarms.Count() + " NewAlarms - " + arg.NewAlarms.Count());
		}

		public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			D.LogD(string.Format("AlarmService - {0}: {1}", this, intent));

			// Sticky asks Android to recreate the service after it is killed; the intent itself is
			// not used.
			return StartCommandResult.Sticky;
		}

		public override void OnTaskRemoved(Intent rootIntent)
		{
			D.LogD(string.Format("AlarmService - {0}: {1}", this, rootIntent));

			base.OnTaskRemoved(rootIntent);

			mNotificationHelper.ClearAllNotifications();

			// Unsubscribing stops the core singletons from calling back into this instance after
			// it stops itself.
			CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
			CoreManager.Instance.AppSettings.OnSettingChanged -= HandleOnSettingChanged;

			StopSelf();
		}

		public override IBinder OnBind(Intent intent)
		{
			D.LogD(string.Format("AlarmService - {0}: {1}", this, intent));

			// Returning null makes the service unbindable; it only runs as a started service.
			return null;
		}

		void NotifyAlarms(AlarmEventArgs arg, bool isUpdate = false)
		{
			string newAlarmString = string.Empty;
			// For example, one new alarm uses the singular text, while three new alarms format the
			// plural text with 3.
			int newAlarmsCount = arg.NewAlarms.Count();
			if (newAlarmsCount == 1)
			{
				newAlarmString = Core.Resources.Strings.AlarmStrings.AlarmService_OneNewAlarm_Text;
			}
			else
			{
				newAlarmString = string.Format(Core.Resources.Strings.AlarmStrings.AlarmService_NewAlarms_Text, newAlarmsCount);
			}

			// Sorting ascending by GenerationTime and taking the last item picks the most recent
			// alarm among all alarms, not only the new ones.
			var firstNewAlarmRecentFirst = arg.Alarms.OrderBy(a => a.GenerationTime).Last();
			string contentTitle = firstNewAlarmRecentFirst.DisplayName;
			string contentText = string.Empty;
			Intent intent = null;

			int alarmsCount = arg.Alarms.Count();
			// With exactly one alarm, the notification shows its description and opens its detail.
			// With five alarms, for example, it shows the total of 5 and opens the summary.
			if (alarmsCount == 1)
			{
				contentText = firstNewAlarmRecentFirst.Description;

				intent = mNotificationHelper.GetAlarmDetailIntent(firstNewAlarmRecentFirst);
			}
			else
			{
				contentText = string.Format(Core.Resources.Strings.AlarmStrings.AlarmService_TotalAlarms_Text, alarmsCount);

				intent = mNotificationHelper.GetAlarmSummaryIntent();
			}

			// isUpdate is true only on the locale-change path, where the existing alarm
			// notification is replaced.
			if (isUpdate)
			{
				mNotificationHelper.UpdateAlarmNotification(newAlarmString, contentTitle, contentText, intent);
			}
			else
			{
				mNotificationHelper.CreateAlarmNotification(newAlarmString, contentTitle, contentText, intent);
			}
		}

		void NotifyConnection(SystemCoreState connectionState)
		{
			// Fixed prefix used both as the notification title and inside the ticker text.
			string tickerTextPrefix = "FarmOnline Explorer";

			// Only Logged_In and Connection_Failed post a notification; other states leave the
			// connection notification untouched.
			if (connectionState == SystemCoreState.Logged_In)
			{
				var tickerText = string.Format(VELSANIA.Core.Resources.Strings.Strings.App_Connected, tickerTextPrefix);
				var notificationBackgroundColor = Android.Support.V4.Content.ContextCompat.GetColor(ApplicationContext, Resource.Color.notificationiconconnectedbackgroundcolor);
				mNotificationHelper.CreateConnectionNotification(tickerText, tickerTextPrefix, GetConnectedFarmString(), mNotificationHelper.GetLaunchIntent(), 
				                                                 Resource.Drawable.ic_stat_connected, notificationBackgroundColor);
			}

			if (connectionState == SystemCoreState.Connection_Failed)
			{
				var tickerText = string.Format(VELSANIA.Core.Resources.Strings.Strings.App_Disconnected, tickerTextPrefix);
				var notificationBackgroundColor = Android.Support.V4.Content.ContextCompat.GetColor(ApplicationContext, Resource.Color.notificationicondisconnectedbackgroundcolor);
				mNotificationHelper.CreateConnectionNotification(tickerText, tickerTextPrefix, Core.Resources.Strings.AlarmStrings.AlarmService_Disconnected_ContentText, 
				                                                 mNotificationHelper.GetLaunchIntent(), Resource.Drawable.ic_stat_disconnected, notificationBackgroundColor);
			}
		}
	}
}
