using Common.Plugins;

namespace VELSANIA.Core
{
    /// <summary>
    /// A core plugin: the host creates it, resets and clears it, and asks whether the server supports it.
    /// </summary>
    public abstract class BasePlugin : IPlugin
    {
        public abstract string Name { get; set; }
        public abstract string Category { get; set; }
        public abstract PluginSupportedState SupportedState { get; set; }

        public abstract void OnCreated(PluginsHost host, object userParam, bool toInitialize);
        public abstract void OnDestroyed(PluginsHost host);
        public abstract void OnReset(PluginsHost host);
        public abstract void OnClearData(PluginsHost host, PluginClearReason reason);
        public abstract void OnPreparePreload(PluginsHost host);
        public abstract PluginSupportedState GetPluginSupportedState();
        public abstract void UpdateLocale(string localeString);
    }
}
