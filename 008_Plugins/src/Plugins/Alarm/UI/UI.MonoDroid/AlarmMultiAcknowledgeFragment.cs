/*
 * Shows the current alarms as a checkable list and acknowledges the checked ones together after a
 * confirmation prompt. OnResume subscribes to the owned AlarmController's loading, data and
 * multi-acknowledge events and to online-state and server-setting changes; OnPause cancels
 * requests and removes those subscriptions. Each loaded list is merged into mAlarmData, keeping
 * checked states by alarm Id, and rebound to the adapter on the UI thread. A fully successful
 * acknowledge pops the back stack; a failed one reports the errors and reloads. The list scroll
 * position is kept across pauses and saved state.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using System.Collections.Generic;
using Android.App;
using Android.Runtime;
using VELSANIA.UI.Main;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using System.Linq;
using VELSANIA.Core.States;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI;
using AlarmHelper = VELSANIA.Plugins.Survey.UI.DashboardSurveyAlarmHelper;

namespace VELSANIA.Plugins.Alarm.UI
{
    public class AlarmMultiAcknowledgeFragment : BaseFragment
    {
        /// <summary>
        /// Bundle keys for the first visible list index and that row's pixel offset from the list
        /// top.
        /// </summary>
        const string STATE_LIST_SELECTION_FROM_TOP = "STATE_LIST_SELECTION_FROM_TOP";
        const string STATE_LIST_TOP = "STATE_LIST_TOP";
        /// <summary>
        /// Marks a scroll value as not captured; GetListScrollPosition also returns it when no list
        /// view exists.
        /// </summary>
        const int STATE_UNSAVED = -1;

        /// <summary>
        /// Null means no load is pending or kept, so OnResume requests data; an empty list means a
        /// load is under way or returned nothing.
        /// </summary>
        List<AlarmMultiAcknowledgeData> mAlarmData;
        AlarmController mController;
        AlarmMultiAcknowledgeAdapter mAdapter;

        ProgressBar mProgressBar;
        ListView mListView;
        TextView mTxtAlarmCount;
        Button mBtnAcknowledge;

        bool mIsLoading;

        /// <summary>
        /// The setter refreshes the progress bar and button only when the value actually changes,
        /// so repeated sets do nothing.
        /// </summary>
        public bool IsLoading{
            get
            {
                return mIsLoading;
            }
            set
            {
                if (mIsLoading != value)
                {
                    mIsLoading = value;
                    UpdateUiIsLoading();
                }
            }
        }

        void UpdateUiIsLoading()
        {
            // Controller handlers may run off the UI thread, so view changes are posted; the
            // IsResumed check skips them while the fragment is not resumed.
            RunOnUiThread(
                () =>
                {
                    if (IsResumed)
                    {
                        mProgressBar.Visibility = IsLoading ? ViewStates.Visible : ViewStates.Gone;
                        mBtnAcknowledge.Enabled = !IsLoading && HasSelectedAlarmOrServerOnline();
                    }
                });
        }

        /// <summary>
        /// Scroll index and top offset to restore, filled on pause or from the saved bundle and
        /// applied when views are created and after each data load.
        /// </summary>
        int mStateListSelectionFromTop = STATE_UNSAVED;
        int mStateTop = STATE_UNSAVED;


        public AlarmMultiAcknowledgeFragment()
        {
            HasLeftMenu = true;
            HasRightMenu = true;
            HasTitle = true;
            IsContentFragment = true;

            mController = new AlarmController();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.alarm_multi_ack_view);

            mProgressBar = (ProgressBar)view.FindViewById(Resource.Id.AlarmMultiAck_ProgressBar);
            mProgressBar.Visibility = ViewStates.Gone;

            mListView = (ListView)view.FindViewById(Resource.Id.AlarmMultiAck_List);
            mTxtAlarmCount = (TextView)view.FindViewById(Resource.Id.AlarmMultiAck_Txt_AlarmCount);

            mAdapter = new AlarmMultiAcknowledgeAdapter(Activity);  // empty data
            mListView.Adapter = mAdapter;

            mBtnAcknowledge = (Button)view.FindViewById(Resource.Id.AlarmMultiAck_Btn_Acknowledge);
            mBtnAcknowledge.Text = AlarmStrings.AlarmDetail_Acknowledge;
            mBtnAcknowledge.Enabled = false;

            InitializeTitleBar();

            // Reapplies a position captured in OnPause when the view is rebuilt while the fragment
            // instance lives on.
            if (mStateListSelectionFromTop != STATE_UNSAVED)
                SetListScrollPosition(mStateListSelectionFromTop, mStateTop);

            if (mAlarmData != null)
            {
                mAdapter.SetData(mAlarmData);
                mBtnAcknowledge.Enabled = HasSelectedAlarmOrServerOnline();
            }

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // This runs after OnCreateView, so bundle values are not applied there; they take
            // effect in HandleOnAlarmData once the first list arrives.
            if (savedInstanceState != null)
            {
                mStateListSelectionFromTop = savedInstanceState.GetInt(STATE_LIST_SELECTION_FROM_TOP, STATE_UNSAVED);
                mStateTop = savedInstanceState.GetInt(STATE_LIST_TOP, STATE_UNSAVED);
            }
        }

        void InitializeTitleBar()
        {
            TitleBarTitle = AlarmStrings.AlarmDetail_Title;
            TitleBarIcon = Resource.Drawable.ic_menu_alarm;
        }

        public override void OnStart()
        {
            base.OnStart();

            // Cancel any pending alarm notification that we've seen
            NotificationManager manager = (NotificationManager)Context.GetSystemService(Context.NotificationService);
            manager.Cancel(NotificationHelper.NOTIFICATION_ID_ALARM);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Register AlarmsSummary listeners.
            mController.OnAlarmData += HandleOnAlarmData;
            mController.OnAlarmDataLoading += HandleOnAlarmDataLoading;
            mController.OnAlarmMultipleAcknowledged += HandleOnAlarmAcknowledged;
            CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
            CoreManager.Instance.ServerSettings.OnSettingChanged += HandleOnSettingChanged;

            // An empty list rather than null is needed because UpdateAlarmDataList iterates
            // mAlarmData when the response arrives; data kept from before is reused without a new
            // request.
            if (mAlarmData == null)
            {
                mAlarmData = new List<AlarmMultiAcknowledgeData>();
                mController.GetAlarmData(false, true, false, null);
            }

            // Click handlers are attached here and detached in OnPause, so each resume adds
            // exactly one subscription.
            mListView.ItemClick += OnAlarmItemClick;

            mBtnAcknowledge.Click += HandleAcknowledgeButtonClick;

            UpdateUiIsLoading();
        }

        public override void OnPause()
        {
            base.OnPause();

            // cancel any requests potentially running when we go into the background
            if (IsLoading)
                mAlarmData = null;
            mController.CancelRequests();

            //Unregister AlarmsSummary listeners.
            mController.OnAlarmData -= HandleOnAlarmData;
            mController.OnAlarmDataLoading -= HandleOnAlarmDataLoading;
            mController.OnAlarmMultipleAcknowledged -= HandleOnAlarmAcknowledged;
            CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
            CoreManager.Instance.ServerSettings.OnSettingChanged -= HandleOnSettingChanged;

            // Captures the scroll position so OnCreateView or the next data load can restore it.
            mStateListSelectionFromTop = GetListScrollPosition(out mStateTop);

            mListView.ItemClick -= OnAlarmItemClick;

            mBtnAcknowledge.Click -= HandleAcknowledgeButtonClick;

        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Skipped before a view exists, leaving the keys out of the bundle; OnActivityCreated
            // then falls back to STATE_UNSAVED.
            if (mListView != null)
            {
                mStateListSelectionFromTop = GetListScrollPosition(out mStateTop);
                outState.PutInt(STATE_LIST_SELECTION_FROM_TOP, mStateListSelectionFromTop);
                outState.PutInt(STATE_LIST_TOP, mStateTop);
            }
        }

        /// <summary>
        /// Flips the tapped alarm's checked state and redraws only that row's check image rather
        /// than notifying the whole adapter; the button state is re-evaluated after each toggle.
        /// </summary>
        public void OnAlarmItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // update selection state
            mAlarmData[e.Position].IsSelected = !mAlarmData[e.Position].IsSelected;

            // update view item selection state
            View row = e.View;
            ImageView checkbox = (ImageView)row.FindViewById(Resource.Id.AlarmMultiAckListRow_Img_Check);
            checkbox.SetImageResource(mAlarmData[e.Position].IsSelected ? Resource.Drawable.btn_check_on : Resource.Drawable.btn_check_off);

            mBtnAcknowledge.Enabled = HasSelectedAlarmOrServerOnline();
        }

        /// <summary>
        /// Asks for confirmation, naming the checked alarms joined by a comma and space, e.g.
        /// "Pump, Fan". Yes pops the back stack and, if the machine is online, sends the selected
        /// Ids to the controller; No only pops the back stack.
        /// </summary>
        public void HandleAcknowledgeButtonClick(object sender, System.EventArgs e)
        {
            if (ParentActivity != null)
            {
                ParentActivity.CreateAndShowAlert
                    ("FarmOnline Explorer",
                     string.Format(AlarmStrings.AlarmDetail_AcknowledgeAlarmConfirm_Message, string.Join(", ", mAlarmData.Where(d => d.IsSelected).Select(d => d.AlarmDetailView.DisplayName))),
                     Strings.App_Dialog_Yes,
                        (ss, ee) =>
                        {
                            if (ParentActivity != null)
                            {
                                PopBackStack();
                                if (CoreManager.Instance.Machine.IsOnline)
                                {
                                    mController.SetData(GetSelectedAlarmId(), this);
                                }
                            }
                        },
                     Strings.App_Dialog_No, (ss, ee) => { PopBackStack(); },
                     null, null);
            }
        }

        /// <summary>
        /// Raised by the controller when a request starts; the setter then shows the progress bar.
        /// </summary>
        void HandleOnAlarmDataLoading()
        {
            IsLoading = true;
        }

        /// <summary>
        /// A failed result posts a connection-error alert; the alarms are then passed through
        /// FixResourcePath on the calling thread, and the count text, merged rows, adapter and
        /// scroll position are updated on the UI thread.
        /// </summary>
        void HandleOnAlarmData(object obj, AlarmEventArgs args)
        {
            if (!args.IsSuccess)
            {
                RunOnUiThread(
                    () =>
                    {
                        ParentActivity.CreateAndShowAlert(Strings.App_Dialog_Error_Title,
                                                          AlarmStrings.AlarmSummary_Lbl_ConnectionError,
                                                          Strings.App_Dialog_Ok, null,
                                                          null, null, null, null);
                    });
            }

            var fixedAlarms = args.Alarms;
            foreach (var alarm in fixedAlarms)
            {
                AlarmHelper.FixResourcePath(alarm);
            }
            RunOnUiThread(
                () =>
                {
                    string text = AlarmStrings.AlarmSummary_AlarmCount_Text;
                    mTxtAlarmCount.Text = string.Format(text, AlarmSummaryFragment.GetAlarmCounts(fixedAlarms));
                    UpdateAlarmDataList(fixedAlarms);
                    mAdapter.SetData(mAlarmData);
                    // Applied after SetData so that the target row exists in the list.
                    if (mStateListSelectionFromTop != STATE_UNSAVED)
                        SetListScrollPosition(mStateListSelectionFromTop, mStateTop);
                });
            IsLoading = false;
        }

        /// <summary>
        /// Counts as success only when the request succeeded and no single alarm reported an error;
        /// then the fragment leaves through PopBackStack.
        /// </summary>
        void HandleOnAlarmAcknowledged(object sender, AlarmEventArgs args)
        {
            if (args.IsSuccess && args.AlarmErrors.Count == 0)
            {
                RunOnUiThread(
                    () =>
                    {
                        PopBackStack();
                    });
            }
            else
            {
                // On failure the loading flag is cleared and an error dialog is shown whose
                // default message carries the failed count, e.g. 2 errors formats 2 into
                // AlarmMultiAcknowledge_Fail_Message; the alarm list is then requested again.
                IsLoading = false;
                RunOnUiThread(
                    () =>
                    {
                        AlarmErrorHelper helper = new AlarmErrorHelper();
                        var title = helper.GetErrorTitle(args.ErrData, string.Empty);
                        var message = helper.GetErrorMessage(args.ErrData, string.Format(AlarmStrings.AlarmMultiAcknowledge_Fail_Message, args.AlarmErrors.Count));
                        var button = Strings.App_Dialog_Ok;
                        AppState.Instance.CurrentActivity.CreateAndShowAlert(title, message, button, null, null, null, null, null);
                    });
                mController.GetAlarmData(false, true, false, null);
            }
        }

        /// <summary>
        /// Online state and the read-only setting both feed the button rule, so a change in either
        /// re-evaluates it on the UI thread.
        /// </summary>
        void HandleStateChanged(object arg1, CoreStateChangedEventArgs arg2)
        {
            RunOnUiThread(
                () => 
                {
                    mBtnAcknowledge.Enabled = HasSelectedAlarmOrServerOnline();
                });
        }

        void HandleOnSettingChanged(object arg1, SettingEventArgs arg2)
        {
            RunOnUiThread(
            () =>
            {
                mBtnAcknowledge.Enabled = HasSelectedAlarmOrServerOnline();
            });
        }

        /// <summary>
        /// Returns the first visible adapter index and, through topOffset, that row's top edge in
        /// pixels (0 with no child rows); both are STATE_UNSAVED when no list view exists. E.g. row
        /// 5 first with 12 pixels scrolled out gives 5 and -12.
        /// </summary>
        int GetListScrollPosition(out int topOffset)
        {
            topOffset = STATE_UNSAVED;
            if (mListView == null) 
                return STATE_UNSAVED;

            int firstVisiblePosistion = mListView.FirstVisiblePosition;
            View firstVisibleChild = mListView.GetChildAt(0);
            topOffset = firstVisibleChild == null ? 0 : firstVisibleChild.Top;

            return firstVisiblePosistion;
        }

        void SetListScrollPosition( int index, int topOffset )
        {
            if (mListView != null)
                mListView.SetSelectionFromTop(index, topOffset);
        }

        /// <summary>
        /// Collects the Ids of checked rows in list order; the result is empty when no data is
        /// held.
        /// </summary>
        List<string> GetSelectedAlarmId()
        {
            List<string> ids = new List<string>();
            if (mAlarmData != null)
            {
                foreach (AlarmMultiAcknowledgeData data in mAlarmData)
                {
                    if (data.IsSelected)
                        ids.Add(data.AlarmDetailView.Id); 
                }
            }

            return ids;
        }

        /// <summary>
        /// True only when data exists, the machine is online, server settings are not read-only and
        /// at least one row is checked; any failed condition gives false.
        /// </summary>
        bool HasSelectedAlarmOrServerOnline()
        {
            if (mAlarmData != null && CoreManager.Instance.Machine.IsOnline && !CoreManager.Instance.ServerSettings.ReadOnly)
            {
                foreach (AlarmMultiAcknowledgeData data in mAlarmData)
                {
                    if (data.IsSelected)
                        return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Rebuilds the rows in latestAlarmList order, carrying IsSelected from the first current
        /// entry with an equal Id; new alarms start unchecked and alarms missing from the update
        /// are dropped. E.g. current [A checked, B], latest [B, C] gives [B unchecked, C
        /// unchecked]. mAlarmData must be non-null.
        /// </summary>
        void UpdateAlarmDataList(IEnumerable<Core.Model.AlarmDetailView> latestAlarmList)
        {
            List<AlarmMultiAcknowledgeData> tmpAlarmDataList = new List<AlarmMultiAcknowledgeData>();
            foreach(Core.Model.AlarmDetailView alarm in latestAlarmList)
            {
                bool isFound = false;
                foreach(AlarmMultiAcknowledgeData data in mAlarmData)
                {
                    if (data.AlarmDetailView.Id.Equals(alarm.Id))
                    {
                        tmpAlarmDataList.Add(new AlarmMultiAcknowledgeData(data.IsSelected, alarm));
                        isFound = true;
                        break;
                    }
                }

                if (!isFound)
                    tmpAlarmDataList.Add(new AlarmMultiAcknowledgeData(false, alarm));
            }

            // A new list instance replaces the old one, so callers must hand mAlarmData to the
            // adapter afterwards, as HandleOnAlarmData does.
            mAlarmData = tmpAlarmDataList;
        }
    }

    /// <summary>
    /// One list row: the alarm plus a mutable checked flag that the fragment toggles in place.
    /// </summary>
    public class AlarmMultiAcknowledgeData
    {
        public bool IsSelected;
        public Core.Model.AlarmDetailView AlarmDetailView;

        public AlarmMultiAcknowledgeData(bool isSelected, Core.Model.AlarmDetailView alarmDetailView)
        {
            IsSelected = isSelected;
            AlarmDetailView = alarmDetailView;
        }
    }
}
