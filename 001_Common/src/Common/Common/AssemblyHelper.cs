/*
 * Reads version and build-time text from an assembly: the version comes from its full name,
 * trimmed to three or four parts, and the build time comes from AssemblyBuildDateTimeAttribute.
 * Both build-time methods return an empty string when the assembly has no such attribute.
 */
using System;
using System.Reflection;

namespace Common
{
    public static class AssemblyHelper
    {
        public enum VersionStyle
        {
            ThreeParts,
            FourParts
        }

        public static string GetAssemblyVersion(Assembly assembly, VersionStyle versionStyle)
        {
            var assemblyName = new AssemblyName(assembly.FullName);
            var versions = assemblyName.Version.ToString().Split('.');

            // Returned unchanged when the version string has fewer parts than the requested style
            // asks for.
            var strVersion = "0.0.0.0";

            if (versionStyle == VersionStyle.FourParts && versions.Length >= 4)
            {
                strVersion = $"{versions[0]}.{versions[1]}.{versions[2]}.{versions[3]}";
            }
            else if (versionStyle == VersionStyle.ThreeParts && versions.Length >= 3)
            {
                strVersion = $"{versions[0]}.{versions[1]}.{versions[2]}";
            }

            return strVersion;
        }

        public static string GetAssemblyBuildDate(Assembly assembly)
        {
            var attributes = assembly.GetCustomAttributes(typeof(AssemblyBuildDateTimeAttribute), false);
            AssemblyBuildDateTimeAttribute attribute = null;
            if (attributes.Length > 0)
            {
                attribute = attributes[0] as AssemblyBuildDateTimeAttribute;
                // Only the first attribute is used; "yyMMdd" gives a two-digit year, month and day
                // with no separators, six characters in all.
                return attribute.DateTime.ToString("yyMMdd");
            }
            return string.Empty;
        }

        public static string GetAssemblyBuildDateTime(Assembly assembly)
        {
            var attributes = assembly.GetCustomAttributes(typeof(AssemblyBuildDateTimeAttribute), false);
            AssemblyBuildDateTimeAttribute attribute = null;
            if (attributes.Length > 0)
            {
                attribute = attributes[0] as AssemblyBuildDateTimeAttribute;
                // Parameterless ToString formats with the current culture, so the text differs
                // between device locales.
                return attribute.DateTime.ToString();
            }
            return string.Empty;
        }
    }
}
