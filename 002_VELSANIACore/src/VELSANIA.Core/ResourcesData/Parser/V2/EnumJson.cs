/*
 * Holds the JSON field names for enum data as static strings; the empty public constructor adds
 * nothing, as every member is static.
 */
namespace VELSANIA.Core.ResourcesData.Parser.V2
{
	public class EnumJson
	{
		public EnumJson () {}

		public static readonly string ROOT = "items";
		public static readonly string ID = "id";
		public static readonly string COMBINABLE = "combinable";

		public static readonly string VALUES = "values";
		public static readonly string VALUES_VALUE = "value";
		public static readonly string VALUES_DISPLAYNAME = "displayname";
		public static readonly string VALUES_DESCRIPTION = "description";
	}
}
