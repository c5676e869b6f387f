/*
 * Defines the shared string keys and integer mode values used to put alarm details and the display
 * mode into Android intent extras.
 */
namespace VELSANIA.Plugins.Alarm.UI
{
    public static class AlarmIntent
    {
        /// <summary>
        /// Extra keys are plain strings, so sender and receiver must use these exact constants.
        /// </summary>
        public const string PLUGIN_NAME = "PluginName";
        
        public const string ALARM_FRAGMENT	= "AlarmFragment";
        
        /// <summary>
        /// alarm summary mode.
        /// </summary>
        public const int	ALARM_SUMMARY = 0;
        
        /// <summary>
        /// alarm detail mode.
        /// </summary>
        public const int	ALARM_DETAIL = 1;

        public const string	ALARM_TYPE = "AlarmType";

        public const string	ALARM_CATEGORY = "AlarmCategory";
        public const string	ALARM_CATEGORY_ICON = "AlarmCategoryIcon";

        public const string	ALARM_NAME = "AlarmName";

        public const string	ALARM_DESCRIPTION = "AlarmDescription";

        /// <summary>
        /// A location's identifier and its display text are passed under separate keys.
        /// </summary>
        public const string ALARM_LOCATION_ID = "AlarmLocationId";
        public const string ALARM_LOCATION = "AlarmLocation";
        
        public const string	ALARM_TIME = "AlarmTime";

        public const string	ALARM_IS_ACKNOWLEDGE = "AlarmIsAcknowledge";
    }
}
