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

        // Other names of the states above
        SUPPORTED = Supported,
        API_NOT_SUPPORTED = NotSupportedAPIVersion,
        PLUGIN_NOT_AVAILABLE = NoServerPlugin,
        PLUGIN_NOT_SUPPORTED = NotSupportedServerPluginVersion,
        PERMISSION_NOT_SUPPORTED = NotSupportedUserType,
        AppUpgradeRequired = NotSupportedAPIVersion,
        NotSupported = NotSupportedAPIVersion,
        ServerUpgradeRequired = NoServerPlugin,
        ServerPluginNotAvailable = NoServerPlugin,
        ServerPluginVersionNotSupported = NotSupportedServerPluginVersion,
        ServerPluginNotSupported = NotSupportedServerPluginVersion,
        // Names of the UI: a plugin the server's version can't serve is shown disabled; one the user's type can't use is hidden
        SUPPORT = Supported,
        ALL = Supported,
        DISABLED = NotSupportedServerPluginVersion,
        Disabled = NotSupportedServerPluginVersion,
        ShowIfEnabled = NotSupportedAPIVersion,
        GENERIC = NotSupportedUserType,
        FIELD = NotSupportedUserType,
        CUSTOM = NotSupportedUserType
    }
}
