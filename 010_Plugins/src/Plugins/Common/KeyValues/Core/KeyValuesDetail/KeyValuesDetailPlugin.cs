using System.Globalization;
using Common.Plugins;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Database;
using VELSANIA.Plugins.Common.KeyValues.Core.Resources.Strings;
using VELSANIA.Plugins.History.Core.Database;

namespace VELSANIA.Core
{
    /// <summary>
    /// A core plugin whose screens show the key values of a category by display group, with their history (Climate,
    /// Layer). In this namespace, as BasePlugin, so that the plugin host does not take it for a plugin of its own.
    /// </summary>
    public abstract class KeyValuesDetailPlugin : BasePlugin
    {
        private readonly string mServerFeature;

        protected KeyValuesDetailPlugin(string serverFeature)
        {
            mServerFeature = serverFeature;
        }

        public override string Name { get; set; }
        public override string Category { get; set; }
        public override PluginSupportedState SupportedState { get; set; }

        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            KeyValuesDetailDatabase.InitializeDatabase();
            HistoryDatabase.InitializeDatabase();
        }

        public override void OnDestroyed(PluginsHost host)
        {
            KeyValuesDetailDatabase.ClearAll();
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

        public override PluginSupportedState GetPluginSupportedState()
        {
            var versionManager = CoreManager.Instance.VersionManager;
            if (!versionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                return PluginSupportedState.AppUpgradeRequired;

            if (!versionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV, mServerFeature))
                return PluginSupportedState.ServerUpgradeRequired;

            if (!versionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.LOCATION_KV, "2.0", "2.0"))
                return PluginSupportedState.ServerPluginVersionNotSupported;

            return PluginSupportedState.Supported;
        }

        public override void UpdateLocale(string localeString)
        {
            KeyValuesStrings.Culture = new CultureInfo(localeString);

            if (CoreManager.Instance.Machine.IsMock)
                KeyValuesController.IsKeyInfoLoaded = false;
        }
    }
}
