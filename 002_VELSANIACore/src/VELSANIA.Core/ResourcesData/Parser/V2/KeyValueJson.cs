/*
 * Holds the JSON field names for key value data, including its actual value, node type and history
 * parts, as static strings.
 */
namespace VELSANIA.Core.ResourcesData.Parser.V2
{
	public class KeyValueJson
	{
		public KeyValueJson () {}

		public static readonly string ROOT = "items";
		public static readonly string ID = "id";
		public static readonly string ORIGIN = "origin";
		public static readonly string RELATED_TO = "relatedto";
		public static readonly string KEYINFO = "keyinfo";
		public static readonly string TIMESTAMP = "timestamp";
		public static readonly string DESCRIPTION = "description";
		public static readonly string ICON = "icon";
		public static readonly string COLOR = "color";
		public static readonly string MIN = "min";
		public static readonly string MAX = "max";
		public static readonly string NODETYPE = "nodetype";
		/// <summary>
		/// READONLY is isreadonly, while ACTUAL_READONLY is readonly; the two name different keys.
		/// </summary>
		public static readonly string READONLY = "isreadonly";
		public static readonly string REGISTRATIONS = "registrations";

		public static readonly string ACTUAL = "actual";
		public static readonly string ACTUAL_VALUE = "value";
		public static readonly string ACTUAL_PRECISION = "precision";
		public static readonly string ACTUAL_DISPLAY = "display";
		public static readonly string ACTUAL_TYPE_DESC = "typedescriptor";
		/// <summary>
		/// ACTUAL_UNIT and HISTORY_UNIT are both unit, and ACTUAL_PRECISION and HISTORY_PRECISION
		/// both precision; only the field name's prefix tells them apart.
		/// </summary>
		public static readonly string ACTUAL_UNIT = "unit";
		public static readonly string ACTUAL_READONLY = "readonly";

		/// <summary>
		/// NODETYPE_TYPE and NODETYPE_PARENT are type and parent, the same text as fields in other
		/// groups such as KeyInfoJson.PARENT.
		/// </summary>
		public static readonly string NODETYPE_TYPE = "type";
		public static readonly string NODETYPE_PARENT = "parent";

		public static readonly string HISTORY_VALUES = "values";
		public static readonly string HISTORY_TIMESTAMPS = "timestamps";
		public static readonly string HISTORY_UNIT = "unit";
		public static readonly string HISTORY_PRECISION = "precision";

		public static readonly string EXTRA = "extra";

	}
}
