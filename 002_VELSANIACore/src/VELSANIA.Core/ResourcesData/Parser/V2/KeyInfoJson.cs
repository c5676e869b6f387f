/*
 * Holds the JSON field names for key info data as static strings, grouped by prefix into
 * top-level, display and line fields.
 */
namespace VELSANIA.Core.ResourcesData.Parser.V2
{
    /// <summary>
    /// Schema/Json for KeyInfo.
    /// </summary>
	public class KeyInfoJson
	{	
		public KeyInfoJson ()
		{

		}

		/// <summary>
		/// ROOT has the same text, items, as ROOT in EnumJson and KeyValueJson.
		/// </summary>
		public static readonly string ROOT 				    = "items";
		public static readonly string ID 					= "id";
		public static readonly string CATEGORY 				= "category";
		public static readonly string NAME 					= "name";
		public static readonly string GROUP 				= "group";
		public static readonly string KEYICON 			    = "keyicon";
		public static readonly string GROUPICON 		    = "groupicon";
		public static readonly string CATEGORYICON 		    = "categoryicon";
		public static readonly string VALUETYPE 			= "valuetype";
		public static readonly string KEYVALUETYPE 			= "keyvaluetype";
		/// <summary>
		/// READONLY here is readonly, while KeyValueJson.READONLY is isreadonly; the two are
		/// different keys.
		/// </summary>
		public static readonly string READONLY              = "readonly";
		public static readonly string DEFAULTVALUE 		    = "defaultvalue";
		public static readonly string STEPPOINT 			= "steppoint";
		public static readonly string REQUIRED              = "required";
		public static readonly string ADVANCED              = "advanced";
		public static readonly string ORDER 				= "order";
		public static readonly string PARENT 				= "parent";
		public static readonly string MULTILINE 			= "multiline";
                                                        
		public static readonly string DISPLAY 			    = "display";
		/// <summary>
		/// DISPLAY_CATEGORY, DISPLAY_GROUP and DISPLAY_NAME hold the same text as CATEGORY, GROUP
		/// and NAME, but are separate fields, so changing one leaves the other as it is.
		/// </summary>
		public static readonly string DISPLAY_CATEGORY 		= "category";
		public static readonly string DISPLAY_GROUP 		= "group";
		public static readonly string DISPLAY_NAME 		    = "name";
		public static readonly string DISPLAY_DESCRIPTION 	= "description";
	
		public static readonly string LINE 					= "line";
		public static readonly string LINE_TYPE 			= "type";
		public static readonly string LINE_STYLE 			= "style";
		public static readonly string LINE_COLOR 			= "color";
	}
}
