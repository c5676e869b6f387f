using Common.Helper;

namespace VELSANIA.Plugins.Common.KeyValues.UI
{
    /// <summary>
    /// The cache state of a display group's detail screen: refresh from the server until a load succeeded, the
    /// cache first on the first load.
    /// </summary>
    public class KeyValuesDetailCacheData
    {
        public CacheManager CacheManager { get; set; }
        public bool NeedRefreshFlag { get; set; }
        public bool IsFirstLoad { get; set; }

        public KeyValuesDetailCacheData()
        {
            CacheManager = new CacheManager();
            NeedRefreshFlag = true;
            IsFirstLoad = true;
        }
    }
}
