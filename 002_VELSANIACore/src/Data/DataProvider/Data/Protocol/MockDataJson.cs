/*
 * Holds the string constants for mock data: the Demo/ folder, the file-list and settings file
 * names, and the key and path names used for settings, static values, translations, info entries,
 * location levels and applications.
 */
namespace VELSANIA.Core.DataProvider.Mock
{
    using VELSANIA.Core.DataProvider.Net;

	public class MockDataJson
	{
        #region mock data path
        public static readonly string MOCK_DATA_FOLDER = "Demo/";
        public static readonly string MOCK_DATA_FILE_LIST = "FileList.txt";
        public static readonly string MOCK_DATA_SETTING_FILE_PATH = "settings.json";
        /// <summary>
        /// Holds the same text as MOCK_INFO_VERSION; the two constants belong to different groups
        /// of keys.
        /// </summary>
        public static readonly string MOCK_SETTINGS_VERSION = "version";
        public static readonly string MOCK_SETTINGS_COMPANY = "company";
        public static readonly string MOCK_SETTINGS_TYPE = "type";
        public static readonly string MOCK_SETTINGS_DESCRIPTION = "description";
		public static readonly string MOCK_SETTINGS_PATH = "Settings";
		public static readonly string MOCK_STATIC_VALUES_PATH = "StaticValues";
		public static readonly string MOCK_TRANSLATIONS_PATH = "Translations";
        public static readonly string MOCK_INFO_ID = "id";
        public static readonly string MOCK_INFO_VERSION = "version";
        public static readonly string MOCK_INFO_NAME = "name";
		/// <summary>
		/// The location keys are lowercase, while the path names above and MOCK_APPLICATIONS are
		/// capitalized.
		/// </summary>
		public static readonly string MOCK_LOCATIONS_FARM = "farm";
		public static readonly string MOCK_LOCATIONS_HOUSE = "house";
		public static readonly string MOCK_LOCATIONS_CLIMATEZONE = "climatezone";
		public static readonly string MOCK_LOCATIONS_SECTION = "section";
		public static readonly string MOCK_LOCATIONS_PEN = "pen";
		public static readonly string MOCK_APPLICATIONS = "Application";

		#endregion
        
    }
}
