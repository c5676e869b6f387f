using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using Common.Helper;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.UI.Main;
using android.slidingmenu.lib;
using AlarmHelper = VELSANIA.Plugins.Survey.UI.DashboardSurveyAlarmHelper;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmSummaryFragment : BaseFragment
    {
        AlarmController mController;
        AlarmSummaryListAdapter mAdapter;
        List<AlarmDetailView> mAlarms;

        ProgressBar mProgressBar;
        ListView mListView;
        TextView mTxtAlarmCount;
        TextView mLblLastUpdated;

        public AlarmSummaryFragment()
        {
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;

            mController = new AlarmController();
        }

        // Opened from a notification: its extras (AlarmIntent) name the alarm whose detail to show.
        public AlarmSummaryFragment(Bundle bundle) : this()
        {
            Arguments = bundle;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.alarm_summary_view);

            mProgressBar = view.FindViewById<ProgressBar>(Resource.Id.AlarmSummary_ProgressBar);
            mListView = view.FindViewById<ListView>(Resource.Id.AlarmSummary_List);
            mTxtAlarmCount = view.FindViewById<TextView>(Resource.Id.AlarmSummary_Txt_AlarmCount);
            mLblLastUpdated = view.FindViewById<TextView>(Resource.Id.AlarmSummary_Lbl_LastUpdated);

            mAdapter = new AlarmSummaryListAdapter(Activity);
            mListView.Adapter = mAdapter;

            TitleBarTitle = AlarmStrings.AlarmSummary_Title;
            TitleBarIcon = Resource.Drawable.ic_menu_alarm;

            return view;
        }

        public override Android.Support.V4.App.Fragment GetLeftMenuFragment()
        {
            return new VELSANIA.UI.Main.LeftMenu.LeftMenuFragment(PluginsHost);
        }

        public override Android.Support.V4.App.Fragment GetRightMenuFragment()
        {
            return new AlarmSummaryRightMenuFragment(this);
        }

        public override void OnResume()
        {
            base.OnResume();

            mController.OnAlarmData += HandleOnAlarmData;
            mController.OnAlarmDataLoading += HandleOnAlarmDataLoading;
            mListView.ItemClick += OnAlarmItemClick;

            // From the server when opened; back from the detail, from the cache that holds its acknowledgements.
            mController.GetAlarmData(mAlarms == null, true, false, null);
        }

        public override void OnPause()
        {
            base.OnPause();

            mController.CancelRequests();
            mController.OnAlarmData -= HandleOnAlarmData;
            mController.OnAlarmDataLoading -= HandleOnAlarmDataLoading;
            mListView.ItemClick -= OnAlarmItemClick;
        }

        public void ManualLoadAlarmData()
        {
            mController.GetAlarmData(true, true, false, null);
        }

        public void ShowMultiAcknowledgeAlarmData()
        {
            ParentActivity.SwitchContent(new AlarmMultiAcknowledgeFragment(), BaseSlidingActivity.EChangeFragmentType.RightToLeft);
        }

        // The values of AlarmSummary_AlarmCount_Text: "Active (Warnings [unacknowledged/all] Alarms [unacknowledged/all])".
        internal static object[] GetAlarmCounts(IEnumerable<AlarmDetailView> alarms)
        {
            var warnings = alarms.Where(a => a.Type == AlarmType.Warning.ToString()).ToList();
            var others = alarms.Except(warnings).ToList();
            return new object[] { warnings.Count(a => !a.IsAcknowledged), others.Count(a => !a.IsAcknowledged), warnings.Count, others.Count };
        }

        void OnAlarmItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            ShowDetail(e.Position);
        }

        void ShowDetail(int position)
        {
            ParentActivity.SwitchContent(new AlarmDetailFragment(mAlarms, position), BaseSlidingActivity.EChangeFragmentType.RightToLeft);
        }

        void HandleOnAlarmDataLoading()
        {
            RunOnUiThread(() =>
                {
                    if (IsResumed)
                    {
                        mProgressBar.Visibility = ViewStates.Visible;
                    }
                });
        }

        void HandleOnAlarmData(object sender, AlarmEventArgs args)
        {
            var alarms = args.Alarms.ToList();
            foreach (var alarm in alarms)
            {
                AlarmHelper.FixResourcePath(alarm);
            }

            RunOnUiThread(() =>
                {
                    if (!IsResumed)
                    {
                        return;
                    }

                    mProgressBar.Visibility = ViewStates.Gone;
                    if (!args.IsSuccess)
                    {
                        ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title, AlarmStrings.AlarmSummary_Lbl_ConnectionError,
                                                          Strings.App_Dialog_Ok, null, null, null, null, null);
                    }

                    mAlarms = alarms;
                    mAdapter.SetData(alarms);
                    mTxtAlarmCount.Text = string.Format(AlarmStrings.AlarmSummary_AlarmCount_Text, GetAlarmCounts(alarms));

                    DateTime lastUpdated;
                    if (DateTimeHelper.TryParseFromWebAccessFormat(mController.Settings.LastUpdatedAlarmTimestamp, out lastUpdated))
                    {
                        mLblLastUpdated.Text = string.Format("{0} {1}", Strings.App_LastUpdated_Text, lastUpdated.ToString("g"));
                    }

                    ShowNotifiedAlarm();
                });
        }

        // The detail of the alarm a notification names, once.
        void ShowNotifiedAlarm()
        {
            if (Arguments == null || Arguments.GetInt(AlarmIntent.ALARM_FRAGMENT, -1) != AlarmIntent.ALARM_DETAIL)
            {
                return;
            }

            Arguments.PutInt(AlarmIntent.ALARM_FRAGMENT, AlarmIntent.ALARM_SUMMARY);
            int position = mAlarms.FindIndex(a => a.Name == Arguments.GetString(AlarmIntent.ALARM_NAME) && a.LocationId == Arguments.GetString(AlarmIntent.ALARM_LOCATION_ID));
            if (position >= 0)
            {
                ShowDetail(position);
            }
        }
    }
}
