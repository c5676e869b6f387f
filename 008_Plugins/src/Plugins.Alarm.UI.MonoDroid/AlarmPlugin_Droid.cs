using System;
using Android.Content;
using Android.OS;
using Common.Plugins;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main.PushNotification;
using VELSANIA.Core.Main.PushNotification.Model;
using VELSANIA.Plugins.Alarm.Core;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Database;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.Plugins.Alarm.UI.Helper;
using VELSANIA.Plugins.Alarm.UI.Services;
using VELSANIA.UI;
using VELSANIA.UI.Plugins;
using android.slidingmenu.lib;

namespace VELSANIA.Plugins.Alarm.UI
{
	/// <summary>
	/// Contains the UI for all the Alarm wiring and derives from <see cref="BaseUIPlugin"/>
	/// </summary>
	[Plugin(CategoryName = "Menu", Name = "Alarm")]
	public class AlarmUIPlugin : BaseUIPlugin, IPushNotification
	{
		#region Constants
		/// <summary>
		/// Name of this plugin.
		/// </summary>
		public const string NAME = "Alarm";

		/// <summary>
		/// The Google Services Framework
		/// </summary>
		private const string GSF_PACKAGE = "com.google.android.gsf";
		#endregion

		#region Variables
		/// <summary>
		/// Determines wether the Alarm service has already been started.
		/// </summary>
		bool mIsServiceStarted = false;

		/// <summary>
		/// The Alarm service intent.
		/// </summary>
		Intent mAlarmIntent;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the category of this plugin.
		/// </summary>
		/// <value>
		/// The category.
		/// </value>
		public override string DisplayCategory
		{
			get { return VELSANIA.Core.Resources.Strings.Strings.LeftMenu_Header_Menu; }
		}

		/// <summary>
		/// Gets the name of this plugin.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public override string DisplayName
		{
			get { return VELSANIA.Plugins.Alarm.Core.Resources.Strings.AlarmStrings.AlarmPlugin_DisplayName; }
		}

		/// <summary>
		/// Gets the display icon path.
		/// </summary>
		/// <value>
		/// The display icon path.
		/// </value>
		public override string DisplayIconPath
		{
			get
			{
				return "ic_menu_alarm";
			}
		}

		/// <summary>
		/// Gets the disabled display icon path.
		/// </summary>
		/// <value>
		/// The disabled display icon path.
		/// </value>
		public override string DisabledDisplayIconPath
		{
			get
			{
				return "ic_menu_alarm_disabled";
			}
		}

