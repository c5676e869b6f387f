using Common.Plugins;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;

namespace VELSANIA.Plugins.ServiceAccess.Core
{
    public static class ServiceAccessPluginExt
    {
        /// <summary>
        /// Get the service access plugin object from host.
        /// </summary>
        /// <param name="host">The plugin host to get from</param>
        /// <returns>Returns ServiceAccessPlugin object.</returns>
        public static ServiceAccessPlugin GetServiceAccessPluginPlugin(this PluginsHost host)
        {
            // The key must equal the Name in the Plugin attribute. The cast throws if a different
            // type is registered under it.
            return (ServiceAccessPlugin)host.Plugins["ServiceAccessCore"];
        }
    }
}
