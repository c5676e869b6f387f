using System.Globalization;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Climate.Core.Resources.Strings;

namespace VELSANIA.Plugins.Climate.Core
{
    /// <summary>
    /// The climate values of the houses: the key values of the climate category, by display group.
    /// </summary>
    [Plugin(Name = AppPlugin.CLIMATE_CORE, CategoryName = "")]
    public class ClimatePlugin : KeyValuesDetailPlugin
    {
        public const string KEYINFO_CATEGORY = "ClimateCategory";

        public ClimatePlugin()
            : base(ServerPluginList.LOCATION_KV_FEATURE_CLIMATE)
        {
        }

        public override void UpdateLocale(string localeString)
        {
            base.UpdateLocale(localeString);
            ClimateStrings.Culture = new CultureInfo(localeString);
        }
    }
}
