using System.Collections.Generic;
using Common.Plugins;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.UI;

namespace VELSANIA.UI.Plugins
{
    /// <summary>
    /// A left-menu plugin showing a key-value category by display group (Climate, Layer), with the cache data of each
    /// group's detail screen. In this namespace, as BaseUIPlugin, so that the plugin host does not take it for a plugin
    /// of its own.
    /// </summary>
    public abstract class KeyValuesDetailUIPlugin<TCacheData> : BaseUIPlugin where TCacheData : KeyValuesDetailCacheData, new()
    {
        private readonly Dictionary<string, TCacheData> mDetailCacheData = new Dictionary<string, TCacheData>();

        public override string DisplayCategory
        {
            get { return Strings.LeftMenu_Header_Menu; }
        }

        public override void OnDestroyed(PluginsHost host)
        {
            mDetailCacheData.Clear();
            base.OnDestroyed(host);
        }

        public TCacheData GetDetailCacheData(string displayGroup)
        {
            TCacheData cacheData;
            if (!mDetailCacheData.TryGetValue(displayGroup, out cacheData))
            {
                mDetailCacheData[displayGroup] = cacheData = new TCacheData();
            }
            return cacheData;
        }
    }
}
