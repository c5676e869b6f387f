/*
 * Holds the names of server plugins and, next to LOCATION_KV, a set of lower-case feature names,
 * all as static read-only strings.
 */
namespace VELSANIA.Core.Plugins
{
    /// <summary>
    /// These are static readonly fields rather than const, so their values are read at run time:
    /// they cannot be used as switch case labels or attribute arguments, and other assemblies pick
    /// up a changed value without recompiling.
    /// </summary>
    public class ServerPluginList
    {

		public static readonly string COMMON    = "CommonPlugin";
		public static readonly string INFO      = "InfoPlugin";
		public static readonly string USER      = "UserPlugin";
		public static readonly string LOCATION  = "LocationPlugin";
		public static readonly string LOCATION_KV = "LocationKVPlugin";
		/// <summary>
		/// The feature names are all lower case, unlike the plugin names, so comparisons with them
		/// are case-sensitive unless the caller chooses otherwise.
		/// </summary>
		public static readonly string LOCATION_KV_FEATURE_CLIMATE = "climate";
		public static readonly string LOCATION_KV_FEATURE_HISTORY = "history";
        public static readonly string LOCATION_KV_FEATURE_BROILER = "broiler";
        public static readonly string LOCATION_KV_FEATURE_BREEDER = "breeder";
        public static readonly string LOCATION_KV_FEATURE_LAYER = "layer";
        public static readonly string LOCATION_KV_FEATURE_MANUREDRYING = "manuredrying"; 
        public static readonly string LOCATION_KV_FEATURE_PIG = "pig"; 

		public static readonly string ALARM     = "AlarmPlugin";
		public static readonly string BATCH     = "BatchPlugin";
		public static readonly string CAMERA    = "CameraPlugin";
		public static readonly string SOW       = "BDSowPlugin";
		public static readonly string FINISHER  = "BDFinishingManager";
		public static readonly string CALLMATIC = "CallmaticPlugin";
		public static readonly string CALLINN   = "CallInnPlugin";
        public static readonly string BD_MASTERDATA = "BDMasterDataPlugin";
		public static readonly string BD_MASTERDATA2 = "BDMasterData2Plugin";
		public static readonly string SILO = "BDSiloManager";
		public static readonly string ESF = "ESFPlugin"; 
		public static readonly string PUSH = "PushPlugin";
		public static readonly string SECURITY = "Security";
        public static readonly string BDSECURITY = "BDSecurity"; 
        public static readonly string BDLOCATION = "BDLocationPlugin"; 
		public static readonly string CONTROLLERS = "ControllersPlugin";
    }
}
