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
