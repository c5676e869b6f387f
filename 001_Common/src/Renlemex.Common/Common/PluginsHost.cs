using System;
using Common;
using Common.Util;
using Common.Plugins;

namespace Common.Plugins
{
    public enum PluginSupportedState
    {
        Supported,
        NotSupportedAPIVersion,
        /// <summary>
        /// Server plugin is absent
        /// </summary>
        NoServerPlugin,
        /// <summary>
        /// Server version doesn't meet plugin requirements
        /// </summary>
        NotSupportedServerPluginVersion,
        /// <summary>
        /// Plugin is not supported by user type
        /// </summary>
        NotSupportedUserType,
        /// <summary>
        /// Plugin is obsolete due to new version
        /// </summary>
        Obsolete,

        // Other names of the states above (Broiler and History core plugins)
        AppUpgradeRequired = NotSupportedAPIVersion,
        NotSupported = NotSupportedAPIVersion,
        ServerUpgradeRequired = NoServerPlugin,
        ServerPluginNotAvailable = NoServerPlugin,
        ServerPluginVersionNotSupported = NotSupportedServerPluginVersion,
        ServerPluginNotSupported = NotSupportedServerPluginVersion,
    }
}
