using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core
{
    /// <summary>
    /// The API version this client talks to the server with, and the versions of the server's plugins.
    /// </summary>
    public class VersionManager
    {
        public class VersionHolder
        {
            public int Major { get; set; }

            public int Minor { get; set; }

            public VersionHolder()
            {
            }

            public VersionHolder(int major, int minor)
            {
                Major = major;
                Minor = minor;
            }

            /// <summary>
            /// Whether this version is at least <paramref name="major"/>.<paramref name="minor"/>.
            /// </summary>
            public bool CompareVersion(int major, int minor)
            {
                return Major > major || (Major == major && Minor >= minor);
            }

            /// <summary>
            /// Reads "major.minor" ("2" is 2.0); null when it is not a version.
            /// </summary>
            public static VersionHolder Parse(string version)
            {
                var parts = (version ?? string.Empty).Trim().Split('.');
                int major, minor = 0;
                if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out major)
                    || (parts.Length > 1 && !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minor)))
                {
                    return null;
                }
                return new VersionHolder(major, minor);
            }

            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", Major, Minor);
            }
        }

        /// <summary>
        /// The newest API version this client supports.
        /// </summary>
        static readonly VersionHolder MaxSupportedAPIVersion = new VersionHolder(2, 1);

        List<ServerSupportedPluginsTable> mServerPlugins = new List<ServerSupportedPluginsTable>();

        public VersionHolder APIVersion { get; private set; }

        public VersionManager()
        {
            APIVersion = new VersionHolder(1, 0);
        }

        /// <summary>
        /// Takes the newest of the server's API versions that this client supports, and keeps it in the server settings.
        /// </summary>
        public void SetAPIVersion(List<string> apis)
        {
            var best = apis.Select(VersionHolder.Parse)
                           .Where(v => v != null && MaxSupportedAPIVersion.CompareVersion(v.Major, v.Minor))
                           .OrderByDescending(v => v.Major).ThenByDescending(v => v.Minor)
                           .FirstOrDefault();
            if (best != null)
            {
                APIVersion.Major = best.Major;
                APIVersion.Minor = best.Minor;
            }
            CoreManager.Instance.ServerSettings.MajorAPIVersion = APIVersion.Major;
            CoreManager.Instance.ServerSettings.MinorAPIVersion = APIVersion.Minor;
        }

        /// <summary>
        /// Reads the server's plugins that the data loader saved.
        /// </summary>
        public void InitServerPluginsInfo()
        {
            var plugins = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ServerSupportedPluginsTable>();
            foreach (var plugin in plugins)
            {
                var version = VersionHolder.Parse(plugin.Version) ?? new VersionHolder();
                plugin.MajorVersion = version.Major;
                plugin.MinorVersion = version.Minor;
            }
            mServerPlugins = plugins;
        }

        ServerSupportedPluginsTable GetServerPlugin(string plugin)
        {
            return mServerPlugins.FirstOrDefault(p => p.Name == plugin);
        }

        /// <summary>
        /// The version of the server's plugin; 0.0 when the server has no such plugin.
        /// </summary>
        public VersionHolder GetServerPluginVersion(string plugin)
        {
            var serverPlugin = GetServerPlugin(plugin);
            return serverPlugin == null ? new VersionHolder() : new VersionHolder(serverPlugin.MajorVersion, serverPlugin.MinorVersion);
        }

        /// <summary>
        /// Whether the server has the plugin, with the feature when one is given.
        /// </summary>
        public bool IsServerPluginSupported(string plugin, string feature = "")
        {
            var serverPlugin = GetServerPlugin(plugin);
            if (serverPlugin == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(feature))
            {
                return true;
            }
            return (serverPlugin.Features ?? string.Empty)
                .Split(new[] { '[', ']', '"', ',', ';', ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(f => string.Equals(f, feature, StringComparison.OrdinalIgnoreCase));
        }

        public bool IsSupportedMinServerPluginVersion(string plugin, string minVersion)
        {
            var min = VersionHolder.Parse(minVersion);
            return GetServerPlugin(plugin) != null && min != null && GetServerPluginVersion(plugin).CompareVersion(min.Major, min.Minor);
        }

        public bool IsWithinSupportedAPIVersion(string minVersion, string maxVersion)
        {
            return IsWithin(APIVersion, minVersion, maxVersion);
        }

        public bool IsWithinSupportedServerPluginVersion(string plugin, string minVersion, string maxVersion)
        {
            return GetServerPlugin(plugin) != null && IsWithin(GetServerPluginVersion(plugin), minVersion, maxVersion);
        }

        /// <summary>
        /// Whether the API version is one of <paramref name="versions"/>.
        /// </summary>
        public bool IsIgnoredAPIVersion(params string[] versions)
        {
            return versions.Select(VersionHolder.Parse).Any(v => v != null && v.Major == APIVersion.Major && v.Minor == APIVersion.Minor);
        }

        static bool IsWithin(VersionHolder version, string minVersion, string maxVersion)
        {
            var min = VersionHolder.Parse(minVersion);
            var max = VersionHolder.Parse(maxVersion);
            return min != null && max != null
                && version.CompareVersion(min.Major, min.Minor)
                && max.CompareVersion(version.Major, version.Minor);
        }
    }
}
