/*
 * Key names for the version-2 registrations JSON that KeyValueDataParserV2 both reads and writes.
 * The top level holds the start time, the has-value flag, legends, actions and registrations.
 * Legends hold a caption, a headline and the top and bottom groups.
 */
namespace VELSANIA.Plugins.Common.KeyValues.Core.Parser.V2
{
    public class RegistrationsJsonV2
    {
        public static readonly string START_TIME = "starttime";
        public static readonly string HAS_VALUE = "hasvalue";
        public static readonly string LEGENDS = "legends";
        public static readonly string ACTIONS = "actions";
        public static readonly string REGISTRATIONS = "registrations";
        public static readonly string LEGEND_CAPTION = "caption";
        public static readonly string LEGEND_INFO_GROUP = "headlineinfogroup";

        /// <summary>
        /// Each legend side has a headline string and an array of items. Each item is read through
        /// the LEGEND_ITEM keys.
        /// </summary>
        public static readonly string LEGEND_BOTTOM = "bottomlegendheadline";
        public static readonly string LEGEND_BOTTOM_ITEMS = "bottomlegendkeyvalue";
        public static readonly string LEGEND_TOP = "toplegendheadline";
        public static readonly string LEGEND_TOP_ITEMS = "toplegendkeyvalue";

        public static readonly string LEGEND_ITEM_DISPLAYNAME = "displayname";
        public static readonly string LEGEND_ITEM_VALUE = "value";
        public static readonly string LEGEND_ITEM_DISPLAYUNIT = "displayunit";

        public static readonly string ACTION_NAME = "action";
        public static readonly string ACTION_MIN = "min";
        public static readonly string ACTION_MAX = "max";
        /// <summary>
        /// This key is also "action", like ACTION_NAME, but it is read from registration entries
        /// rather than from action entries.
        /// </summary>
        public static readonly string REGISTRATION_ACTION = "action";
        public static readonly string REGISTRATION_VALUE = "value";
        public static readonly string REGISTRATION_TIME = "time";
        public static readonly string REGISTRATION_CAN_DELETE = "candelete";
    }
}
