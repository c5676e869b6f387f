/*
 * Shows the alarms of one location on the survey dashboard as a collapsible panel. InitAlarm
 * stores the fragment and location, then subscribes once to the shared alarm task and requests its
 * data. HandleOnAlarmData filters the reply to this location, builds a grouped list with header
 * rows and picks one of three modes. The panel is hidden when nothing is shown, a lone active
 * alarm's text opens its detail directly, or a count line expands a RecyclerView. All view changes
 * go through the fragment's RunOnUiThread, and CancelRequest cancels pending requests and drops
 * the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using android.slidingmenu.lib;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.UI;
using VELSANIA.Plugins.Alarm.UI;
using VELSANIA.Core;

namespace VELSANIA.Plugins.Survey.UI
{
    public class DashboardAlarmLayoutView : RelativeLayout
    {
        Context mContext;
        View mView;

        LinearLayout mAlarmPanel;
        TextView mActiveAlarm;
        RecyclerView mAlarmRecyclerView;
        LinearLayoutManager mAlarmLayoutManager;
        DashboardAlarmItemAdapter mAlarmItemAdapter;
        LinearLayout mAlarmViewPanel;

        /// <summary>
        /// Flipped by taps on the counter; it is true while the list panel is shown.
        /// </summary>
        bool mIsExpand;
        DashboardSurveyDetailFragment mParent;
        string mLocationId;

        AlarmController mAlarmController;
        string mAlarmCounter;
        /// <summary>
        /// Set by HandleOnAlarmData. When true, a tap opens the single alarm's detail instead of
        /// expanding the list.
        /// </summary>
        bool mSingleAlarm;

        public DashboardAlarmLayoutView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(context);
        }

        void Initialize(Context context)
        {
            mContext = context;
            // Inflating with attachToRoot true makes the layout a child of this view, so
            // FindViewById on this view finds its controls.
            mView = LayoutInflater.From(context).Inflate(Resource.Layout.survey_detail_alarm_view, this, true);
            mAlarmPanel = mView.FindViewById<LinearLayout>(Resource.Id.survey_dashboard_alarm_panel);
            mActiveAlarm = FindViewById<TextView>(Resource.Id.survey_dashboard_active_alarm);
            mAlarmViewPanel = FindViewById<LinearLayout>(Resource.Id.survey_dashboard_alarm_recyclerview_panel);
            mActiveAlarm.Click += HandleOnActiveAlarm;
            mAlarmPanel.Click += HandleOnActiveAlarm;
            // The list starts collapsed while mIsExpand starts false, which keeps the two in step.
            mAlarmViewPanel.Visibility = ViewStates.Gone;

            mAlarmRecyclerView = FindViewById<RecyclerView>(Resource.Id.survey_dashboard_alarm_recyclerview);

            mAlarmLayoutManager = new LinearLayoutManager(Context);
            mAlarmRecyclerView.SetLayoutManager(mAlarmLayoutManager);
        }

        void HandleOnActiveAlarm(object sender, System.EventArgs e)
        {
            if (mSingleAlarm)
            {
                // Index 0 is correct here because single mode is only reached when the location
                // has exactly one displayed alarm.
                var fragment = new AlarmDashboardDetailFragment(0, mLocationId);
                var parent = (BaseSlidingActivity)mParent.ParentActivity;
                parent.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.RightToLeft);
                return;
            }

            mParent.RunOnUiThread(() =>
            {
                // Visibility is read from the old flag before flipping it, so the first tap shows
                // the list and turns the arrow up.
                mAlarmViewPanel.Visibility = mIsExpand ? ViewStates.Gone : ViewStates.Visible;
                mIsExpand = !mIsExpand;
                if (mIsExpand)
                {
                    mActiveAlarm.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Android.Resource.Drawable.ArrowUpFloat, 0);
                }
                else
                {
                    mActiveAlarm.SetCompoundDrawablesWithIntrinsicBounds(0, 0, Android.Resource.Drawable.ArrowDownFloat, 0);
                }
            });

        }

        #region Alarms

        public void InitAlarm(DashboardSurveyDetailFragment parent, string locationId)
        {
            mParent = parent;
            mLocationId = locationId;
            LoadActiveAlarms();
        }

        public void CancelRequest()
        {
            // This fetches the task again instead of using mAlarmController. The field stays set,
            // so a later LoadActiveAlarms neither subscribes nor requests again.
            var task = AlarmTaskExt.GetAlarmTask(CoreManager.Instance.TaskScheduler);
            if (task != null)
            {
                task.CancelRequests();
                task.OnAlarmData -= HandleOnAlarmData;
            }
        }

        void LoadActiveAlarms()
        {
            // This format string is filled later with the four counts in InitAlarmItemsView.
            mAlarmCounter = AlarmStrings.AlarmSummary_AlarmCount_Text;
            // Only the first call subscribes and requests; repeated InitAlarm calls reuse the
            // existing subscription.
            if (mAlarmController == null)
            {
                mAlarmController = AlarmTaskExt.GetAlarmTask(CoreManager.Instance.TaskScheduler);
                mAlarmController.OnAlarmData += HandleOnAlarmData;
                mAlarmController.GetAlarmData(true, true, false);
            }
        }

        void HandleOnAlarmData(System.Object obj, AlarmEventArgs args)
        {
            // A failed reply hides the panel on the UI thread.
            if (!args.IsSuccess)
            {
                mParent.RunOnUiThread(() =>
                {
                    mAlarmPanel.Visibility = ViewStates.Gone;
                });
            }

            var alarms = args.Alarms;
            // Active means neither acknowledged nor ceased, and only alarms of this view's
            // location count.
            var activeAlarms = alarms.Where(x => x.IsAcknowledged == false && x.IsCeased == false && x.LocationId == mLocationId).ToList();

            // OrderBy on a bool sorts false before true, so acknowledged or ceased alarms come
            // first and active ones last. Because the sort is stable, source order is kept within
            // each part.
            var displayAlarms = alarms.Where(x => x.LocationId == mLocationId).OrderBy(p => !p.IsAcknowledged && !p.IsCeased).ToList();

            List<DashboardAlarmDetailView> viewAlarms = new List<DashboardAlarmDetailView>();
            int totalAlarm = activeAlarms.Count();
            // The counter's active / all warnings and alarms
            var counts = new object[] { activeAlarms.Count(x => x.Type == "Warning"), activeAlarms.Count(x => x.Type != "Warning"), displayAlarms.Count(x => x.Type == "Warning"), displayAlarms.Count(x => x.Type != "Warning") };
            // Each counter only records whether its group's header was already added. A header is
            // inserted just before the first alarm of its group, so with the sort above the active
            // header comes after the others.
            int HasShowActiveHeader = 0;
            int HasShowAcknowledgeHeader = 0; 
            int HasShowCeasedHeader = 0;
            // Index into displayAlarms, stored as each alarm row's Position.
            int iloop = 0;
            foreach (AlarmDetailView item in displayAlarms)
            {
                // An alarm that is both acknowledged and ceased falls into the acknowledged group
                // because that test comes first.
                if (item.IsAcknowledged == false && item.IsCeased == false)
                {
                    if (HasShowActiveHeader == 0)
                    {
                        viewAlarms.Add(GetNewAlarmDetail(item, true, AlarmStrings.AlarmType_Active, 0));
                    }
                    viewAlarms.Add(GetNewAlarmDetail(item, false, string.Empty, iloop));
                    HasShowActiveHeader++;
                }
                else if (item.IsAcknowledged != false)
                {
                    if (HasShowAcknowledgeHeader == 0)
                    {
                        viewAlarms.Add(GetNewAlarmDetail(item, true, AlarmStrings.AlarmType_Acknowledged, 0));
                    }
                    viewAlarms.Add(GetNewAlarmDetail(item, false, string.Empty, iloop));
                    HasShowAcknowledgeHeader++; 
                }
                else if (item.IsCeased != false)
                {
                    if (HasShowCeasedHeader == 0)
                    {
                        viewAlarms.Add(GetNewAlarmDetail(item, true, AlarmStrings.AlarmType_Ceased, 0));
                    }
                    viewAlarms.Add(GetNewAlarmDetail(item, false, string.Empty, iloop));
                    HasShowCeasedHeader++;
                }
                iloop++;
            }

            // Trace: with alarms A (acknowledged), C (ceased) and X (active), viewAlarms is
            // header, A, header, C, header, X, which is six rows, so list mode runs. A lone alarm
            // gives two rows. If that alarm is active the second test sends it to single mode;
            // otherwise it is listed under its header. With no alarms every count is zero and the
            // panel is hidden.
            if (viewAlarms.Count() > 1 && !(displayAlarms.Count() == 1 && activeAlarms.Count() == 1))
            {
                mSingleAlarm = false;
                foreach (var item in viewAlarms)
                {
                    // Header rows go through the helper as well.
                    DashboardSurveyAlarmHelper.FixResourcePath(item);
                }
                InitAlarmItemsView(viewAlarms, counts);
            }
            else if (activeAlarms.Count() == 1)
            {
                mSingleAlarm = true;
                var singleAlarm = activeAlarms.FirstOrDefault();

                mParent.RunOnUiThread(() =>
                {
                    mAlarmPanel.Visibility = ViewStates.Visible;
                    mActiveAlarm.SetCompoundDrawablesRelative(null, null, null, null);
                    // Shows the name, location name and description on three lines, and clears the
                    // drawables so no expand arrow appears.
                    mActiveAlarm.Text = string.Format("{0}{3}{1}{3}{2}", singleAlarm.DisplayName, singleAlarm.LocationName, singleAlarm.Description, Environment.NewLine);
                });
            }
            else
            {
                mParent.RunOnUiThread(() =>
                {
                    mAlarmPanel.Visibility = ViewStates.Gone;
                });
            }
        }

        DashboardAlarmDetailView GetNewAlarmDetail(AlarmDetailView currentAlarm, bool isHeader, string headerName, int position)
        {
            // Header rows borrow the icons and location of the first alarm of their group, but
            // take the group title as name and always get Position 0.
            DashboardAlarmDetailView view = new DashboardAlarmDetailView();
            if (isHeader)
            {
                view.DisplayName = headerName;
                view.IsHeader = true;
                view.Position = 0;
            }
            else
            {
                view.DisplayName = currentAlarm.DisplayName;
                view.IsHeader = false;
                view.Position = position;
            }
            view.AlarmIcon = currentAlarm.AlarmIcon;
            view.CategoryIcon = currentAlarm.CategoryIcon;
            view.LocationId = currentAlarm.LocationId;

            return view;
        }

        void InitAlarmItemsView(List<DashboardAlarmDetailView> alarmList, object[] counts)
        {
            mParent.RunOnUiThread(() =>
            {
                mAlarmPanel.Visibility = ViewStates.Visible;
                mActiveAlarm.Text = string.Format(mAlarmCounter, counts);
                // The adapter is created only once. Later replies refresh only the counter text,
                // and the adapter keeps the list it was given first.
                if (mAlarmItemAdapter == null)
                {
                    mAlarmItemAdapter = new DashboardAlarmItemAdapter(alarmList, mLocationId, mParent);
                    mAlarmRecyclerView.SetAdapter(mAlarmItemAdapter);
                }
            });
        }
        #endregion


    }
}
