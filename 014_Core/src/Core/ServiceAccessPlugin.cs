/*
 * Registers the service access core plugin with the plugin host. Constructing it initializes the
 * service access database, and the lifecycle callbacks do nothing. GetPluginSupportedState checks,
 * in order, the API version, the presence of the Controllers server plugin, that plugin's version
 * and whether the user is a guest, and returns the first failing state. UpdateLocale switches the
 * culture used for the plugin's strings.
 */
using System;
using System.Globalization;
using Common.Plugins;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.Plugins.ServiceAccess.Core.Database;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Plugins;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    /// <summary>
    /// Service Access plugin.
    /// </summary>
    [Plugin(Name = "ServiceAccessCore", CategoryName = "")]
    public class ServiceAccessPlugin : IPlugin
    {
        public string Name { get; set; }

        public string Category { get; set; }

        public PluginSupportedState SupportedState { get; set; }


        public ServiceAccessPlugin()
        {
            // Runs before any lifecycle callback, since those need an instance.
            ServiceAccessDatabase.InitializeDatabase();
        }

        public void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
        }

        public void OnDestroyed(PluginsHost host)
        {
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

        public PluginSupportedState GetPluginSupportedState()
        {
            // Check MD/MDP/MDM v2.1+
            if (!IsAPIWithinSupportedVersion())
            {
                return PluginSupportedState.API_NOT_SUPPORTED;
            }

            // Required server plugins are available
            if (!IsRequiredServerPluginsAvailable())
            {
                return PluginSupportedState.PLUGIN_NOT_AVAILABLE;
            }

            // Check required server plugin versions
            if (!IsServerPluginsWithinSupportedVersion())
            {
                return PluginSupportedState.PLUGIN_NOT_SUPPORTED;
            }

            // Permission is checked last, so a guest on an unsupported server sees the version or
            // availability state, not PERMISSION_NOT_SUPPORTED.
            if (SecurityAccessController.IsGuestUser())
            {
                return PluginSupportedState.PERMISSION_NOT_SUPPORTED;
            }

            return PluginSupportedState.SUPPORTED;
        }

        private bool IsAPIWithinSupportedVersion()
        {
            // Check MD/MDP/MDM v2.1+
            if ((AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.MOBILE_DEVICE) ||
                (AppConstants.PRODUCT_TYPE == ApplicationInfo.AppProductType.MDP))
            {
                // Mobile device and MDP builds also reject APIs in the ignored range from 1.0 to
                // 2.0 before the shared 2.1 check. Other product types do only the 2.1 check.
                if (CoreManager.Instance.VersionManager.IsIgnoredAPIVersion("1.0", "2.0"))
                    return false;

                if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                    return false;
            }
            else
            {
                if (!CoreManager.Instance.VersionManager.IsWithinSupportedAPIVersion("2.1", "2.1"))
                    return false;
            }

            return true;
        }

        private bool IsRequiredServerPluginsAvailable()
        {
            // Check controllers plugin is available
            if (!CoreManager.Instance.VersionManager.IsServerPluginSupported(ServerPluginList.CONTROLLERS, ""))
            {
                return false;
            }

            return true;
        }

        private bool IsServerPluginsWithinSupportedVersion()
        {
            // Check minimum supported version of Controllers plugin
            if (!CoreManager.Instance.VersionManager.IsWithinSupportedServerPluginVersion(ServerPluginList.CONTROLLERS, "2.0", "2.0"))
            {
                return false;
            }

            return true;
        }

        public void UpdateLocale(String localeString)
        {
            // Update the locale
            ServiceAccessStrings.Culture = new CultureInfo(localeString);
        }
    }
}
