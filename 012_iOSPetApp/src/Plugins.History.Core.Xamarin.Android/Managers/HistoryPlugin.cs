/*
 * Provides the history plugin that the plugins host looks up under the name "HistoryCore". The
 * host drives its lifecycle: creation initializes the history database and destruction clears it.
 * GetPluginSupportedState decides availability from the app product type, the client API version,
 * and whether the LOCATION_KV server plugin offers the history feature within a supported version
 * range. UpdateLocale switches the culture used for the history resource strings.
 */
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.History.Core.Database;

namespace VELSANIA.Plugins.History.Core
{
    public static class HistoryPluginExt
    {
        /// <summary>
        /// Casts the entry registered under "HistoryCore", which matches the Name in the Plugin
        /// attribute below, so renaming either one breaks this lookup.
        /// </summary>
        public static HistoryPlugin GetHistoryPlugin(this PluginsHost host)
        {
            return (HistoryPlugin)host.Plugins["HistoryCore"];
        }
    }

    [Plugin(Name = "HistoryCore", CategoryName = "")]
    public class HistoryPlugin : IPlugin
    {
        public HistoryPlugin()
        {
        }

        public string Name { get; set; }
        public string Category { get; set; }
        public PluginSupportedState SupportedState { get; set; }

        public void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            // Runs on every creation, whatever the value of toInitialize.
            HistoryDatabase.InitializeDatabase();
        }

        public void OnDestroyed(PluginsHost host)
        {
            HistoryDatabase.ClearAll();
        }

        public void OnReset(PluginsHost host)
        {
        }

        public void OnClearData(PluginsHost host, PluginClearReason reason)
        {
        }

        public void OnPreparePreload(PluginsHost host)
        {
        }

        /// <summary>
        /// Checks run in a fixed order and the first one that fails decides the result, so an
        /// unsupported API is reported even when the server plugin is also missing.
        /// </summary>
        public PluginSupportedState GetPluginSupportedState()
        {
            if (!IsAPIWithinSupportedVersion())
                return PluginSupportedState.NotSupported;

            if (!IsRequiredServerPluginsAvailable())
                return PluginSupportedState.ServerPluginNotAvailable;

            if (!IsServerPluginsWithinSupportedVersion())
                return PluginSupportedState.ServerPluginNotSupported;

            return PluginSupportedState.Supported;
        }

        private bool IsAPIWithinSupportedVersion()
        {
            // Unknown and Mms products accept API versions 1.0 to 2.1, except that an ignored
            // "2.0" rejects them first. Every other product accepts only 2.1.
            switch (AppConstants.PRODUCT_TYPE)
            {
                case ApplicationInfo.AppProductType.Unknown:
                case ApplicationInfo.AppProductType.Mms:
                    {
                        if (CoreManager.Instance.VersionManager.IsIgnoredAPIVersion("2.0"))
                            return false;
                        if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("1.0", "2.1"))
                            return false;
                    }
                    break;
                default:
                    {
                        if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                            return false;
                    }
                    break;
            }

            return true;
        }

        private bool IsRequiredServerPluginsAvailable()
        {
            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV, ServerPluginList.LOCATION_KV_FEATURE_HISTORY))
            {
                return false;
            }

            return true;
        }

        private bool IsServerPluginsWithinSupportedVersion()
        {
            // Accepts LOCATION_KV server plugin versions from 1.0 to 2.0, the same major versions
            // that HistoryDataParser.Instance can handle.
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.LOCATION_KV, "1.0", "2.0"))
                return false;

            return true;
        }

        public void UpdateLocale(string localeString)
        {
            // Throws if localeString is not a culture name that CultureInfo recognizes, and in
            // that case the key-info flag below is left unchanged.
            Resources.Strings.HistoryStrings.Culture = new System.Globalization.CultureInfo(localeString);

            // When we switch locale, the localized name of the
            // KeyValues will not be updated. So it will continue to display key value info before
            // the locale is reset.
            if (CoreManager.Instance.Machine.IsMock)
            {
                VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesController.IsKeyInfoLoaded = false;
            }
        }
    }
}
