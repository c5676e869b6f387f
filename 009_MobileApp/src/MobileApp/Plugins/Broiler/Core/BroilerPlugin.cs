/*
 * Registers the broiler plugin with the plugin host under the name "BroilerCore" and ties its
 * lifetime to the broiler and history databases. The host calls OnCreated to create or upgrade
 * their tables and OnDestroyed to clear them. GetPluginSupportedState reports the first failing
 * compatibility check among the app API version, the required server plugins and the server plugin
 * versions. UpdateLocale switches the culture of the broiler and key-values string resources. The
 * extension method gives other code typed access to the registered instance.
 */
using System.Globalization;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Broiler.Core.Database;
using VELSANIA.Plugins.Broiler.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Database;

namespace VELSANIA.Plugins.Broiler.Core
{
    public static class BroilerPluginExt
    {
        public static BroilerPlugin GetBroilerPlugin(this PluginsHost host)
        {
            // The key must equal the Name in the Plugin attribute on BroilerPlugin, and the cast
            // throws InvalidCastException if another plugin type is registered under it.
            return (BroilerPlugin)host.Plugins["BroilerCore"];
        }
    }

    /// <summary>
    /// This Name is the lookup key used by GetBroilerPlugin, so both must change together.
    /// </summary>
    [global::Common.Plugins.Plugin(Name = "BroilerCore", CategoryName = "")]
    public class BroilerPlugin : BasePlugin
    {
        public BroilerPlugin() { }

        #region IPlugin implementation

        public override string Name { get; set; }
        public override string Category { get; set; }
        public override PluginSupportedState SupportedState { get; set; }

        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            BroilerDatabase.InitializeDatabase();
            HistoryDatabase.InitializeDatabase();
        }

        public override void OnDestroyed(PluginsHost host)
        {
            BroilerDatabase.ClearAll();
            HistoryDatabase.ClearAll();
        }

        public override void OnReset(PluginsHost host)
        {
        }

        public override void OnClearData(PluginsHost host, PluginClearReason reason)
        {
        }

        public override void OnPreparePreload(PluginsHost host)
        {
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure decides, so an unsupported app API
        /// yields AppUpgradeRequired even when the server plugins are also missing.
        /// </summary>
        public override PluginSupportedState GetPluginSupportedState()
        {
            if (!IsAPIWithinSupportedVersion())
                return PluginSupportedState.AppUpgradeRequired;

            if (!IsRequiredServerPluginsAvailable())
                return PluginSupportedState.ServerUpgradeRequired;

            if (!IsServerPluginsWithinSupportedVersion())
                return PluginSupportedState.ServerPluginVersionNotSupported;

            return PluginSupportedState.Supported;
        }

        public override void UpdateLocale(string localeString)
        {
            // Both resource classes get their own CultureInfo built from the same string, and an
            // unknown culture name makes the CultureInfo constructor throw
            // CultureNotFoundException.
            BroilerStrings.Culture = new CultureInfo(localeString);
            KeyValuesStrings.Culture = new CultureInfo(localeString);

            // The key-info loaded flag is reset after a locale change only on a mock machine.
            if (CoreManager.Instance.Machine.IsMock)
                KeyValuesController.IsKeyInfoLoaded = false;
        }
        #endregion

        bool IsAPIWithinSupportedVersion()
        {
            if (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.AGRIMASTER)
            {
                // For AGRIMASTER, 2.0 is rejected first and the range 1.0 to 2.1 is accepted after
                // that; every other product type accepts only 2.1.
                if(CoreManager.Instance.VersionManager.IsIgnoredAPIVersion(new string[] { "2.0" }))
                    return false;
                
                if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("1.0", "2.1"))
                    return false;
            }
            else
            {
                if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                    return false;
            }
            return true;
        }

        bool IsRequiredServerPluginsAvailable()
        {
            // Both must be present: the location key-values plugin with its broiler feature, and
            // the batch plugin, which is checked with an empty feature name.
            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV,
                                                                             ServerPluginList.LOCATION_KV_FEATURE_BROILER))
                return false;

            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.BATCH, ""))
                return false;
            
            return true;
        }

        bool IsServerPluginsWithinSupportedVersion()
        {
            // Both plugins are accepted between versions 1.0 and 2.0, which matches the major
            // versions 1 and 2 that BroilerDataParser.Instance can map to a parser.
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.LOCATION_KV,
                                                                                          "1.0",
                                                                                          "2.0"))
                return false;

            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.BATCH,
                                                                                          "1.0",
                                                                                          "2.0"))
                return false;
            
            return true;
        }
    }
}
