/*
 * Shows the alarms of one location as swipeable detail pages, with previous and next labels and a
 * page counter. Each time the fragment resumes, it subscribes to the alarm task and requests data.
 * The first response unsubscribes, filters the alarms to mLocationId, orders them and refills the
 * pager adapter on the UI thread. The selected page and a scroll offset are kept in fields: the
 * adapter reports scroll changes back through PageScrollPositionChanged, and HandlePageSelected
 * pushes the stored offset into the selected page. Those fields are written into Arguments on save
 * and read back in OnCreate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using VELSANIA.UI.Main;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;

using VELSANIA.Core;
using VELSANIA.Core.Resources.Strings;

using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using AlarmHelper = VELSANIA.Plugins.Survey.UI.DashboardSurveyAlarmHelper;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmDashboardDetailFragment : BaseFragment
    {
        /// <summary>
        /// Bundle keys shared by the constructors, OnCreate and OnSaveInstanceState; each value
        /// must be written and read under the same key.
        /// </summary>
        private const string CURRENT_PAGE_FLAG = "SelectedPage";
        private const string POSITION_X_FLAG   = "PositionX";
        private const string POSITION_Y_FLAG   = "PositionY";
        private const string LOCATION_ID       = "LocationId";

        private ViewPager mPager;
        private OnPageChangeEventDispatcher mPageChangeEvent;
        private ProgressBar mProgressBar;
        private AlarmDashboardDetailPagerAdapter mPagerAdapter;
        private TextView mPrevLabel;
        private TextView mCurrentPageLabel;
        private TextView mNextlabel;
        /// <summary>
        /// Index of the selected pager page; it is 0 when no arguments are given and is reapplied
        /// after every data load.
        /// </summary>
        private int mCurrentAlarmPage;
        /// <summary>
        /// Scroll offset last reported by the selected page, applied to whichever page is selected
        /// next.
        /// </summary>
        private int mPositionX = 0;
        private int mPositionY = 0;
        /// <summary>
        /// Keeps several failed responses from stacking error dialogs; it is cleared only when the
        /// dialog's OK is pressed.
        /// </summary>
        private bool mIsMsgBoxShowed;
        /// <summary>
        /// Only alarms whose LocationId equals this value are shown; a null value matches only
        /// alarms with a null LocationId.
        /// </summary>
        private string mLocationId;

        /// <summary>
        /// Passing -1 leaves Arguments null, so OnCreate keeps the field defaults and the pager
        /// opens at page 0.
        /// </summary>
        public AlarmDashboardDetailFragment()
            : this(-1)
        {
        }

        public AlarmDashboardDetailFragment(int initialPage)
        {
            Bundle bundle = null;

            if (initialPage != -1)
            {
                bundle = new Bundle();
                bundle.PutInt(CURRENT_PAGE_FLAG, initialPage);
                bundle.PutInt(POSITION_X_FLAG, mPositionX);
                bundle.PutInt(POSITION_Y_FLAG, mPositionY);
                bundle.PutString(LOCATION_ID, mLocationId);
            }

            Initialize(bundle);
        }

        public AlarmDashboardDetailFragment(int initialPage, string locationId)
        {
            Bundle bundle = null;
            // Assigned before the bundle is filled so the location id is stored in Arguments along
            // with the page.
            mLocationId = locationId;

            if (initialPage != -1)
            {
                bundle = new Bundle();
                bundle.PutInt(CURRENT_PAGE_FLAG, initialPage);
                bundle.PutInt(POSITION_X_FLAG, mPositionX);
                bundle.PutInt(POSITION_Y_FLAG, mPositionY);
                bundle.PutString(LOCATION_ID, mLocationId);
            }

            Initialize(bundle);
        }

        /// <summary>
        /// Called from every constructor, so the base fragment flags and Arguments are set before
        /// any lifecycle method runs.
        /// </summary>
        public void Initialize(Bundle bundle)
        {
            HasLeftMenu = false;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;

            Arguments = bundle;
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Bundle.GetInt returns 0 for a missing key, so an absent page or offset falls back to
            // 0.
            if (Arguments != null)
            {
                mCurrentAlarmPage = Arguments.GetInt(CURRENT_PAGE_FLAG);
                mPositionX = Arguments.GetInt(POSITION_X_FLAG);
                mPositionY = Arguments.GetInt(POSITION_Y_FLAG);
                mLocationId = Arguments.GetString(LOCATION_ID);
            }
        }

        /// <summary>
        /// Looks up the pager, progress bar and paging labels; the adapter is attached later, in
        /// OnActivityCreated.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.alarm_dashboard_detail_view);

            var progressBar = (ProgressBar)view.FindViewById(Resource.Id.Dashboard_AlarmDetail_ProgressBar);
            mProgressBar = progressBar;
            mPager = view.FindViewById<ViewPager>(Resource.Id.Dashboard_AlarmDetail_Pager);
            mPrevLabel = view.FindViewById<TextView>(Resource.Id.Dashboard_AlarmDetail_Txt_PrevAlarm);
            mPrevLabel.Text = Strings.Paging_Previous_Label;
            mCurrentPageLabel = view.FindViewById<TextView>(Resource.Id.Dashboard_AlarmDetail_Txt_CurrentAlarmCount);
            mNextlabel = view.FindViewById<TextView>(Resource.Id.Dashboard_AlarmDetail_Txt_NextAlarm);
            mNextlabel.Text = Strings.Paging_Next_Label; 

            InitializeTitleBar();

            return view;
        }

        public override void OnActivityCreated(Bundle p0)
        {
            base.OnActivityCreated(p0);

            // The adapter's scroll events update mPositionX and mPositionY through
            // HandlePageScrollPositionChanged.
            mPagerAdapter = new AlarmDashboardDetailPagerAdapter(Context, this);
            mPagerAdapter.PageScrollPositionChanged += HandlePageScrollPositionChanged;
            mPager.Adapter = mPagerAdapter;

            // Swipes reach HandlePageSelected through the dispatcher, which keeps
            // mCurrentAlarmPage and the counter labels in step.
            mPageChangeEvent = new OnPageChangeEventDispatcher();
            mPageChangeEvent.PageSelected += HandlePageSelected;
            mPager.AddOnPageChangeListener(mPageChangeEvent);
        }

        private void InitializeTitleBar()
        {
            TitleBarTitle = AlarmStrings.AlarmDetail_Title;
            TitleBarIcon = Resource.Drawable.ic_menu_alarm;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The handler is subscribed before the request so the response is not missed; the
            // progress bar stays visible until HandleOnAlarmData hides it.
            var alarmData = AlarmTaskExt.GetAlarmTask(CoreManager.Instance.TaskScheduler);
            if (alarmData != null)
            {
                alarmData.OnAlarmData += HandleOnAlarmData;
                alarmData.GetAlarmData(false, false, false, null);
            }

            mProgressBar.Visibility = ViewStates.Visible;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Cancelling and unsubscribing here keeps responses from reaching this fragment while
            // it is paused; OnResume requests fresh data.
            var alarmData = AlarmTaskExt.GetAlarmTask(CoreManager.Instance.TaskScheduler);
            if (alarmData != null)
            {
                alarmData.CancelRequests();
                alarmData.OnAlarmData -= HandleOnAlarmData;
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // State is written into Arguments rather than outState because OnCreate reads only
            // from Arguments; with no Arguments, nothing is kept.
            if (Arguments == null)
            {
                return;
            }

            Arguments.PutString(LOCATION_ID, mLocationId);
            Arguments.PutInt(CURRENT_PAGE_FLAG, mCurrentAlarmPage);
            Arguments.PutInt(POSITION_X_FLAG, mPositionX);
            Arguments.PutInt(POSITION_Y_FLAG, mPositionY);
        }

        /// <summary>
        /// On failure this shows at most one error dialog, whose OK pops this fragment off the back
        /// stack; it then still builds the pages from args.Alarms.
        /// </summary>
        void HandleOnAlarmData(object obj, AlarmEventArgs args)
        {
            //After received the resource, remove the listener
            var alarmData = AlarmTaskExt.GetAlarmTask(CoreManager.Instance.TaskScheduler);
            if (alarmData != null)
            {
                alarmData.OnAlarmData -= HandleOnAlarmData;
            }

            if (!args.IsSuccess && !mIsMsgBoxShowed)
            {
                mIsMsgBoxShowed = true;
                // Dialogs must be created on the UI thread, so the alert is posted there.
                RunOnUiThread(() =>
                {
                    EventHandler<DialogClickEventArgs> someEvent = (ss, ee) =>
                    {
                        PopBackStack();
                        mIsMsgBoxShowed = false;
                    };

                    ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, AlarmStrings.AlarmSummary_Lbl_ConnectionError,
                        Strings.App_Dialog_Ok, someEvent, null, null, null, null);
                }, "");
            }

            //Get all the sub alarms
            var alarms = args.Alarms;
            // Icons are rewritten in place before filtering, so every alarm in the response is
            // changed, not only this location's.
            FixResourcePath(alarms);
            // OrderBy puts false before true and is stable, so acknowledged or ceased alarms come
            // first and active ones last; for example, A acknowledged, B active and C ceased gives
            // A, C, B.
            var allAlarms = alarms.Where( x => x.LocationId == mLocationId ).OrderBy(p => !p.IsAcknowledged && !p.IsCeased).ToList();
           
            RunOnUiThread(() =>
            {
                HideProgressBar();

                // The adapter is emptied and refilled on each load, and each Add notifies the
                // pager.
                mPagerAdapter.ClearAll();
                foreach (var alarm in allAlarms)
                {
                    mPagerAdapter.Add(alarm);
                }

                // Jumps without animation to the remembered page, then calls HandlePageSelected
                // directly so the labels and scroll offset are refreshed even if the pager raises
                // no PageSelected event.
                mPager.SetCurrentItem(mCurrentAlarmPage, false);
                HandlePageSelected(mCurrentAlarmPage);
            }, "");
        }

        private void HandleOnAlarmDataFailed(object obj, AlarmEventArgs args)
        {
            HandleOnAlarmData(obj, args);
        }

        /// <summary>
        /// Example: position 0 with 3 alarms formats the counter with 1 and 3, hides Previous and
        /// shows Next, while position 2 hides Next; total stays 1 while no adapter exists.
        /// </summary>
        private void HandlePageSelected(int position)
        {
            int total = 1;

            mCurrentAlarmPage = position;

            if (mPagerAdapter != null )
            {
                total = mPagerAdapter.Count;
            }

            var currentPage = string.Format(Strings.Paging_CurrentPage_Label, position + 1, total);

            mPrevLabel.Visibility = position == 0 ? ViewStates.Gone : ViewStates.Visible;
            mNextlabel.Visibility = position == total - 1 ? ViewStates.Gone : ViewStates.Visible;
            mCurrentPageLabel.Text = currentPage;

            if (mPagerAdapter != null)
            {
                // Applies the stored offset to the selected page only if the adapter currently
                // holds a live view for it.
                mPagerAdapter.SetScrollPosition(position, mPositionX, mPositionY);
            }
        }

        /// <summary>
        /// Reports from pages other than the selected one are ignored, so they cannot overwrite the
        /// stored offset.
        /// </summary>
        private void HandlePageScrollPositionChanged(int position, int x, int y)
        {
            if (mCurrentAlarmPage == position)
            {
                mPositionX = x;
                mPositionY = y;
            }
        }

        /// <summary>
        /// Posted to the UI thread and skipped when the fragment is not resumed, so a response
        /// arriving after a pause leaves the bar as it is.
        /// </summary>
        private void HideProgressBar()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mProgressBar.Visibility = ViewStates.Gone;
                }
            }, "");
        }

        /// <summary>
        /// Recomputes each alarm's AlarmIcon from its type and state, and maps CategoryIcon through
        /// the helper using its current value.
        /// </summary>
        private void FixResourcePath(IEnumerable<AlarmDetailView>  alarms)
        {
            foreach (var alarm in alarms)
            {
                alarm.AlarmIcon = AlarmHelper.GetAlarmIcon(alarm.Type, alarm.IsAcknowledged, alarm.IsCeased);
                alarm.CategoryIcon = AlarmHelper.GetCategoryIcon(alarm.CategoryIcon);
            }
        }
    }
}
