// System

// Android
using android.slidingmenu.lib;
using Android.Content;

// Project
using Common.Helper;
using Common.Plugins; 
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.UI;

using VELSANIA.Plugins.Common.KeyValues.UI.Helper;
using VELSANIA.Plugins.History.Core.Database;
using VELSANIA.Plugins.Survey.Core;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Database;
using VELSANIA.Plugins.Survey.Core.Resources.Strings;
using VELSANIA.UI.Plugins;

namespace VELSANIA.Plugins.Survey.UI
{
    /// <summary>
    /// Registered in the "Menu" category under NAME, the same key SurveySummaryFragment uses to
    /// find this plugin in PluginsHost.Plugins.
    /// </summary>
    [Plugin(CategoryName = "Menu", Name = NAME)]
    public class SurveyUIPlugin : BaseUIPlugin, IKeyInfoSubscriber
    {
        public const string NAME = "Survey";

        #region Constructors

        public SurveyUIPlugin()
        {
        }

        #endregion

        #region Data
        /// <summary>
        /// Summary and detail refresh state kept on the plugin so it survives fragment recreation;
        /// all three properties are created in OnCreated.
        /// </summary>
        public SurveyCacheData SummaryCacheData { get; set; }
        public SurveyCacheData DetailCacheData { get; set; }
        public SurveyController Controller { get; set; }

        #endregion

        #region Overrides
        /// <summary>
        /// leftMenu用タイトル表示名取得
        /// </summary>
        public override string DisplayCategory { get { return Strings.LeftMenu_Header_Menu; } }

        /// <summary>
        /// leftMenu用機能表示名取得
        /// </summary>
        public override string DisplayName { get { return SurveyStrings.Survey_Plugin_DisplayName; } }

        /// <summary>
        /// leftMenu用アイコン名取得
        /// </summary>
        public override string DisplayIconPath { get { return "ic_menu_survey"; } }

        /// <summary>
        /// leftMenu用無効時アイコン名取得
        /// </summary>
        public override string DisabledDisplayIconPath { get { return "ic_menu_survey_disabled"; } }

        public override IPlugin CorePlugin
        {
            get
            {
                // Each read of this property creates a new SurveyPlugin.
                return new SurveyPlugin();
            }
        }

        #endregion

        #region Functions
        public override void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
            base.OnCreated(host, userParam, toInitialize);

            // Both databases are initialised before the controller and caches are created.
            SurveyDatabase.InitializeDatabase();
            HistoryDatabase.InitializeDatabase();

            Controller = new SurveyController();
            // The object initializer runs after the constructor's Reset, so each cache starts with
            // its own CacheManager and with NeedRefreshFlag and IsFirstLoad set to true.
            SummaryCacheData = new SurveyCacheData { CacheManager = new CacheManager() };
            DetailCacheData = new SurveyCacheData { CacheManager = new CacheManager() };
        }

        public override void OnDestroyed(PluginsHost host)
        {                                                                           
            // The controller is cleared before the base class tears the plugin down.
            Controller.ClearAll();
            base.OnDestroyed(host);
        }

        public override void Invoke(PluginsHost host, object param)
        {
            // Both cache durations are updated every time the menu entry is invoked, before a new
            // summary fragment is shown.
            UpdateCacheDuration(SummaryCacheData.CacheManager);
            UpdateCacheDuration(DetailCacheData.CacheManager);
            this.SwitchContent(new SurveySummaryFragment(), param);
        }

        #endregion

        /// <summary>
        /// Per-screen refresh state: NeedRefreshFlag makes the next load force a service request,
        /// and IsFirstLoad makes that load read the local cache first.
        /// </summary>
        public class SurveyCacheData
        {
            public CacheManager CacheManager { get; set; }
            public bool NeedRefreshFlag { get; set; }
            public bool IsFirstLoad { get; set; }

            public SurveyCacheData()
            {
                Reset();
            }

            public void Reset()
            {
                // After Reset, CacheManager is null until a caller assigns a new one; the
                // fragments read CacheManager.IsExpired and ResetLastRefresh.
                CacheManager = null;
                NeedRefreshFlag = true;
                IsFirstLoad = true;
            }
        }
        
        public IKeyInfoController GetKeyInfoController(object obj = null)
        {
            // The `as` conversion gives null for anything other than a boxed KeyInfoType, so null
            // or other arguments fall to default and return null. A new controller is created on
            // each call.
            switch (obj as KeyInfoListFragment.KeyInfoType?)
            {
                case KeyInfoListFragment.KeyInfoType.Summary:
                    return new SurveyController().Summary;
                case KeyInfoListFragment.KeyInfoType.Detail:
                    return new SurveyController().Detail;
                default:
                    break;
            }
            return null;
        }

        public void UpdateRefreshFlag(object obj = null)
        {
            // Marks the matching cache so its next load forces a service request; any other
            // argument changes nothing.
            switch (obj as KeyInfoListFragment.KeyInfoType?)
            {
                case KeyInfoListFragment.KeyInfoType.Summary:
                    SummaryCacheData.NeedRefreshFlag = true;
                    break;
                case KeyInfoListFragment.KeyInfoType.Detail:
                    DetailCacheData.NeedRefreshFlag = true;
                    break;
                default:
                    break;
            }
        }
    }
}
