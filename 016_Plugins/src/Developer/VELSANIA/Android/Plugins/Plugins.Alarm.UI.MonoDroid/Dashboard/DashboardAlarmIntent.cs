/*
 * String constants that name alarm fields such as type, category, location, time and
 * acknowledgement, plus two integer codes that pick a summary or a detail alarm fragment. The
 * class holds no state and has no methods, so every member is a compile-time constant.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VELSANIA.Core;

namespace VELSANIA.Plugins.Survey.UI
{
    public static class DashboardAlarmIntent
    {
        public const string PLUGIN_NAME = "PluginName";
        public const string ALARM_FRAGMENT = "AlarmFragment";

        /// <summary>
        /// The summary and detail codes are 0 and 1, so code that tests one of them must use these
        /// same values to pick the matching fragment.
        /// </summary>
        public const int ALARM_SUMMARY = 0;
        public const int ALARM_DETAIL = 1;

        public const string ALARM_TYPE = "AlarmType";
        public const string ALARM_CATEGORY = "AlarmCategory";
        public const string ALARM_CATEGORY_ICON = "AlarmCategoryIcon";
        public const string ALARM_NAME = "AlarmName";
        public const string ALARM_DESCRIPTION = "AlarmDescription";
        public const string ALARM_LOCATION_ID = "AlarmLocationId";
        public const string ALARM_LOCATION = "AlarmLocation";
        public const string ALARM_TIME = "AlarmTime";
        public const string ALARM_IS_ACKNOWLEDGE = "AlarmIsAcknowledge";
    }
}
