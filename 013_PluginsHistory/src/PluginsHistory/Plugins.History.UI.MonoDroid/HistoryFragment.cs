using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using android.slidingmenu.lib;
using OxyPlot.Xamarin.Android;
using VELSANIA.Plugins.Common.KeyValues.UI;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.LeftMenu;

namespace VELSANIA.Plugins.History.UI
{
    /// <summary>
    /// The history screen: a page per location with one graph of its selected key values over the interval that the
    /// interval screen sets. The right menu selects the key values, refreshes, opens the interval screen and jumps to a location.
    /// </summary>
    public class HistoryFragment : BaseFragment
    {
        private HistoryController mController;

        private ViewPager mPager;
        private TitlePageIndicator mIndicator;
        private ProgressBar mProgressBar;
        private OnPageChangeEventDispatcher mPageChangeEvent;
        private HistoryPagerAdapter mPagerAdapter;
        private HistoryRightMenuFragment mRightMenu;

        // The location shown, its interval and its graphs as they come in
        private string mLocationId;
        private HistoryMode mHistoryMode;
        private DateTime mFromDateTime;
        private DateTime mToDateTime;
        private List<GraphData> mGraphs = new List<GraphData>();
        private int mGraphCount;

        public HistoryFragment()
        {
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;
        }

        #region Fragment Life Cycle

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            var view = CreateView(inflater, viewGroup, bundle, Resource.Layout.history_view);
            mIndicator = view.FindViewById<TitlePageIndicator>(Resource.Id.History_TitleIndicator);
            mPager = view.FindViewById<ViewPager>(Resource.Id.History_Pager);
            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.History_ProgressBar);

            TitleBarTitle = HistoryStrings.History_Plugin_DisplayName;
            TitleBarIcon = Resource.Drawable.ic_menu_history;

