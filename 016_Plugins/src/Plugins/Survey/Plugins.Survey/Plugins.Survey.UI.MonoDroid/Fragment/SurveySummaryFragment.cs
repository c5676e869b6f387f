/*
 * Shows the survey summary grid. On resume it subscribes to the summary controller's data and
 * loading events and requests data; when a refresh is due on the first load, it reads the local
 * cache first. Polling starts after the first data callback. On pause it stops polling, cancels
 * requests, unsubscribes and records the list scroll position. Incoming data has its Pen rows
 * shown or hidden according to the ShowPen setting, which the right menu can toggle, and is pushed
 * into the grid, where a saved scroll position is restored once. Refresh state lives in the Survey
 * plugin's SummaryCacheData, shared across fragment instances, and tapping a row or a cell opens a
 * detail fragment or a camera dialog.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.Plugins.History.Core.Database;
using VELSANIA.Plugins.Survey.Core;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Database;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Survey.Core.Resources.Strings;
using VELSANIA.UI;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.LeftMenu;
// Android
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using android.slidingmenu.lib;
using OxyPlot;

namespace VELSANIA.Plugins.Survey.UI
{
    public class SurveySummaryFragment : BaseFragment
    {
        #region Constructors
        public SurveySummaryFragment()
        {
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;
        }

        #endregion

        SurveyController mSurveyController;

        // Bundle tag
        private const string BUNDLE_TAG_SCROLL_X = "ScrollX";
        private const string BUNDLE_TAG_SCROLL_Y = "ScrollY";

        private const string STATE_LIST_SELECTION_FROM_TOP = "STATE_LIST_SELECTION_FROM_TOP";
        private const string STATE_LIST_TOP = "STATE_LIST_TOP";
        /// <summary>
        /// -1 means no list position is pending. Any other value in mStateListSelectionFromTop is
        /// applied to the grid once when data arrives, then reset.
        /// </summary>
        private const int STATE_UNSAVED = -1;
        int mStateListSelectionFromTop = STATE_UNSAVED;
        int mStateTop = STATE_UNSAVED;

        string mLastUpdated;
        Android.Graphics.Color mColorLastUpdated;

        #region Overrided Functions
        /// <summary>
        /// Set when StartDataPoll is called after a data callback and cleared in OnPause, so
        /// polling starts again after the next resume.
        /// </summary>
        bool mDataPoolStarted;
        /// <summary>
        /// Set while an error alert is open so repeated error callbacks don't stack dialogs; the
        /// alert's button clears it.
        /// </summary>
        bool mIsMsgBoxShowed;
        SurveyDataSet mData = null;
        /// <summary>
        /// Main scroll view offsets read from the saved bundle in OnCreateView and applied before
        /// any data arrives.
        /// </summary>
        int mScrollX = 0, mScrollY = 0;

        #region Member

        private ProgressBar mProgressBar;
        private SurveyGrid mGridView;
        private TextView mTxtLastUpdated;

        #endregion

        /// <summary>
        /// Refresh state shared with the Survey plugin, assigned in OnCreate. It stays null if the
        /// host has no "Survey" plugin.
        /// </summary>
        SurveyUIPlugin.SurveyCacheData mCacheData;
        SurveySummaryGridAdapter mAdapter;

        public override void OnCreate(Bundle bundle)
        {
            HasOptionsMenu = true;
            base.OnCreate(bundle);

            mLastUpdated = Strings.App_LastUpdated_Text;
            // Default colour of the last-updated label; RefreshLastUpdate switches to red when the
            // data is stale.
            mColorLastUpdated = new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.secondary_text_default_material_dark));

            mSurveyController = new SurveyController();
            // The cache object is taken from the plugin instance, so its flags outlive this
            // fragment and are seen by later instances.
            if (PluginsHost != null && PluginsHost.Plugins != null && PluginsHost.Plugins.ContainsKey("Survey"))
            {
                var surveyPlugin = (SurveyUIPlugin)PluginsHost.Plugins["Survey"];
                mCacheData = surveyPlugin.SummaryCacheData;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                mScrollX = savedInstanceState.GetInt(BUNDLE_TAG_SCROLL_X);
                mScrollY = savedInstanceState.GetInt(BUNDLE_TAG_SCROLL_Y);
            }

            View view = CreateView(inflater, viewGroup, savedInstanceState, Resource.Layout.survey_summary_view);

            mProgressBar = (ProgressBar)view.FindViewById(Resource.Id.Survey_ProgressBar);
            mGridView = (SurveyGrid)view.FindViewById(Resource.Id.Survey_Grid);
            mGridView.ScrollMainScrollViewTo(mScrollX, mScrollY);
            mTxtLastUpdated = (TextView)view.FindViewById(Resource.Id.Survey_Lbl_LastUpdated);

            InitializeTitleBar();

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            if (savedInstanceState != null)
            {
                // The STATE_UNSAVED default makes a missing key count as nothing to restore.
                mStateListSelectionFromTop = savedInstanceState.GetInt(STATE_LIST_SELECTION_FROM_TOP, STATE_UNSAVED);
                mStateTop = savedInstanceState.GetInt(STATE_LIST_TOP, STATE_UNSAVED);
            }
        }

        void InitializeTitleBar()
        {
            TitleBarTitle = SurveyStrings.Survey_Plugin_DisplayName;
            TitleBarIcon = Resource.Drawable.ic_menu_survey;
        }

        public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
        {
            return new LeftMenuFragment(PluginsHost);
        }

        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            var fragment = new SurveySummaryRightMenuFragment(this);
            // The right menu's switch starts from the stored setting; changes come back through
            // HandleRightMenuShowPenSwitchValueChanged.
            fragment.ShowPen = mSurveyController.Settings.ShowPen;

            fragment.RightMenuShowPenSwitchValueChanged += HandleRightMenuShowPenSwitchValueChanged;
            return fragment;
        }

        void AddGridViewEvent()
        {
            mGridView.ItemClick += OnSurveyGridClick;
        }

        void RemoveGridViewEvent()
        {
            mGridView.ItemClick -= OnSurveyGridClick;
        }

        void HandleRightMenuShowPenSwitchValueChanged(bool obj)
        {
            // The setting is persisted first, then Pen rows in the current data are shown or
            // hidden. Their indexes are recomputed and the grid is given the data again. Before
            // the first data arrives only the setting changes.
            mSurveyController.Settings.ShowPen = obj;
            mSurveyController.Settings.Update();

            if (mData != null && mGridView != null)
            {
                foreach (var item in mData.Rows)
                {
                    if (item.LocationType == "Pen")
                    {
                        item.Visible = mSurveyController.Settings.ShowPen;
                    }
                }
                mData.AdjustIndexUponVisibility();
                mGridView.SetData(mData);
            }
        }

        public void OpenKeyValueListFragment()
        {
            ParentActivity.SwitchContent(new KeyInfoListFragment(KeyInfoListFragment.KeyInfoType.Summary, "Survey"), BaseSlidingActivity.EChangeFragmentType.Again);
        }

        public void OpenKeyValueReorderFragment()
        {
            ParentActivity.SwitchContent(new KeyInfoReorderListFragment(KeyInfoListFragment.KeyInfoType.Summary, "Survey"), BaseSlidingActivity.EChangeFragmentType.Again);
        }

        public override void OnResume()
        {
            base.OnResume();

            SetSubTitle(CoreManager.Instance.ServerSettings.ServerName);

            ISurveyController surveySummaryCtrl = mSurveyController.Summary;
            surveySummaryCtrl.OnSurveyData += HandleOnSurveyData;
            surveySummaryCtrl.OnSurveyDataLoading += HandleOnSurveyDataLoading;

            AddGridViewEvent();

            // If the cache has expired while no refresh was pending, set the flag so the next load
            // forces a service request.
            if (!mCacheData.NeedRefreshFlag && mCacheData.CacheManager.IsExpired == true)
            {
                mCacheData.NeedRefreshFlag = true;
            }

            // The load is posted to the UI thread and skipped if the fragment is no longer resumed
            // when it runs.
            RunOnUiThread(() =>
                {
                    if (IsResumed == false)
                        return;
                    if (mGridView != null)
                    {
                        LoadSurveySummaryData();
                    }
                });
        }

        public override void OnPause()
        {
            base.OnPause();

            ISurveyController surveySummaryCtrl = mSurveyController.Summary;
            // Polling is stopped and pending requests are cancelled before unsubscribing, and
            // mDataPoolStarted is reset so the next data callback starts polling again.
            surveySummaryCtrl.StopDataPoll();
            surveySummaryCtrl.CancelRequests();
            mDataPoolStarted = false;

            surveySummaryCtrl.OnSurveyData -= HandleOnSurveyData;
            surveySummaryCtrl.OnSurveyDataLoading -= HandleOnSurveyDataLoading;

            RemoveGridViewEvent();

            // Captures the list position so that the first data callback after returning restores
            // it.
            mStateListSelectionFromTop = mGridView.GetListScrollPosition(out mStateTop);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (mGridView != null)
            {
                // The list position and main scroll offsets are written here and read back in
                // OnActivityCreated and OnCreateView.
                mStateListSelectionFromTop = mGridView.GetListScrollPosition(out mStateTop);
                outState.PutInt(STATE_LIST_SELECTION_FROM_TOP, mStateListSelectionFromTop);
                outState.PutInt(STATE_LIST_TOP, mStateTop);
                outState.PutInt(BUNDLE_TAG_SCROLL_X, mGridView.GetScrollX());
                outState.PutInt(BUNDLE_TAG_SCROLL_Y, mGridView.GetScrollY());
            }
        }

        #endregion

        #region Functions

        void LoadSurveySummaryData()
        {
            ISurveyController surveySummaryCtrl = mSurveyController.Summary;

            // On some devices the data callbacks are received in reverse order. If the last received
            // callback is an error, the screen won't show the error message but the summary without
            // any data, while the error message still has to alert the user of the problem.
            // 
            // So GetData is called 2 times: first without forcing a refresh, to be served the local
            // cache data, then with the force refresh parameter to get the data from the service.
            if(mCacheData.NeedRefreshFlag == true && mCacheData.IsFirstLoad == true && mSurveyController.Settings.LastUpdatedSurveyDetailTimestamp != DateTimeOffset.MinValue)
            {
                surveySummaryCtrl.GetData(forceRefresh:false);
                // Cleared so the cache-first request happens once per SummaryCacheData until its
                // Reset sets it again.
                mCacheData.IsFirstLoad = false;
            }

            // Forces a service request only while NeedRefreshFlag is set; HandleOnSurveyData
            // clears it after a successful, uncancelled response.
            surveySummaryCtrl.GetData(forceRefresh:mCacheData.NeedRefreshFlag);
        }

        #endregion

        #region Event Handlers
        public void HandleOnSurveyDataLoading(object obj)
        {
            RunOnUiThread(() =>
                {
                    if (IsResumed == false)
                        return;
                    if (mProgressBar != null)
                    {
                        mProgressBar.Visibility = ViewStates.Visible;
                    }
                });
        }

        void HandleOnSurveyData(object obj, SurveyEventArgs args)
        {
            #region Error Message

            // While an alert is open, further errors show no dialog but still go through the
            // refresh, polling and UI steps below.
            if (args.HasError && mIsMsgBoxShowed == false)
            {
                mIsMsgBoxShowed = true;

                if (AppState.Instance.CurrentActivity != null)
                {
                    RunOnUiThread(() =>
                        {
                            if (IsResumed == false)
                                return;
                            EventHandler<Android.Content.DialogClickEventArgs> buttonEvent =
                                (ss, ee) =>
                                {
                                    if (AppState.Instance.CurrentActivity != null)
                                    {
                                        // Pressing OK leaves the summary by popping this fragment
                                        // from the back stack.
                                        this.PopBackStack();
                                    }
                                    mIsMsgBoxShowed = false;
                                };

                            AppState.Instance.CurrentActivity.CreateAndShowAlert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Error_Title, SurveyStrings.Survey_UnableToConnect_Text, VELSANIA.Core.Resources.Strings.Strings.App_Dialog_Ok, buttonEvent, null, null, null, null);
                        });
                }

            #endregion

            }

            // Reset the NeedRefreshFlag expiration, once we got the data and has no problem with the data.
            // In this case we only reset the expiration NOT the LastRefresh.
            // The expiration is reset only RIGHT AFTER the data has been returned from the service.
            if (mCacheData.NeedRefreshFlag && !args.IsCancelled && !args.HasError)
            {
                // Only the expiry timer is reset, so NeedRefreshFlag stays false until the cache
                // expires again or the plugin sets it.
                mCacheData.CacheManager.ResetLastRefresh();
                mCacheData.NeedRefreshFlag = false;
            }

            // Polling starts on the first callback of each resume, even one that carries an error.
            if (!mDataPoolStarted)
            {
                mDataPoolStarted = true;
                ISurveyController surveySummaryCtrl = mSurveyController.Summary;
                surveySummaryCtrl.StartDataPoll();
            }

            RunOnUiThread(() =>
                {
                    if (IsResumed == false)
                        return;
                    if (mProgressBar != null)
                    {
                        mProgressBar.Visibility = ViewStates.Gone;
                    }

                    // A callback without table data only hides the progress bar and updates the
                    // last-updated label.
                    if (args.SurveyTableData != null)
                    {
                        var headersData = args.SurveyTableData;

                        // The adapter is created the first time data arrives for this grid, and
                        // its cell-click handler is wired then.
                        if (mGridView.Adapter == null)
                        {
                            mAdapter = new SurveySummaryGridAdapter(this.Context);
                            mAdapter.OnCellClick += HandleOnCellClick;
                            mGridView.Adapter = mAdapter;
                        }

                        mData = headersData;

                        foreach (var item in mData.Rows)
                        {
                            if (item.LocationType == "Pen")
                            {
                                item.Visible = mSurveyController.Settings.ShowPen;
                            }
                        }
                        mData.AdjustIndexUponVisibility();
                        mGridView.SetData(mData);

                        // The saved position is applied once and then cleared, so later poll
                        // updates keep the user's current scroll.
                        if (mStateListSelectionFromTop != STATE_UNSAVED)
                        {
                            mGridView.SetListScrollPosition(mStateListSelectionFromTop, mStateTop);
                            mStateListSelectionFromTop = mStateTop = STATE_UNSAVED;
                        }
                    }
                    RefreshLastUpdate();
                });
        }

        public void OnSurveyGridClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            int position = e.Position;
            var surveySummaryList = (ListView)e.Parent;
            // The Java adapter item is converted back to SurveyRowData to get the location id for
            // the detail screen.
            var rowData = surveySummaryList.Adapter.GetItem(position).ToNetObject<SurveyRowData>();

            // These three app variants open SurveyDetailFragment; every other variant opens
            // DashboardSurveyDetailFragment, in both cases for the tapped location.
            if(CoreManager.Instance.IsBDPigApp() || CoreManager.Instance.IsBDPoultryApp() || CoreManager.Instance.IsBDLayerApp())
            	ParentActivity.SwitchContent(new SurveyDetailFragment(locationId: rowData.LocationId), BaseSlidingActivity.EChangeFragmentType.Again);
			else
            	ParentActivity.SwitchContent(new DashboardSurveyDetailFragment(locationId: rowData.LocationId), BaseSlidingActivity.EChangeFragmentType.Again);
        }

        public void ManualLoadSurveySummaryData()
        {
            ISurveyController surveySummaryCtrl = mSurveyController.Summary;
            // Pending requests are cancelled before a forced request. NeedRefreshFlag is not
            // touched, so a successful reply only clears it if it was already set.
            surveySummaryCtrl.CancelRequests();
            surveySummaryCtrl.GetData(true);
        }

        #endregion

        void RefreshLastUpdate()
        {
            mTxtLastUpdated.Visibility = ViewStates.Visible;
            DateTimeOffset date = mSurveyController.Settings.LastUpdatedSurveySummaryTimestamp;
            // A MinValue timestamp shows as "-"; otherwise the "g" format gives the short date and
            // time in the current culture.
            mTxtLastUpdated.Text = string.Format("{0} {1}", mLastUpdated, date == DateTimeOffset.MinValue ? "-" : date.ToString("g"));

            // The label turns red when the last update is more than 10 minutes old; for example,
            // an update at 10:00 seen at 10:11 is 11 minutes old and shows red. MinValue also
            // shows red.
            Android.Graphics.Color color = (DateTimeOffset.Now.Subtract(date).TotalMinutes > 10) ? Android.Graphics.Color.Red : mColorLastUpdated;
            mTxtLastUpdated.SetTextColor(color);
        }

        void HandleOnCellClick(View cellView, IKeyValuesRowData rowData, IKeyValuesCellData cellData)
        {
            // The dialog is titled with the row's full location name and lists the clicked cell's
            // hyperlinks.
            var dialog = SurveyCameraDialog.NewInstance(rowData.LocationFullName);
            dialog.Data = cellData.HyperLinks;
            AppState.Instance.CurrentActivity.ShowDialog(dialog, "SurveyCameraDialog");
        }
    }
}
