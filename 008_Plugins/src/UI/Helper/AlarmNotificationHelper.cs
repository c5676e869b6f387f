/*
 * Posts and refreshes the alarm notification and builds the intents that reopen the app on the
 * alarm plugin. CreateAlarmNotification records the post time in mWhen and adds vibration, the
 * configured or default sound, and a red light. UpdateAlarmNotification rebuilds the notification
 * under the same id with the recorded time, without setting sound or vibration. GetLaunchIntent is
 * the base for the summary and detail intents, which add extras telling BaseActivity which alarm
 * view to show.
 */
using System;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Net;
using Android.Runtime;

using VELSANIA.UI;
using VELSANIA.UI.Main;

using VELSANIA.Core;
using VELSANIA.Plugins.Alarm.Core.Model;
using Java.Lang;
using AlarmHelper = VELSANIA.Plugins.Survey.UI.DashboardSurveyAlarmHelper;

namespace VELSANIA.Plugins.Alarm.UI.Helper
{
    public class AlarmNotificationHelper : NotificationHelper
    {
        Context mContext;
        /// <summary>
        /// Post time of the last created notification, reused by updates so the shown time stays
        /// the original one; it is 0 until CreateAlarmNotification has run.
        /// </summary>
        long mWhen;
        string mChannelId = "mob_notification";

        public AlarmNotificationHelper(Context context) : base(context)
        {
            mContext = context;
        }

        public void CreateAlarmNotification(string message, string contentTitle, string contentText, Intent intent)
        {
            // Any exception while building or posting is caught and ignored, so a failure posts
            // nothing and the caller is not told.
            try
            {
                // UpdateCurrent replaces the extras of an existing pending intent with the same
                // request code, so a tap opens the intent passed most recently.
                var launchIntent = PendingIntent.GetActivity(mContext, NOTIFICATION_ID_ALARM, intent, PendingIntentFlags.UpdateCurrent);
                mWhen = JavaSystem.CurrentTimeMillis();

                var builder = new NotificationCompat.Builder(mContext, mChannelId);
                var notification = builder.SetContentIntent(launchIntent)
                        .SetSmallIcon(Resource.Drawable.ic_stat_alarm)
                        .SetWhen(mWhen)
                        .SetContentTitle(contentTitle)
                        .SetContentText(contentText)
                        .SetPriority(NotificationCompat.PriorityMax)
                        .SetColor((int)Color.Red)
                        .Build();
                  
                // Defaults is assigned rather than combined, so only vibration comes from the
                // system defaults; the sound is set separately below.
                notification.Defaults = NotificationDefaults.Vibrate;

                var notificationSound = CoreManager.Instance.AppSettings.AlarmNotificationSound;

                // An empty setting means the default sound, and the silent value leaves Sound
                // unset.
                if (string.IsNullOrEmpty(notificationSound))
                {
                    notificationSound = DefaultNotificationSound;
                }

                if (notificationSound != SilentNotification)
                {
                    notification.Sound = Android.Net.Uri.Parse(notificationSound);
                }

                // The light blinks red, 1000 ms on and 300 ms off, and AutoCancel removes the
                // notification when it is tapped.
                notification.LedOffMS = 300;
                notification.LedOnMS = 1000;
                notification.LedARGB = (int)Color.Red;
                notification.Flags = NotificationFlags.ShowLights | NotificationFlags.AutoCancel;
                
                // Posting under the same id replaces any earlier alarm notification.
                Notify(NOTIFICATION_ID_ALARM, notification);
            }
            catch(System.Exception)
            {
            }
        }

        /// <summary>
        /// Rebuilds the notification under the same id and mWhen, without defaults or sound, and
        /// without the catch used in CreateAlarmNotification, so exceptions reach the caller.
        /// </summary>
        public void UpdateAlarmNotification(string message, string contentTitle, string contentText, Intent intent)
        {
            var launchIntent = PendingIntent.GetActivity(mContext, NOTIFICATION_ID_ALARM, intent, PendingIntentFlags.UpdateCurrent);

            var builder = new NotificationCompat.Builder(mContext, mChannelId);
            var notification = builder.SetContentIntent(launchIntent)
                    .SetSmallIcon(Resource.Drawable.ic_stat_alarm)
                    .SetWhen(mWhen)
                    .SetContentTitle(contentTitle)
                    .SetContentText(contentText)
                    .SetPriority(NotificationCompat.PriorityMax)
                    .SetColor((int)Color.Red)
                    .Build();

            notification.LedOffMS = 300;
            notification.LedOnMS = 1000;
            notification.LedARGB = (int)Color.Red;
            notification.Flags = NotificationFlags.ShowLights | NotificationFlags.AutoCancel;

            Notify(NOTIFICATION_ID_ALARM, notification);
        }

        public Intent GetLaunchIntent()
        {
            // Every intent built here targets BaseActivity; the summary and detail intents add
            // their own extras on top of these.
            Intent intent = new Intent(mContext, typeof(BaseActivity));

            //Enable the BaseActivity bring the plugin activity to top if it is still exits
            intent.AddFlags(ActivityFlags.SingleTop);
            //Put the parameters for the BaseActivity to select the right plugin
            intent.PutExtra("PluginName", "Alarm");

            return intent;
        }

        public Intent GetAlarmSummaryIntent()
        {
            Intent intent = GetLaunchIntent();
            // The summary intent uses 0 for AlarmFragment and the detail intent uses 1.
            intent.PutExtra("AlarmFragment", 0);
            return intent;
        }

        public Intent GetAlarmDetailIntent(AlarmDetailView alarm)
        {
            // Copies the alarm's fields into extras, running the type, state and category values
            // through the same icon helper the detail fragment uses; GenerationTime is passed as
            // its ToString text.
            Intent intent = GetLaunchIntent();
            intent.PutExtra("AlarmFragment", 1);
            intent.PutExtra("AlarmType", AlarmHelper.GetAlarmIcon(alarm.Type, alarm.IsAcknowledged, alarm.IsCeased));
            intent.PutExtra("AlarmCategory", AlarmHelper.GetCategoryIcon(alarm.Category));
            intent.PutExtra("AlarmCategoryIcon", AlarmHelper.GetCategoryIcon(alarm.CategoryIcon));
            intent.PutExtra("AlarmName", alarm.Name);
            intent.PutExtra("AlarmDescription", alarm.Description);
            intent.PutExtra("AlarmLocationId", alarm.LocationId);
            intent.PutExtra("AlarmLocation", alarm.LocationName);
            intent.PutExtra("AlarmTime", alarm.GenerationTime.ToString());
            intent.PutExtra("AlarmIsAcknowledge", alarm.IsAcknowledged);
            return intent;
        }
    }
}
