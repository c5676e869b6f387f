using System;
using System.Globalization;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Database;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;

namespace VELSANIA.Plugins.Alarm.Core
{
    /// <summary>
    /// Alarm plugin.
    /// </summary>
    [Plugin(Name = "AlarmCore", CategoryName = "")]
    public class AlarmPlugin : IPlugin, IAlarmPlugin
    {
        public string Name { get; set; }

        public string Category { get; set; }

        public PluginSupportedState SupportedState { get; set; }

        public AlarmPluginState State { get; private set; }

        public void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            AlarmDatabase.InitializeDatabase();
            State = new AlarmPluginState();
        }

        public void OnDestroyed(PluginsHost host)
        {
            AlarmDatabase.ClearAll();
        }

        public void OnReset(PluginsHost host)
        {
            State.Reset();
        }

        public void OnClearData(PluginsHost host, PluginClearReason reason)
        {
            AlarmDatabase.ClearAll();

            AlarmSetting settings = new AlarmSetting(CoreManager.Instance.AppDb.DbAccess);
            settings.Initialize();
            settings.Reset();
        }

        public void OnPreparePreload(PluginsHost host)
        {
        }

        public PluginSupportedState GetPluginSupportedState()
        {
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
            {
                return PluginSupportedState.NotSupportedAPIVersion;
            }

            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.ALARM, ""))
            {
                return PluginSupportedState.NoServerPlugin;
            }

            // Alarms are read from ALARM plugin 1.x and 2.x; acknowledging needs 2.1, many at once 2.2 (AlarmAcknowledgeFeature)
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.ALARM, "1.0", "2.2"))
            {
                return PluginSupportedState.NotSupportedServerPluginVersion;
            }

            return PluginSupportedState.Supported;
        }

        public void UpdateLocale(String localeString)
        {
            AlarmStrings.Culture = new CultureInfo(localeString);
        }

        public int GetAlarmCount()
        {
            AlarmController task = CoreManager.Instance.TaskScheduler.GetAlarmTask();
            return task == null ? 0 : task.GetAlarmCount();
        }
    }
}
