using System.Globalization;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Layer.Core.Resources.Strings;

namespace VELSANIA.Plugins.Layer.Core
{
    /// <summary>
    /// The production values of the layer houses: the key values of the layer production category, by display group.
    /// </summary>
    [Plugin(Name = AppPlugin.LAYER_CORE, CategoryName = "")]
    public class LayerPlugin : KeyValuesDetailPlugin
    {
        public const string KEYINFO_CATEGORY = "LayerProdCategory";

        public LayerPlugin()
            : base(ServerPluginList.LOCATION_KV_FEATURE_LAYER)
        {
        }

        public override void UpdateLocale(string localeString)
        {
            base.UpdateLocale(localeString);
            LayerStrings.Culture = new CultureInfo(localeString);
        }
    }
}
