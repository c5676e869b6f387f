/*
 * Fixes the build type the app reads to Production.
 */
using Common.Util;

namespace VELSANIA.UI
{
    public static class BuildConfig
    {
        public static readonly VELSANIA.Core.ApplicationInfo.AppBuildType BuildType = Core.ApplicationInfo.AppBuildType.Production;
    }
}