		/// <summary>
		/// Gets the Core plugin.
		/// </summary>
		/// <value>
		/// The core plugin.
		/// </value>
		public override IPlugin CorePlugin
		{
			// Each read returns a new core plugin instance.
			get { return new Core.AlarmPlugin(); }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Called when the plugin or UI manager has been created
		/// </summary>
		/// <param name="host">Host.</param>
		/// <param name="userParam">User parameter.</param>
		/// <param name="toInitialize">If set to <c>true</c> to initialize.</param>
		public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
		{
			// The base setup runs before the service decision.
			base.OnCreated(host, userParam, toInitialize);

			// If device doesn't support FCM then start the service. Else if it supports fcm then check if it has google play services. If not start the service.
			if (!IsPushPluginSupported() || !MOBPushNotification.IsPlayServicesAvailable())
			{
				// Without push support, or without Play Services, alarms are obtained by the
				// polling service instead.
				StartAlarmService();
			}
		}

		/// <summary>
		/// Called when the plugin is destroyed
		/// </summary>
		/// <param name="host">Host.</param>
		public override void OnDestroyed(PluginsHost host)
		{
			// Stored alarms are cleared before the base teardown, so none are kept once the plugin
			// is destroyed.
			AlarmDatabase.ClearAll();

			base.OnDestroyed(host);
		}

		/// <summary>
		/// Handles the notification intent from push notifications.
		/// </summary>
		/// <param name="bundle">The bundle the intent received.</param>
		public override void HandleNotificationIntent(Bundle bundle)
		{
			base.HandleNotificationIntent(bundle);

			// If data has arrived then load the Alarm Summary page.
			int alarmFragment = bundle.GetInt("AlarmFragment", -1);

			// GetInt returns -1 when the key is missing. Only 0 or 1 opens the summary, and the
			// whole bundle is passed to it.
			if (alarmFragment == 0 || alarmFragment == 1)
			{
				SwitchContent(new AlarmSummaryFragment(bundle), new PluginInvokeParam(AppState.Instance.CurrentActivity, BaseSlidingActivity.EChangeFragmentType.Start));
			}
		}

		/// <summary>
		/// Invokes the specified parameter.
		/// </summary>
		/// <param name="host">Host.</param>
		/// <param name="param">The parameter.</param>
		public override void Invoke(PluginsHost host, object param)
		{
			var core = AlarmPluginExt.GetAlarmPlugin(CoreManager.Instance.PluginHost);

			// Nothing happens when the core plugin or its state is missing. Otherwise the state is
			// reset before the summary is shown.
			if (core != null && core.State != null)
			{
				core.State.Reset();
				SwitchContent(new AlarmSummaryFragment(), param);
			}
		}


		/// <summary>
		/// Starts the alarm service.
		/// </summary>
		public void StartAlarmService()
		{
			// The flag is set only after StartService succeeds. A failed start is logged and can
			// be retried by the next call.
			if (mIsServiceStarted)
			{
				D.LogD("Service already started.");
				return;
			}

			try
			{
				// The intent is kept so StopAlarmService stops the same service.
				mAlarmIntent = new Intent(AppState.Instance.Application, typeof(AlarmService));
				AppState.Instance.Application.StartService(mAlarmIntent);
			}
			catch (Exception e)
			{
				string msg = e.Message;
				D.LogD("Service not started: " + msg);
				return;
			}

			mIsServiceStarted = true;

			D.LogD("Service started.");
		}

		/// <summary>
		/// Stops the alarm service.
		/// </summary>
		public void StopAlarmService()
		{
			// Only a service started by this instance is stopped. The intent is reused for the
			// stop.
			if (mIsServiceStarted)
			{
				AppState.Instance.Application.StopService(mAlarmIntent);
				mIsServiceStarted = false;

				D.LogD("Service stopped.");
			}
		}

		/// <summary>
		/// Receive notification items and bind UI
		/// </summary>
		/// <param name="obj">Object that calls this method.</param>
		/// <param name="pushMessage">Message supplied with list of classes.</param>
		public void NotificationMessage(object obj, NotificationData pushMessage)
		{
			var context = obj as Context;
			var alarmNotificationHelper = new AlarmNotificationHelper(context);

			var alarmController = new AlarmController();

			string title = pushMessage.Message1;
			Intent pendingIntent;

			// Each push message counts as one alarm in the summary text.
			int alarmCount = 1;

			string summary = string.Format(AlarmStrings.AlarmService_TotalAlarms_Text, alarmCount);
			pendingIntent = alarmNotificationHelper.GetAlarmSummaryIntent();

			D.LogD("Notification received: " + pushMessage.Message1);

			// Message1 is passed both as the first argument and as the title.
			alarmNotificationHelper.CreateAlarmNotification(pushMessage.Message1, title, summary, pendingIntent);

			// The time of receipt is stored as the last alarm timestamp. This is skipped when the
			// controller has no settings.
			DateTime now = DateTime.Now;
			if (alarmController.Settings != null)
			{
				alarmController.Settings.LastAlarmTimestamp = global::Common.Helper.DateTimeHelper.ParseToWebAccessFormat(now);
				alarmController.Settings.Update();
			}
		}

		/// <summary>
		/// To determine if the App support Push Notification. Devices those support FCM are allowed to use Google Play Services.
		/// The rest will receive Alarm by polling it to the core.
		/// </summary>
		/// <returns></returns>
		private bool IsPushPluginSupported()
		{
			if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(VELSANIA.Core.Plugins.ServerPluginList.PUSH, ""))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// This method shows whether the App supports Google Play Service or not.
		/// </summary>
		/// <returns>Boolean</returns>
		private bool IsAppSupportGooglePlayService()
		{
			bool installed = false;

			try
			{
				// GetPackageInfo throws when the package is not installed. Any exception is
				// treated as not installed.
				Android.App.Application.Context.PackageManager.GetPackageInfo(GSF_PACKAGE, 0);
				installed = true;
			}
			catch
			{
				installed = false;
			}

			return installed;
		}
		#endregion
	}
}
