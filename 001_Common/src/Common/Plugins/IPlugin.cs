/*
 * Defines the contract PluginsHost works with. The host sets Name, Category and SupportedState
 * after it constructs a plugin, calls OnCreated only for supported plugins, and calls OnReset or
 * OnDestroyed by plugin name. IUIPlugin adds display data and a wizard, which the host starts
 * through OnWizardStarts.
 */
using System;
using Common.Plugins;

namespace Common.Plugins
{
    public interface IPlugin
    {
        string Name { get; set; }
        string Category { get; set; }
        PluginSupportedState SupportedState { get; set; }

        void OnCreated(PluginsHost host, object userParam, bool toInitialize);
        void OnDestroyed(PluginsHost host);

        void OnReset(PluginsHost host);
        void OnClearData(PluginsHost host, PluginClearReason reason);
        void OnPreparePreload(PluginsHost host);
        PluginSupportedState GetPluginSupportedState();
        void UpdateLocale(string localeString);
    }

    public interface IUIPlugin : IPlugin
    {
        string DisplayCategoryIconPath { get; }
        string DisplayCategory { get; }
        string DisplayName { get; }
        string DisplayIconPath { get; }
        string DisabledDisplayIconPath { get; }
        bool IsVisible { get; }
        IPlugin CorePlugin { get; }

        bool HasWizard { get; }
        int WizardPageCount { get; }

        void Invoke(PluginsHost host, object param);

        /// <summary>
        /// The startPrevious, startNext and exit callbacks continue or end the host's wizard
        /// sequence, and info gives this wizard's page and wizard positions.
        /// </summary>
        void OnWizardStarts(PluginsHost host, PluginsHost.WizardInfo info,
            Action startPrevious, Action startNext, Action exit, object param);

    }
}
