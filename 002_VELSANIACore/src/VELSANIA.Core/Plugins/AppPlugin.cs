/*
 * Names the app's plugins as string constants, mostly in pairs of a plain name and a Core name,
 * and gives a fixed plugin order through PluginOrder. The order lists plain names only, and each
 * call builds a new array, so a caller that changes the returned array changes nothing for later
 * calls.
 */
using Common;

namespace VELSANIA.Core.Plugins
{
	/// <summary>
	/// The Core names add the suffix Core to the plain name; COMMON_PIG_CORE and
	/// COMMON_MASTERDATA_CORE have no plain partner, and SETTINGS and BLUETOOTH have no Core
	/// partner.
	/// </summary>
	public class AppPlugin
	{
		public const string SURVEY                             = "Survey";
        public const string SURVEY_CORE                        = "SurveyCore";

		public const string HISTORY                            = "History";
        public const string HISTORY_CORE                       = "HistoryCore";

		public const string CLIMATE                            = "Climate";
        public const string CLIMATE_CORE                       = "ClimateCore";

		public const string SOW_MANAGER                        = "SowManager";
        public const string SOW_MANAGER_CORE                   = "SowManagerCore";

		public const string BROILER                            = "Broiler";
        public const string BROILER_CORE                       = "BroilerCore";

		public const string ALARM                              = "Alarm";
        public const string ALARM_CORE                         = "AlarmCore";

		public const string CALLMATIC                          = "Callmatic";
        public const string CALLMATIC_CORE                     = "CallmaticCore";

		public const string FINISHER_MANAGER                   = "FinisherManager";
        public const string FINISHER_MANAGER_CORE              = "FinisherManagerCore";

        public const string COMMON_PIG_CORE                    = "CommonPigCore";

        public const string COMMON_MASTERDATA_CORE             = "CommonMasterDataCore";

		public const string SETTINGS                           = "Settings";

		public const string BLUETOOTH                          = "Bluetooth";

		public const string ESF                                = "ESF";
        public const string ESF_CORE                           = "ESFCore";

		public const string SILO                               = "Silo";
        public const string SILO_CORE                          = "SiloCore";

		public const string SOW                                = "Sow";
        public const string SOW_CORE                           = "SowCore";

        public const string SERVICEACCESS                      = "ServiceAccess";
        public const string SERVICEACCESS_CORE                 = "ServiceAccessCore";

        public const string BREEDER = "Breeder";
        public const string BREEDER_CORE = "BreederCore";

        public const string LAYER = "Layer";
        public const string LAYER_CORE = "LayerCore";

        public const string MANUREDRYING = "ManureDrying";
        public const string MANUREDRYING_CORE = "ManureDryingCore";

        public const string DASHBOARD = "Dashboard";
        public const string DASHBOARD_CORE = "DashboardCore";

        public const string PIG = "Pig";
        public const string PIG_CORE = "PigCore";

		/// <summary>
		/// Category names, kept apart from the plugin names; PluginOrder.Categories does not use
		/// them.
		/// </summary>
		public const string CATEGORY_MENU                      = "Menu";
		public const string CATEGORY_APPLICATIONS              = "Applications";
	}

	/// <summary>
	/// Implements IPluginOrder with values fixed at compile time; nothing is read from settings or
	/// the server.
	/// </summary>
	public class PluginOrder : IPluginOrder
	{
		/// <summary>
		/// Returns an empty array, not null, so callers can loop over it without a null check.
		/// </summary>
		public string[] Categories
		{
			get { return new string[] { }; }
		}


		/// <summary>
		/// The order of this array is the plugin order; DASHBOARD and every Core name are left out
		/// of it, so adding a plugin constant alone does not place it here.
		/// </summary>
		public string[] Plugins
		{
			get
			{
				return new string[]
				{
					AppPlugin.SURVEY,
					AppPlugin.HISTORY,
					AppPlugin.CLIMATE,
					AppPlugin.SOW,
					AppPlugin.SOW_MANAGER,
					AppPlugin.FINISHER_MANAGER,
					AppPlugin.SILO,
					AppPlugin.BROILER,
					AppPlugin.BREEDER,
					AppPlugin.LAYER,
					AppPlugin.MANUREDRYING,
					AppPlugin.PIG,
					AppPlugin.ALARM,
					AppPlugin.SERVICEACCESS,
					AppPlugin.CALLMATIC,
					AppPlugin.ESF,
					AppPlugin.SETTINGS,
					AppPlugin.BLUETOOTH,
				};
			}

		}
	}
}