            mPageChangeEvent = new OnPageChangeEventDispatcher();
            mPageChangeEvent.PageSelected += HandlePageSelected;
            mIndicator.SetOnPageChangeListener(mPageChangeEvent);
            return view;
        }

        public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
        {
            return new LeftMenuFragment(PluginsHost);
        }

        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            if (mRightMenu == null)
            {
                mRightMenu = new HistoryRightMenuFragment(this);
                mRightMenu.RightMenuShowPenSwitchValueChanged += HandleShowPenChanged;
            }
            return mRightMenu;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The settings as the interval screen left them
            mController = new HistoryController();
            mController.OnHistoryKeyValuesLoading += HandleOnHistoryKeyValuesLoading;
            mController.OnHistoryKeyValues += HandleOnHistoryKeyValues;
            mController.OnHistoryData += HandleOnHistoryData;
            if (mRightMenu != null)
            {
                mRightMenu.ShowPen = mController.Settings.ShowPen;
            }

            mController.GetHistoryKeyValues(Plugin.NeedRefreshFlag);
        }

        public override void OnPause()
        {
            base.OnPause();

            mController.OnHistoryKeyValuesLoading -= HandleOnHistoryKeyValuesLoading;
            mController.OnHistoryKeyValues -= HandleOnHistoryKeyValues;
            mController.OnHistoryData -= HandleOnHistoryData;
            mController.CancelGetHistoryRequests();
        }

        #endregion

        #region Right Menu Actions

        public void OpenKeyValueListFragment()
        {
            ParentActivity.SwitchContent(new KeyInfoListFragment(KeyInfoListFragment.KeyInfoType.History, HistoryUIPlugin.NAME), BaseSlidingActivity.EChangeFragmentType.PUSH);
        }

        public void ManualLoadHistoryData()
        {
            mController.CancelGetHistoryRequests();
            mController.GetHistoryKeyValues(true);
        }

        public void OpenHistoryIntervalFragment()
        {
            ParentActivity.SwitchContent(new HistoryIntervalFragment(mLocationId), BaseSlidingActivity.EChangeFragmentType.PUSH);
        }

        public void JumpToPage(int position)
        {
            mPager.SetCurrentItem(position, false);
        }

        #endregion

        #region Event Handlers

        private HistoryUIPlugin Plugin
        {
            get { return (HistoryUIPlugin)PluginsHost.Plugins[HistoryUIPlugin.NAME]; }
        }

        private void HandleShowPenChanged(bool showPen)
        {
            mController.Settings.ShowPen = showPen;
            mController.Settings.Update();
            ManualLoadHistoryData();
        }

        private void HandleOnHistoryKeyValuesLoading(object sender)
        {
            RunOnUiThread(() => mProgressBar.Visibility = ViewStates.Visible);
        }

        private void HandleOnHistoryKeyValues(object sender, HistoryEventArgs args)
        {
            RunOnUiThread(() =>
            {
                if (!IsResumed)
                {
                    return;
                }
                if (args.IsSuccess)
                {
                    Plugin.NeedRefreshFlag = false;
                }
                mProgressBar.Visibility = ViewStates.Gone;

                var locations = args.HistoryKeyValues.Locations;
                mPagerAdapter = new HistoryPagerAdapter(Context, locations);
                mPager.Adapter = mPagerAdapter;
                mIndicator.SetViewPager(mPager, Math.Max(0, locations.FindIndex(l => l.LocationId == mLocationId)));
                if (mRightMenu != null)
                {
                    mRightMenu.Locations = locations;
                }
                LoadHistoryData();
            });
        }

        private void HandlePageSelected(int position)
        {
            if (mPagerAdapter.Locations[position].LocationId != mLocationId)
            {
                LoadHistoryData();
            }
        }

        private void HandleOnHistoryData(object sender, HistoryEventArgs args)
        {
            RunOnUiThread(() =>
            {
                var graph = args.GraphData;
                if (!IsResumed || graph.LocationId != mLocationId || graph.FromDateTime != mFromDateTime || graph.ToDateTime != mToDateTime)
                {
                    return;
                }
                mGraphs.Add(graph);
                if (mGraphs.Count == mGraphCount)
                {
                    ShowGraphs();
                }
            });
        }

        #endregion

        #region Graphs

        /// <summary>
        /// Requests the history of each key value of the location shown, over the interval of the settings.
        /// </summary>
        private void LoadHistoryData()
        {
            if (mPagerAdapter.Count == 0)
            {
                return;
            }
            var location = mPagerAdapter.Locations[mPager.CurrentItem];
            mLocationId = location.LocationId;
            if (mRightMenu != null)
            {
                mRightMenu.CurrentLocationPosition = mPager.CurrentItem;
            }

            var batch = mController.GetCurrentBatch(mLocationId);
            HistoryController.GetHistoryRangeParams(mController.Settings, batch == null ? null : batch.DayNo, out mHistoryMode, out mFromDateTime, out mToDateTime);

            mController.CancelGetHistoryRequests();
            mGraphs.Clear();
            mGraphCount = location.KeyValues.Count;
            foreach (var keyValue in location.KeyValues)
            {
                mController.GetHistoryData(true, new HistoryDataParam
                {
                    Guid = keyValue.Guid,
                    LocationId = mLocationId,
                    KeyInfoCategory = keyValue.KeyInfoCategory,
                    KeyInfoName = keyValue.KeyInfoName,
                    HistoryMode = mHistoryMode,
                    HistoryStart = mFromDateTime,
                    HistoryEnd = mToDateTime
                });
            }
        }

        /// <summary>
        /// One graph of all key values of the location that have history in the interval.
        /// </summary>
        private void ShowGraphs()
        {
            var page = mPagerAdapter.GetPage(mPager.CurrentItem);
            if (page == null)
            {
                return;
            }
            var plotView = page.FindViewById<PlotView>(Resource.Id.HistoryPage_PlotView);
            var noData = page.FindViewById<TextView>(Resource.Id.HistoryPage_Txt_PlotNoData);
            page.FindViewById(Resource.Id.HistoryPage_PlotProgressBar).Visibility = ViewStates.Gone;

            var graphs = mGraphs.Where(g => g.Series.Count > 0).ToList();
            if (graphs.Count == 0)
            {
                noData.Text = HistoryStrings.History_NoData_Text;
                noData.Visibility = ViewStates.Visible;
                plotView.Visibility = ViewStates.Gone;
                return;
            }

            var model = PlotModelHelper.GetEmptyModel(mHistoryMode, string.Empty, Resources.Configuration.Orientation, mFromDateTime, mToDateTime);
            foreach (var graph in graphs)
            {
                PlotModelHelper.AddSeriesToPlot(model, graph, mHistoryMode, false, true, graphs.Count > 1);
            }
            plotView.Model = model;
            plotView.Visibility = ViewStates.Visible;
            noData.Visibility = ViewStates.Gone;
            plotView.InvalidatePlot(true);
        }

        #endregion
    }
}
