using Common.Helper;
using Common.Plugins;
using VELSANIA.Plugins.ServiceAccess.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using VELSANIA.UI.Plugins;

namespace VELSANIA.Plugins.ServiceAccess.UI
{
    [Plugin(CategoryName = "Menu", Name = "ServiceAccess")]
    public class ServiceAccessUIPlugin : BaseUIPlugin
    {
        #region Data
        public ServiceAccessCacheData ListingCacheData { get; set; }
        #endregion

        #region Overrides
        public override string DisplayCategory { get { return VELSANIA.Core.Resources.Strings.Strings.LeftMenu_Header_Menu; } }

        public override string DisplayName { get { return ServiceAccessStrings.ServiceAccessPlugin_DisplayName; } }

        public override string DisplayIconPath { get { return "ic_service_access"; } }

        public override string DisabledDisplayIconPath { get { return "ic_service_access_disabled"; } }

        public override IPlugin CorePlugin
        {
            get { return new ServiceAccessPlugin(); }
        }
        #endregion

        #region Functions
        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            base.OnCreated(host, userParam, toInitialize);
            ListingCacheData = new ServiceAccessCacheData { CacheManager = new CacheManager() };
        }

        public override void Invoke(PluginsHost host, object param)
        {
            SwitchContent(new ServiceAccessSummaryFragment(), param);
        }
        #endregion

        public class ServiceAccessCacheData
        {
            public CacheManager CacheManager { get; set; }
            public bool NeedRefreshFlag { get; set; }
        }
    }
}
