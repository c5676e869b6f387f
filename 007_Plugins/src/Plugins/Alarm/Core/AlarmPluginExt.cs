using Common.Plugins;

namespace VELSANIA.Plugins.Alarm.Core
{
    public static class AlarmPluginExt
    {
        /// <summary>
        /// Get the alarm plugin object from host.
        /// </summary>
        /// <param name="host">The plugin host to get from</param>
        /// <returns>Returns AlarmPlugin object.</returns>
        public static AlarmPlugin GetAlarmPlugin(this PluginsHost host)
        {
            return (AlarmPlugin)host.Plugins["AlarmCore"];
        }
    }
}
