using System.Globalization;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Survey.Core.Database;
using VELSANIA.Plugins.Survey.Core.Resources.Strings;

namespace VELSANIA.Plugins.Survey.Core
{
    [global::Common.Plugins.Plugin(Name = AppPlugin.SURVEY_CORE, CategoryName = "")]
    public class SurveyPlugin : BasePlugin
    {
        public SurveyPlugin() { }

        #region IPlugin implementation

        public override string Name { get; set; }
        public override string Category { get; set; }
        public override PluginSupportedState SupportedState { get; set; }

        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            SurveyDatabase.InitializeDatabase();
        }

        public override void OnDestroyed(PluginsHost host)
        {
            SurveyDatabase.ClearAll();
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
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                return PluginSupportedState.AppUpgradeRequired;

            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV, ""))
                return PluginSupportedState.ServerUpgradeRequired;

            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.LOCATION_KV, "1.0", "2.0"))
                return PluginSupportedState.ServerPluginVersionNotSupported;

            return PluginSupportedState.Supported;
        }

        public override void UpdateLocale(string localeString)
        {
            SurveyStrings.Culture = new CultureInfo(localeString);
        }
        #endregion
    }
}
