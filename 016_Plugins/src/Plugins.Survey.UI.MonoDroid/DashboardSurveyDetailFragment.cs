/*
 * Dashboard screen for one location. OnCreate takes the location id from saved state if present,
 * and builds a DashboardController. Each resume or manual refresh runs InitDetailView, which
 * throws away and rebuilds the alarm view and the six widget views, then asks the controller for
 * data. When the controller raises OnKeyValueData, the data is filtered to the location. Up to six
 * "default" category entries fill the widgets, the header shows day, batch and birds alive, and
 * one extra card is added per non-default category group. The header toggle is driven from the
 * right menu and saved with the location id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using android.slidingmenu.lib;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.UI;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.UI.Main;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardSurveyDetailFragment : BaseFragment, View.IOnTouchListener
    {
        /// <summary>
        /// Bundle Arguments flags
        /// </summary>
        private const string LOCATION_ID_FLAG = "LocationId";

        /// <summary>
        /// Bundle key for the header toggle; written in OnSaveInstanceState and read back in both
        /// OnCreate and OnActivityCreated.
        /// </summary>
        private const string IS_HEADER_TOGGLE_ON = "IsHeaderToggleOn";

        /// <summary>
        /// instance of cache data
        /// </summary>
        private SurveyUIPlugin.SurveyCacheData mCacheData;

        /// <summary>
        /// Dashboard Controller
        /// </summary>
        private DashboardController mDashboardController;

        /// <summary>
        /// History Controller
        /// </summary>
        private HistoryController mHistoryController;

        /// <summary>
        /// Panels
        /// </summary>
        private LinearLayout mHeaderPanel;
        /// <summary>
        /// Header texts set by UpdateInfo: day number and name of the current batch, and the birds
        /// alive value, or dashes when that value is missing.
        /// </summary>
        private TextView mDayNo;
        private TextView mBatchNo;
        private TextView mNumberBirds;

        /// <summary>
        /// right menu fragment
        /// </summary>
        private DashboardSurveyDetailRightFragment mRightMenuFragment;

        /// <summary>
        /// is header toggle button on
        /// </summary>
        private bool mIsHeaderOn;

        /// <summary>
        /// is header toggle button on
        /// </summary>
        public bool IsHeaderOn
        {
            get
            {
                return mIsHeaderOn;
            }
            // Every set posts the panel visibility to the UI thread, even when the value did not
            // change. It needs mHeaderPanel, which OnCreateView finds.
            set
            {
                if (mIsHeaderOn != value)
                {
                    mIsHeaderOn = value;
                }
                RunOnUiThread(new System.Action(() =>
                     {
                         this.mHeaderPanel.Visibility = mIsHeaderOn ? ViewStates.Visible : ViewStates.Gone;
                     }), "");
            }
        }

        /// <summary>
        /// Shown in all three header fields when no birds-alive value exists for the location.
        /// </summary>
        private const string DASH_STRING = "-";

        /// <summary>
        /// Location this screen shows; it filters the incoming data, names the title and is passed
        /// to the alarm view and the search screen.
        /// </summary>
        private string mInitialLocationID = string.Empty;

        /// <summary>
        /// Holds the alarm view, which InitDetailView replaces on every rebuild.
        /// </summary>
        private LinearLayout mSubLayout;

        private DashboardAlarmLayoutView mAlarmLayout;

        /// <summary>
        /// Slots are filled in the order left1, right1, left2, right2, left3, right3 by the first
        /// six matching default entries.
        /// </summary>
        private LinearLayout mWidgetPanelLayout;
        private LinearLayout mWidget1Layout;
        private LinearLayout mWidget2Layout;
        private LinearLayout mWidget3Layout;
        private LinearLayout mWidget4Layout;
        private LinearLayout mWidget5Layout;
        private LinearLayout mWidget6Layout;
        /// <summary>
        /// Holds one card per custom category group; it stays hidden until LoadExtraKeyValues finds
        /// at least one group.
        /// </summary>
        private LinearLayout mExtraWidgetAddPanelLayout;
        private DashboardWidgetLayoutView mWidget1LayoutView;
        private DashboardWidgetLayoutView mWidget2LayoutView;
        private DashboardWidgetLayoutView mWidget3LayoutView;
        private DashboardWidgetLayoutView mWidget4LayoutView;
        private DashboardWidgetLayoutView mWidget5LayoutView;
        private DashboardWidgetLayoutView mWidget6LayoutView;
        private ImageButton mImgAddWidget;
        /// <summary>
        /// Entries of this location from the latest data event; LoadExtraKeyValues reads it, so it
        /// is null before the first data arrives.
        /// </summary>
        private List<KeyValueDataSet> mKeyValueByLocation;

        /// <summary>
        /// validate have openned Extra Tile 
        /// </summary>
        private List<View> mExtraWidgetViews;

        /// <summary>
        /// Initializes a new instance of the <see cref="MOB.Plugins.Survey.UI.DashboardSurveyDetailFragment"/> class.
        /// </summary>
        public DashboardSurveyDetailFragment(string locationId)
        {
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;

            // An empty id leaves Arguments unset and the location empty; locationId must not be
            // null, since its Length is read.
            if (locationId.Length != 0)
            {
                mInitialLocationID = locationId;
                Arguments = new Bundle();
                Arguments.PutString(LOCATION_ID_FLAG, locationId);
            }
        }

        /// <summary>
        /// The menu is made once, and the header is switched on the first time. Each call copies
        /// IsHeaderOn into both menu flags and subscribes the switch handler.
        /// </summary>
        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            if (mRightMenuFragment == null)
            {
                IsHeaderOn = true;
                mRightMenuFragment = new DashboardSurveyDetailRightFragment(this, this.IsHeaderOn);
            }
            mRightMenuFragment.ShowHeaderOnOff = mRightMenuFragment.DisplayHeaderOnOff = IsHeaderOn;
            mRightMenuFragment.RightMenuShowHeaderOnOffSwitchValueChanged += HandleOnRightMenuShowHeaderOnOffSwitchValueChanged;
            return mRightMenuFragment;
        }

        /// <summary>
        /// The menu switch sets both menu flags and IsHeaderOn, whose setter shows or hides the
        /// header panel.
        /// </summary>
        void HandleOnRightMenuShowHeaderOnOffSwitchValueChanged(bool activated)
        {
            this.mRightMenuFragment.ShowHeaderOnOff = this.mRightMenuFragment.DisplayHeaderOnOff = this.IsHeaderOn = activated;
        }

        /// <summary>
        /// Public refresh: the title is updated, then the whole dashboard is rebuilt and reloaded.
        /// </summary>
        public void ManualRefreshDashboardSurveyDetailScreen()
        {
            UpdateTitleBar();
            InitDetailView();
        }

        private void InitializetitleBar()
        {
            // Set once at creation; UpdateTitleBar later sets the title text and repeats the
            // position and icon settings.
            this.TitleBarIcon = Resource.Drawable.ic_menu_survey;
            this.SetUiTitleCenterPosition();
            SetUiTitleBarIconVisible(false);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Cache data is only taken when a plugin is registered under "Survey"; otherwise
            // mCacheData stays null.
            if (PluginsHost != null && PluginsHost.Plugins != null && PluginsHost.Plugins.ContainsKey("Survey"))
            {
                mCacheData = ((SurveyUIPlugin)PluginsHost.Plugins["Survey"]).DetailCacheData;
            }

            // Saved values win over the constructor value: the location id and the header flag
            // both come back from here.
            if (savedInstanceState != null)
            {
                // Unlike OnCreate, OnSaveInstanceState always writes this key, so it is present
                // whenever state was saved by this fragment.
                if (savedInstanceState.ContainsKey(LOCATION_ID_FLAG))
                {
                    mInitialLocationID = savedInstanceState.GetString(LOCATION_ID_FLAG, string.Empty);
                }
				if (savedInstanceState.ContainsKey(IS_HEADER_TOGGLE_ON))
				{
                    // Only the field is restored here, because the header panel does not exist
                    // yet. OnActivityCreated applies it to the view through the setter.
                    mIsHeaderOn = savedInstanceState.GetBoolean(IS_HEADER_TOGGLE_ON);
                }
            }

            // The controller must exist before UpdateTitleBar below, which reads the location name
            // from it.
            if (mDashboardController == null)
            {
                mDashboardController = new DashboardController();
                mDashboardController.OnKeyValueData += HandleOnKeyValueData;
                mDashboardController.LocationId = mInitialLocationID;
            }
            InitializetitleBar();
            UpdateTitleBar();
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // BaseFragment.CreateView inflates the dashboard layout; all fields below are looked
            // up in it.
            View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.survey_detail_dashboard_view);

            this.mHeaderPanel = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_header_panel);
            this.mDayNo = view.FindViewById<TextView>(Resource.Id.survey_dashboard_calendar_day);
            this.mBatchNo = view.FindViewById<TextView>(Resource.Id.survey_dashboard_batch);
            this.mNumberBirds = view.FindViewById<TextView>(Resource.Id.survey_dashboard_number_birds);
            this.mSubLayout = view.FindViewById<LinearLayout>(Resource.Id.survey_sub_panel);
            this.mWidgetPanelLayout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_panel);
            this.mWidget1Layout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_layout_left1);
            this.mWidget2Layout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_layout_right1);
            this.mWidget3Layout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_layout_left2);
            this.mWidget4Layout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_layout_right2);
            this.mWidget5Layout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_layout_left3);
            this.mWidget6Layout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_layout_right3);
            this.mExtraWidgetAddPanelLayout = view.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_widget_card_panel);
            // Hidden at start; LoadExtraKeyValues shows it only when custom groups exist.
            this.mExtraWidgetAddPanelLayout.Visibility = ViewStates.Gone;
            this.mImgAddWidget = view.FindViewById<ImageButton>(Resource.Id.survey_dashboard_widget_add);
            this.mImgAddWidget.Click += HandleOnAddWidget;

            // Root touches close open extra cards; OnTouch returns true, so the root consumes
            // these events.
            view.SetOnTouchListener(this);
            return view;
        }

        void HandleOnAddWidget(object sender, EventArgs e)
        {
            // Opens the search screen for the same location as secondary content.
            ParentActivity.SwitchContent(new DashboardSearchFragment(mInitialLocationID),
                    BaseSlidingActivity.EChangeFragmentType.ToSecondary);
        }

        /// <summary>
        /// Rebuilds the screen from scratch, creating the controllers and the list of extra views
        /// if they are missing. The old alarm and widget views are removed and empty new ones
        /// added. A data request then starts whose result arrives in HandleOnKeyValueData.
        /// </summary>
        private void InitDetailView()
        {
            if (mDashboardController == null)
            {
                mDashboardController = new DashboardController();
                mDashboardController.OnKeyValueData += HandleOnKeyValueData;
                mDashboardController.LocationId = mInitialLocationID;
            }

            if (mHistoryController == null)
            {
                mHistoryController = new HistoryController();
            }

            if (mExtraWidgetViews == null)
            {
                mExtraWidgetViews = new List<View>();
            }

            // The only key requested; UpdateInfo reads this value for the birds-alive header
            // field.
            List<string> Keys = new List<string>();
            Keys.Add("BirdsAliveAsHatched");
            mDashboardController.KeyValue = Keys.ToArray();

            // The views of the last time go (a refresh or a resume makes them again)
            if (mAlarmLayout != null)
            {
                mAlarmLayout.CancelRequest();
                mSubLayout.RemoveView(mAlarmLayout);
            }
            foreach (var widgetLayout in new[] { mWidget1Layout, mWidget2Layout, mWidget3Layout, mWidget4Layout, mWidget5Layout, mWidget6Layout })
            {
                widgetLayout.RemoveAllViews();
            }

            // New alarm view bound to this fragment and location, placed in the sub panel.
            mAlarmLayout = new DashboardAlarmLayoutView(this.Context, null);
            mAlarmLayout.InitAlarm(this, mInitialLocationID);
            mSubLayout.AddView(mAlarmLayout);

            // New widget views stay empty until HandleOnKeyValueData calls InitView on them.
            mWidget1LayoutView = new DashboardWidgetLayoutView(this.Context, null);
            this.mWidget1Layout.AddView(mWidget1LayoutView);

            mWidget2LayoutView = new DashboardWidgetLayoutView(this.Context, null);
            this.mWidget2Layout.AddView(mWidget2LayoutView);

            mWidget3LayoutView = new DashboardWidgetLayoutView(this.Context, null);
            this.mWidget3Layout.AddView(mWidget3LayoutView);

            mWidget4LayoutView = new DashboardWidgetLayoutView(this.Context, null);
            this.mWidget4Layout.AddView(mWidget4LayoutView);

            mWidget5LayoutView = new DashboardWidgetLayoutView(this.Context, null);
            this.mWidget5Layout.AddView(mWidget5LayoutView);

            mWidget6LayoutView = new DashboardWidgetLayoutView(this.Context, null);
            this.mWidget6Layout.AddView(mWidget6LayoutView);

            // The reply is delivered through OnKeyValueData, subscribed where the controller was
            // made.
            mDashboardController.GetData(true);
        }

        /// <summary>
        /// Every resume rebuilds and reloads, so the data is fresh each time the screen returns.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            UpdateTitleBar();
            InitDetailView();
        }

        /// <summary>
        /// Reloads the extra cards from the last received data without starting a new request.
        /// </summary>
        public void OnManualRefreshExtraKeyValues()
        {
            LoadExtraKeyValues();
        }

        /// <summary>
        /// Pending requests of the alarm view and the controller stop while paused; OnResume starts
        /// new ones through InitDetailView.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            if (mAlarmLayout != null)
            {
                mAlarmLayout.CancelRequest();
            }
            if (mDashboardController != null)
            {
                mDashboardController.CancelRequests();
            }
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            // Applied through the setter now that the views exist, so the panel visibility matches
            // the restored flag.
            if (savedInstanceState != null && savedInstanceState.ContainsKey(IS_HEADER_TOGGLE_ON))
            {
                IsHeaderOn = savedInstanceState.GetBoolean(IS_HEADER_TOGGLE_ON);
            }
        }

        /// <summary>
        /// Location id and header flag are stored for OnCreate and OnActivityCreated after the
        /// fragment is recreated.
        /// </summary>
        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            outState.PutString(LOCATION_ID_FLAG, mInitialLocationID);
            outState.PutBoolean(IS_HEADER_TOGGLE_ON, mIsHeaderOn);
        }

        public void UpdateTitleBar()
        {
            // The title is the controller's name for the location, set on the UI thread.
            RunOnUiThread(new System.Action(() =>
                  {
					    this.TitleBarTitle = mDashboardController.GetLocationName(mInitialLocationID);
                        this.SetUiTitleCenterPosition();
                        SetUiTitleBarIconVisible(false);
                  }), "");
        }

        /// <summary>
        /// Null data leaves the screen unchanged. Otherwise entries are kept only for this
        /// location. Of those, the entries whose key name matches a local key row of category
        /// "default" fill the widgets in order. Example: eight such entries fill slots 1 to 6, and
        /// entries 7 and 8 match no case, so they are not shown.
        /// </summary>
        private void HandleOnKeyValueData(object arg1, DashboardEventArgs arg2)
        {
            List<KeyValueDataSet> DashboardResultsData = arg2.KeyValueData;
            if (DashboardResultsData != null)
            {
                mKeyValueByLocation = DashboardResultsData.Where
                    (x => x.LocationGuid == mInitialLocationID).ToList();
                // Local key rows from the server database, each with a name, category and category
                // group.
                var localKeyInfos = CoreManager.Instance.ServerDb.DbAccess.GetView<DashboardSurveyDetailView>
                    ();
                var mProductions = mKeyValueByLocation.Where
                    (w1 => localKeyInfos.Any(w2 => w1.KeyInfoName == w2.Name && w2.KeyCategory == "default")).ToList();

                int num = 1;
                foreach (KeyValueDataSet kvData in mProductions)
                {
                    switch (num)
                    {
                        case 1:
                            this.mWidget1LayoutView.InitView(this, kvData);
                            break;
                        case 2:
                            this.mWidget2LayoutView.InitView(this, kvData);
                            break;
                        case 3:
                            this.mWidget3LayoutView.InitView(this, kvData);
                            break;
                        case 4:
                            this.mWidget4LayoutView.InitView(this, kvData);
                            break;
                        case 5:
                            this.mWidget5LayoutView.InitView(this, kvData);
                            break;
                        case 6:
                            this.mWidget6LayoutView.InitView(this, kvData);
                            break;
                    }
                    num++;
                }
                // Header first, then extra cards; LoadExtraKeyValues reads mKeyValueByLocation,
                // which was set above.
                UpdateInfo(mKeyValueByLocation);
                LoadExtraKeyValues();
            }
        }

        /// <summary>
        /// Removes one card from the extra panel on the UI thread.
        /// </summary>
        public void RemoveExtraWidgetView(View view)
        {
            RunOnUiThread(new System.Action(() =>
                  {
                      this.mExtraWidgetAddPanelLayout.RemoveView(view);
                  }), "");
        }

        /// <summary>
        /// Non-default local key rows are grouped by KeyCategoryGroup, keeping the first row of
        /// each group. Example: rows (A, g1), (B, g1), (C, g2) give two cards: g1 with the entries
        /// named A and B, and g2 with the entry named C.
        /// </summary>
        public void LoadExtraKeyValues()
        {
            var mLocalKeyInfos = CoreManager.Instance.ServerDb.DbAccess.GetView<DashboardSurveyDetailView>
                    ();
            var mCustomKeysGroup = mLocalKeyInfos.Where(p => p.KeyCategory != "default").GroupBy(x => x.KeyCategoryGroup).Select(y => y.First()).ToList();

            // ToList never returns null, so in practice this branch runs when there are no custom
            // groups; the panel is then emptied and hidden.
            if (mCustomKeysGroup == null || mCustomKeysGroup.Count() <= 0)
            {
                RunOnUiThread(new System.Action(() =>
                  {
                      this.mExtraWidgetAddPanelLayout.RemoveAllViews();
                      this.mExtraWidgetAddPanelLayout.Visibility = ViewStates.Gone;
                  }), "");
            }
            else
            {
                // The groups shown before go (each data load shows them all)
                RunOnUiThread(new System.Action(() => this.mExtraWidgetAddPanelLayout.RemoveAllViews()), "");
                // Each card's data is the location's entries whose key name matches a non-default
                // local row of that group.
                foreach (DashboardSurveyDetailView kvGroup in mCustomKeysGroup)
                {
                    DashboardWidgetExtraLayoutView itemGroupView = new DashboardWidgetExtraLayoutView(this.Context, null);
                    var extraKeyValuesData = mKeyValueByLocation.Where
                   (w1 => mLocalKeyInfos.Any(w2 => w1.KeyInfoName == w2.Name && w2.KeyCategory != "default" && w2.KeyCategoryGroup == kvGroup.KeyCategoryGroup)).ToList();
                    // The card is added and filled on the UI thread, and the panel becomes visible
                    // once any card is added.
                    RunOnUiThread(new System.Action(() =>
                      {
                          this.mExtraWidgetAddPanelLayout.AddView(itemGroupView);
                          itemGroupView.InitView(this, extraKeyValuesData, kvGroup.KeyCategoryGroup);
                          this.mExtraWidgetAddPanelLayout.Visibility = ViewStates.Visible;
                      }), "");
                }
            }
        }

        /// <summary>
        /// Header data comes only from the entry with key info
        /// "BroilerProdCategory/BirdsAliveAsHatched" for this location. Day and batch name come
        /// from the history controller's current batch.
        /// </summary>
        public void UpdateInfo(List<KeyValueDataSet> keyValuesData)
        {
            var currentBatch = mHistoryController.GetCurrentBatch(mInitialLocationID);
            var birdsAlive = keyValuesData.FirstOrDefault(x => x.LocationGuid == mInitialLocationID
                    && x.KeyInfo == "BroilerProdCategory/BirdsAliveAsHatched");
            if (birdsAlive != null)
            {
                RunOnUiThread(new System.Action(() =>
                      {
                          this.mDayNo.Text = string.Format("Day {0}", currentBatch.DayNo);
                          this.mBatchNo.Text = currentBatch.Name;
                          this.mNumberBirds.Text = string.Format("{0}", birdsAlive.Value);
                      }), "");
            }
            else
            {
                // The field is set directly, not through IsHeaderOn, so no visibility change is
                // posted here; only the menu flags are turned off.
                this.mIsHeaderOn = false;
                this.mRightMenuFragment.ShowHeaderOnOff = this.mRightMenuFragment.DisplayHeaderOnOff = this.mIsHeaderOn;
                RunOnUiThread(new System.Action(() =>
                     {
                         this.mDayNo.Text = DASH_STRING;
                         this.mBatchNo.Text = DASH_STRING;
                         this.mNumberBirds.Text = DASH_STRING;
                     }), "");
            }
        }

        /// <summary>
        /// Deletes every local key row whose KeyCategoryGroup equals key, so key is a group name.
        /// </summary>
        public void RemoveLocalKeyInfo(string key)
        {
            var where = new WhereCondition();
            where.AddWhere<DashboardLocalKeyInfosTable>(x => x.KeyCategoryGroup, WhereCondition.TypeExpression.IsEqual, key);
            CoreManager.Instance.ServerDb.DbAccess.Delete<DashboardLocalKeyInfosTable>
                    (where);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Down, Up and Cancel all close the extra cards; every action returns true.
            switch (e.Action)
            {
                case MotionEventActions.Down:
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    ExtraWidgetClosing();
                    break;
            }
            return true;
        }

        /// <summary>
        /// Registers a card so ExtraWidgetClosing reaches it; the list is created in
        /// InitDetailView, so this must be called after that.
        /// </summary>
        public void AddOpeningCloseView(View closedView)
        {
            mExtraWidgetViews.Add(closedView);
        }

        public void ExtraWidgetClosing()
        {
            // Each registered view must be a DashboardWidgetExtraLayoutView, or the cast below
            // throws.
            foreach (View view in mExtraWidgetViews)
            {
                DashboardWidgetExtraLayoutView tmView = (DashboardWidgetExtraLayoutView)view;
                tmView.OnHideCloseButton();
            }
        }
    }
}
