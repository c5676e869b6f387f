/*
 * Presents a history range picker for one location as a pager with a batch-relative page and a
 * calendar-date page, and keeps the chosen range in the Settings of one HistoryController. The
 * fragment creates that controller and passes it, with the location id, to the tab adapter. The
 * adapter creates each page view on first use, caches it, and calls InitializeSetting on it when
 * the page is instantiated or selected. Each page writes preset choices straight into Settings,
 * and it opens numeric or date-range input fragments for custom values, which report back through
 * OnSaveClicked using an id registered with FragmentsEventManager. The batch page appears only
 * when a current batch exists and IsVelraRixApp is false; otherwise only the date page is shown.
 * The title bar save action makes the range type match the active tab, calls Settings.Update and
 * leaves the screen.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Graphics;

using VELSANIA.UI.Main;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Common.Controls.ViewPagerIndicator;
using Android.Support.V4.View;
using Android.Support.V4.Content;
using android.slidingmenu.lib;

using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Resources.Strings;
using VELSANIA.Core;
using VELSANIA.UI;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.History.UI
{
    /// <summary>
    /// Hosts the tab indicator and the pager and keeps Settings.HistoryMode in step with the page
    /// index: a page selection stores its position there, and the starting page is read back from
    /// it.
    /// </summary>
    public class HistoryIntervalFragment : BaseFragment
    {
        /// <summary>
        /// These keys serve both the constructor's Arguments bundle and the saved-state bundle.
        /// </summary>
        private const string LOCATIONID = "LocationId";
        private const string SAVEDEVENTLISTENERID = "SavedEventListenerId";

        private TabPageIndicator mIndicator;
        private ViewPager mPager;
        private IntervalTabAdapter mPagerAdapter;
        private OnPageChangeEventDispatcher mPageChangeEvent;

        private HistoryController mController;

        private string mLocationId;
        /// <summary>
        /// Copied from the adapter when state is saved so that it survives recreation; zero means
        /// no listener id has been taken yet, because the pages only reuse ids above zero.
        /// </summary>
        private int mSavedEventListenerId = 0;

        /// <summary>
        /// True when the controller reports a current batch for this location; together with
        /// mIsVelraRix it decides whether the batch tab exists.
        /// </summary>
        private bool mHasBatch = false;
        private bool mIsVelraRix = false;

        /// <summary>
        /// Parameterless form used when Android recreates the fragment; it starts with an empty
        /// location id, which OnCreate replaces when the saved bundle holds one.
        /// </summary>
        public HistoryIntervalFragment() : this(string.Empty)
        {
        }

        /// <summary>
        /// Sets the BaseFragment presentation flags, then stores the location id in the field and
        /// in Arguments, together with the starting listener id of zero.
        /// </summary>
        public HistoryIntervalFragment(string locationId)
            : base()
        {
            HasLeftMenu = false;
            HasRightMenu = false;
            HasTitle = true;
            IsContentFragment = true;

            mLocationId = locationId;

            Arguments = new Bundle();
            Arguments.PutString(LOCATIONID, mLocationId);
            Arguments.PutInt(SAVEDEVENTLISTENERID, mSavedEventListenerId);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // On recreation, the saved bundle overrides the constructor's values; each key is read
            // only if present, so a partial bundle keeps the defaults.
            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey(LOCATIONID))
                {
                    mLocationId = savedInstanceState.GetString(LOCATIONID);
                }
                if (savedInstanceState.ContainsKey(SAVEDEVENTLISTENERID))
                {
                    mSavedEventListenerId = savedInstanceState.GetInt(SAVEDEVENTLISTENERID);
                }
            }

            // A new controller is created on each creation, and the same instance goes to the
            // adapter and to both pages, so all of them edit one Settings object.
            mController = new HistoryController();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup viewGroup, Bundle bundle)
        {
            // Inflates through BaseFragment.CreateView and keeps the indicator and the pager,
            // because OnActivityCreated wires them together.
            View view = CreateView(inflater, viewGroup, bundle, Resource.Layout.history_interval_view);
            mIndicator = (TabPageIndicator)view.FindViewById(Resource.Id.HistoryInterval_TabIndicator);
            mPager = view.FindViewById<ViewPager>(Resource.Id.HistoryInterval_Pager);

            InitializeTitleBar();

            return view;
        }

        private void InitializeTitleBar()
        {
            // The save action added here is handled by OnSaveInputClicked, which commits the
            // settings and pops this fragment.
            TitleBarTitle = HistoryStrings.HistoryRangeScreen_Title;
            TitleBarIcon = Resource.Drawable.ic_menu_history;
            TitleBarView.AddActionItem(Resource.Id.Save_Input, Resource.Drawable.ic_menu_save, VELSANIA.Core.Resources.Strings.Strings.SetInput_SaveInput, OnSaveInputClicked);
        }

        public override void OnActivityCreated(Bundle p0)
        {
            base.OnActivityCreated(p0);
            // The adapter is built here, after the views exist, and it receives the shared
            // controller and the location so that its pages edit the same Settings.
            mPagerAdapter = new IntervalTabAdapter(Context, mController, mLocationId);
            mPager.Adapter = mPagerAdapter;
            mIndicator.SetViewPager(mPager);

            // The page-change dispatcher is attached to the indicator, which was bound to the
            // pager just above; HandlePageSelected then keeps HistoryMode equal to the selected
            // page index.
            mPageChangeEvent = new OnPageChangeEventDispatcher();
            mPageChangeEvent.PageSelected += HandlePageSelected;
            mIndicator.SetOnPageChangeListener(mPageChangeEvent);

            // When only the date page exists (IsVelraRixApp is true or there is no batch), the
            // stored mode is forced to Interval before it is used as the starting page index.
            mHasBatch = (mController.GetCurrentBatch(mLocationId) != null);
            mIsVelraRix = CoreManager.Instance.IsVelraRixApp();
            if (mIsVelraRix || (!mHasBatch))
            {
                mController.Settings.HistoryMode = (int)HistoryMode.Interval;
            }

            // HistoryMode serves as the page index here; passing false jumps to the page without
            // the scroll animation.
            mPager.SetCurrentItem(mController.Settings.HistoryMode, false);
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Hides any soft keyboard left open by the page's input fields when this screen leaves
            // the foreground.
            ParentActivity.HideSoftKeyboard(View);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // The adapter's id, which its SaveState fills in, replaces the field's value when an
            // adapter exists; both keys are written even when there is no adapter.
            base.OnSaveInstanceState(outState);
            if (mPagerAdapter != null)
            {
                mSavedEventListenerId = mPagerAdapter.SavedEventListenerId;
            }
            outState.PutString(LOCATIONID, mLocationId);
            outState.PutInt(SAVEDEVENTLISTENERID, mSavedEventListenerId);
        }

        /// <summary>
        /// Stores the new page index as the history mode and re-initializes that page with
        /// isUpdateSetting true, so the range type is recomputed from Settings for the page now
        /// shown.
        /// </summary>
        private void HandlePageSelected(int position)
        {
            mController.Settings.HistoryMode = position;
            var viewPager = mPagerAdapter.GetView(position);
            viewPager.InitializeSetting(mController, mLocationId, true);
        }

        /// <summary>
        /// Makes the custom range type match the active mode before committing. In CurrentBatch
        /// mode a plain CUSTOM becomes BATCH_CUSTOM_NO_SAVE; in any other mode either batch custom
        /// type becomes CUSTOM. Preset types such as TODAY pass through unchanged.
        /// </summary>
        private void OnSaveInputClicked(object sender, EventArgs e)
        {
            if (mController.Settings.HistoryMode == (int)HistoryMode.CurrentBatch)
            {
                if (mController.Settings.HistoryType == (int)HistoryController.RangeType.CUSTOM)
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.BATCH_CUSTOM_NO_SAVE;
                }
            }
            else
            {
                if (mController.Settings.HistoryType == (int)HistoryController.RangeType.BATCH_CUSTOM_NO_SAVE || mController.Settings.HistoryType == (int)HistoryController.RangeType.BATCH_CUSTOM)
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.CUSTOM;
                }
            }
            // Update runs only after the type adjustment, and then the fragment pops itself off
            // the back stack.
            mController.Settings.Update();
            base.PopBackStack();
        }

        #region IntervalTabAdapter
        /// <summary>
        /// Supplies one or two pages and their tab titles. Each page view is created once and
        /// cached, so the pager's destroy and instantiate cycles reuse the same instances and keep
        /// their field values and listener ids.
        /// </summary>
        public class IntervalTabAdapter : PagerAdapter, ITitleProvider
        {
            /// <summary>
            /// Page counts for the two-tab layout and for the date-only layout; Count chooses
            /// between them with the same test that the constructor uses to build mTitles.
            /// </summary>
            private const int TAB_COUNT = 2;
            private const int TAB_NOBATCH_COUNT = 1;

            private string[] mTitles;
            private Context mContext;
            private HistoryController mController;
            private string mLocationId;

            private HistoryIntervalBatchView mBatchView;
            private HistoryIntervalDateView mDateView;

            private bool mHasBatch = false;
            private bool mIsVelraRix = false;

            /// <summary>
            /// Filled from a page in SaveState; a positive value is given to a newly created batch
            /// view so that it re-registers under the same id.
            /// </summary>
            public int SavedEventListenerId
            {
                get;
                set;
            }
            /// <summary>
            /// Decides the tabs once. When IsVelraRixApp is true or there is no current batch, the
            /// only title is Days; otherwise the titles are Batch then Days. Neither flag changes
            /// later, so the length of mTitles always equals Count.
            /// </summary>
            public IntervalTabAdapter(Context context, HistoryController controller, string locationId)
            {
                mContext = context;
                mController = controller;
                mLocationId = locationId;
                mHasBatch = (controller.GetCurrentBatch(locationId) != null);
                mIsVelraRix = CoreManager.Instance.IsVelraRixApp();
                if (mIsVelraRix)
                {
                    mTitles = new string[] { HistoryStrings.HistoryIntervalView_RangeType_Days };
                }
                else
                {
                    if (mHasBatch)
                    {
                        mTitles = new string[] { HistoryStrings.HistoryIntervalView_RangeType_Batch, HistoryStrings.HistoryIntervalView_RangeType_Days };
                    }
                    else
                    {
                        mTitles = new string[] { HistoryStrings.HistoryIntervalView_RangeType_Days };
                    }
                }
            }

            /// <summary>
            /// Position 0 maps to the batch view and any other position maps to the date view; each
            /// is created on first request. Only the batch view receives a positive
            /// SavedEventListenerId when it is created.
            /// </summary>
            public IHistoryIntervalPageView GetView(int position)
            {
                IHistoryIntervalPageView view;

                if (position == 0)
                {
                    if (mBatchView == null)
                    {
                        mBatchView = new HistoryIntervalBatchView(mContext, null);
                        if (SavedEventListenerId > 0)
                        {
                            mBatchView.SavedEventListenerId = SavedEventListenerId;
                        }
                    }
                    view = mBatchView;
                }
                else
                {
                    if (mDateView == null)
                    {
                        mDateView = new HistoryIntervalDateView(mContext, null);
                    }
                    view = mDateView;
                }

                return view;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup pager, int position)
            {
                // In the single-page layout, the only position, 0, is redirected to the date view.
                // Passing false fills the page from Settings without rewriting HistoryType.
                IHistoryIntervalPageView tab = ((mIsVelraRix) || (!mHasBatch)) ? GetView(1) : GetView(position);
                tab.InitializeSetting(mController, mLocationId, false);

                // The view is both added to the pager and returned as the page key, which is why
                // IsViewFromObject compares by reference.
                var view = (View)tab;
                pager.AddView(view);

                return view;
            }

            public override void DestroyItem(ViewGroup collection, int position, Java.Lang.Object view)
            {
                // Removes the view from the pager but keeps the cached instance, so
                // InstantiateItem can add the same view again later.
                collection.RemoveView((View)view);
            }

            public override bool IsViewFromObject(View view, Java.Lang.Object obj)
            {
                return view == obj;
            }

            public override int Count
            {
                get
                {
                    if (mIsVelraRix || (!mHasBatch))
                    {
                        return TAB_NOBATCH_COUNT;
                    }
                    else
                    {
                        return TAB_COUNT;
                    }
                }
            }

            public override void RestoreState(IParcelable p0, Java.Lang.ClassLoader p1)
            {
            }

            public override IParcelable SaveState()
            {
                // Serves only to capture a listener id: the batch view's id is taken when that
                // view exists, and otherwise the date view's id. Returning null means the pager
                // gets no parcel to keep.
                if (mBatchView != null)
                {
                    SavedEventListenerId = mBatchView.SavedEventListenerId;
                }
                else if (mDateView != null)
                {
                    SavedEventListenerId = mDateView.SavedEventListenerId;
                }
                return null;
            }

            #region ITitleProvider
            public string GetTitle(int position)
            {
                
                // Reads mTitles directly, so with one tab only position 0 is a valid index.
                return mTitles[position];
            }
            #endregion
        }
        #endregion

        #region HistoryIntervalBatchView
        /// <summary>
        /// Batch-relative range page: preset rows set HistoryType, and the days-back and day-number
        /// fields open numeric input screens whose day-number bounds come from the current batch.
        /// </summary>
        public class HistoryIntervalBatchView : RelativeLayout, IHistoryIntervalPageView, BaseInputFragment.IBaseInputListener
        {
            private Context mContext;
            private HistoryController mController;
            private string mLocationId;

            /// <summary>
            /// The batch for mLocationId, looked up only when the location changes; while it is
            /// null, InitializeSetting leaves both the page and the settings untouched.
            /// </summary>
            private BatchesCacheTable mCurrentBatch = null;
            /// <summary>
            /// The current batch's day number, passed to ParseBatchMode; it stays 0 when no batch
            /// was found.
            /// </summary>
            private int mCurrentBatchDayNumber = 0;

            private View mView;
            private TextView mTxtSelectedRange;

            private EditText mTxtDaysBack;
            private EditText mTxtDayNumber;

            /// <summary>
            /// The id under which this view is registered with FragmentsEventManager; it stays 0
            /// until the first input screen opens, unless the adapter supplies a positive id first.
            /// </summary>
            public int SavedEventListenerId
            {
                get;
                set;
            }
            public HistoryIntervalBatchView(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
                Initialize(context);
            }

            public HistoryIntervalBatchView(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
            {
                Initialize(context);
            }

            /// <summary>
            /// Inflates the layout into this RelativeLayout, sets each label from HistoryStrings
            /// and wires the click handlers; those handlers read mController, which
            /// InitializeSetting sets.
            /// </summary>
            private void Initialize(Context context)
            {
                mContext = context;
                mView = LayoutInflater.From(context).Inflate(Resource.Layout.history_interval_batch_view, this, true);

                var txtSelectionTitle = (TextView)mView.FindViewById(Resource.Id.history_interval_section_selection_label);
                txtSelectionTitle.Text = HistoryStrings.HistoryIntervalView_Section_Selection;

                var txtRange = (TextView)mView.FindViewById(Resource.Id.history_interval_lbl_range_label);
                txtRange.Text = HistoryStrings.HistoryRangeScreen_Lbl_RangeValue + ":";

                var txtPresetTitle = (TextView)mView.FindViewById(Resource.Id.history_interval_section_presets_label);
                txtPresetTitle.Text = HistoryStrings.HistoryIntervalView_Section_Presets;

                var txtToday = (TextView)mView.FindViewById(Resource.Id.history_interval_today_label);
                txtToday.Text = HistoryStrings.HistoryIntervalView_IntervalType_Today;

                var txtLastWeek = (TextView)mView.FindViewById(Resource.Id.history_interval_lastweek_label);
                txtLastWeek.Text = HistoryStrings.HistoryIntervalView_IntervalType_LastWeek;

                var txtLast2Weeks = (TextView)mView.FindViewById(Resource.Id.history_interval_last2weeks_label);
                txtLast2Weeks.Text = HistoryStrings.HistoryIntervalView_IntervalType_LastTwoWeek;

                var txtEntireBatch = (TextView)mView.FindViewById(Resource.Id.history_interval_entirebatch_label);
                txtEntireBatch.Text = HistoryStrings.HistoryIntervalView_IntervalType_Batch;

                var txtCustomTitle = (TextView)mView.FindViewById(Resource.Id.history_interval_section_custom_label);
                txtCustomTitle.Text = HistoryStrings.HistoryIntervalView_Section_Custom;

                var txtDayNumber = (TextView)mView.FindViewById(Resource.Id.history_interval_daynumber_label);
                txtDayNumber.Text = HistoryStrings.HistoryIntervalView_DayNumber_Text;

                var txtDaysBack = (TextView)mView.FindViewById(Resource.Id.history_interval_daysback_label);
                txtDaysBack.Text = HistoryStrings.HistoryIntervalView_DaysBack_Text;

                mTxtSelectedRange = mView.FindViewById<TextView>(Resource.Id.history_interval_batch_selectedrange);
                mTxtDaysBack = mView.FindViewById<EditText>(Resource.Id.history_interval_txt_batch_daysback);
                mTxtDayNumber = mView.FindViewById<EditText>(Resource.Id.history_interval_txt_batch_daynumber);

                var today = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_batch_today);
                var lastWeek = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_batch_lastweek);
                var last2Weeks = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_batch_last2weeks);
                var entireBatch = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_batch_entirebatch);
                // Each preset stores its RangeType and then re-runs InitializeSetting with the
                // stored controller and location, which re-derives the batch values and refreshes
                // the labels.
                today.Click += (object sender, EventArgs e) =>
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.TODAY;
                    InitializeSetting();
                };
                lastWeek.Click += (object sender, EventArgs e) =>
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.LAST_WEEK;
                    InitializeSetting();
                };
                last2Weeks.Click += (object sender, EventArgs e) =>
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.LAST_TWO_WEEKS;
                    InitializeSetting();
                };
                entireBatch.Click += (object sender, EventArgs e) =>
                {
                    // The whole-batch preset is stored as BATCH_CUSTOM, which the label switch
                    // below formats with days back and day number.
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.BATCH_CUSTOM;
                    InitializeSetting();
                };

                // Opens a numeric input limited to 1 through 999; a stored 0 is offered as 1
                // because 0 is below that minimum.
                mTxtDaysBack.Click += (object sender, EventArgs e) =>
                {
                    int minValue = 1;
                    int maxValue = 999;

                    int currentValue = mController.Settings.BatchDaysBack;
                    if (currentValue == 0)
                    {
                        currentValue = 1;
                    }
                    var fragment = NumericInputFragment.NewInstance(currentValue, minValue, maxValue, HistoryStrings.HistoryIntervalView_DaysBack_Unit, false, currentValue, 0);
                    fragment.TitleBarTitle = HistoryStrings.HistoryIntervalView_DaysBack_Text;
                    fragment.Description = HistoryStrings.HistoryIntervalView_DaysBack_Description;
                    // If an id already exists, this view re-registers under it; otherwise it
                    // registers, receives a new id and keeps it. Either way the input fragment
                    // gets the same id, and OnSaveClicked below handles its result.
                    if (SavedEventListenerId > 0)
                    {
                        FragmentsEventManager.Instance.RegisterTargetListener(SavedEventListenerId, this);
                        fragment.SavedEventListenerId = SavedEventListenerId;
                    }
                    else
                    {
                        fragment.SavedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
                        SavedEventListenerId = fragment.SavedEventListenerId;
                    }
                    
                    // The input screen is added to the back stack, and OnSaveClicked pops it after
                    // storing the value.
                    AppState.Instance.CurrentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.addToBackStack);
                };

                mTxtDayNumber.Click += (object sender, EventArgs e) =>
                {
                    // Bounds come from GetMinDayNumber and GetMaxDayNumber for the current batch,
                    // the same bounds InitializeSetting clamps to; the listener id follows the
                    // same reuse rule as the days-back field.
                    var fragment = NumericInputFragment.NewInstance(mController.Settings.BatchDayNumber, HistoryController.GetMinDayNumber(mCurrentBatch), HistoryController.GetMaxDayNumber(mCurrentBatch), HistoryStrings.HistoryIntervalView_DayyNumber_Unit, false, mController.Settings.BatchDayNumber, 0);
                    fragment.TitleBarTitle = HistoryStrings.HistoryIntervalView_DayNumber_Text;
                    fragment.Description = HistoryStrings.HistoryIntervalView_DayyNumber_Description;
                    if (SavedEventListenerId > 0)
                    {
                        FragmentsEventManager.Instance.RegisterTargetListener(SavedEventListenerId, this);
                        fragment.SavedEventListenerId = SavedEventListenerId;
                    }
                    else
                    {
                        fragment.SavedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
                        SavedEventListenerId = fragment.SavedEventListenerId;
                    }
                    AppState.Instance.CurrentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.addToBackStack);
                };
            }

            public void InitializeSetting()
            {
                // Refreshes with the stored controller and location and lets the parsed range type
                // overwrite HistoryType.
                InitializeSetting(mController, mLocationId, true);
            }

            public void InitializeSetting(HistoryController controller, string locationId, bool isUpdateSetting)
            {
                if (mController != controller)
                {
                    mController = controller;
                }

                // The batch lookup runs only when the location differs from the stored one; since
                // mLocationId starts null, a null location on the first call skips the lookup and
                // leaves mCurrentBatch null.
                if (mLocationId != locationId)
                {
                    mLocationId = locationId;
                    mCurrentBatch = controller.GetCurrentBatch(locationId);
                    if (mCurrentBatch != null)
                    {
                        mCurrentBatchDayNumber = mCurrentBatch.DayNo;
                    }
                }

                if (mCurrentBatch != null)
                {
                    HistorySetting setting = controller.Settings;
                    HistoryController.RangeType rangeType;
                    int daysBack;
                    int dayNumber;
                    // ParseBatchMode derives the range type, days back and day number from
                    // Settings and the batch's day number. HistoryType is overwritten only when
                    // isUpdateSetting is true, but the two numbers are always written back.
                    HistoryController.ParseBatchMode(setting, mCurrentBatchDayNumber, out rangeType, out daysBack, out dayNumber);
                    if (isUpdateSetting)
                    {
                        setting.HistoryType = (int)rangeType;
                    }
                    setting.BatchDayNumber = dayNumber;
                    setting.BatchDaysBack = daysBack;
                    int minDayNumber = HistoryController.GetMinDayNumber(mCurrentBatch);
                    int maxDayNumber = HistoryController.GetMaxDayNumber(mCurrentBatch);

                    // Keeps the day number inside the batch's bounds; for example, with bounds 1
                    // and 20, a parsed 25 becomes 20 and a parsed 0 becomes 1.
                    if (setting.BatchDayNumber < minDayNumber)
                    {
                        setting.BatchDayNumber = minDayNumber;
                    }

                    if (setting.BatchDayNumber > maxDayNumber)
                    {
                        setting.BatchDayNumber = maxDayNumber;
                    }

                    // rangeValue stays empty for any type not listed in the switch, so the header
                    // then shows the batch format with an empty value.
                    string range = HistoryStrings.HistoryRangeScreen_Lbl_RangeValue_Batch;
                    string rangeValue = string.Empty;
                    switch (setting.HistoryType)
                    {
                        case (int)HistoryController.RangeType.TODAY:
                            rangeValue = HistoryStrings.HistoryIntervalView_IntervalType_Today;
                            break;

                        case (int)HistoryController.RangeType.LAST_WEEK:
                            rangeValue = HistoryStrings.HistoryIntervalView_IntervalType_LastWeek;
                            break;

                        case (int)HistoryController.RangeType.LAST_TWO_WEEKS:
                            rangeValue = HistoryStrings.HistoryIntervalView_IntervalType_LastTwoWeek;
                            break;

                        case (int)HistoryController.RangeType.BATCH_CUSTOM_NO_SAVE:
                        case (int)HistoryController.RangeType.BATCH_CUSTOM:
                            // Both batch custom types show days back and day number through the
                            // DaysBack format.
                            rangeValue = string.Format(HistoryStrings.HistoryRangeScreen_Lbl_RangeValue_DaysBack, setting.BatchDaysBack, setting.BatchDayNumber);
                            break;
                    }

                    // The text updates are posted to the view's message queue, so they run later
                    // on the UI thread rather than inside this call; a negative days-back value
                    // shows as an empty field.
                    Post(() =>
                    {
                        mTxtDaysBack.Text = (mController.Settings.BatchDaysBack < 0) ? string.Empty : mController.Settings.BatchDaysBack.ToString();
                        mTxtDayNumber.Text = mController.Settings.BatchDayNumber.ToString();
                        mTxtSelectedRange.Text = string.Format(range, rangeValue);
                    });
                }
            }

            #region IBaseInputListener
            /// <summary>
            /// Any numeric result sets the type to BATCH_CUSTOM_NO_SAVE. The field to update is
            /// chosen by comparing the input fragment's title with the texts assigned when it was
            /// opened; if neither matches, only the type changes. The method then refreshes the
            /// page and pops the input screen.
            /// </summary>
            public void OnSaveClicked(object sender, BaseInputFragment.SetpointEventArgs e)
            {
                NumericInputFragment fragment = sender as NumericInputFragment;
                mController.Settings.HistoryType = (int)HistoryController.RangeType.BATCH_CUSTOM_NO_SAVE;
                if (fragment.TitleBarTitle.Equals(HistoryStrings.HistoryIntervalView_DayNumber_Text))
                {
                    mController.Settings.BatchDayNumber = (int)fragment.Value;
                }
                else if (fragment.TitleBarTitle.Equals(HistoryStrings.HistoryIntervalView_DaysBack_Text))
                {
                    mController.Settings.BatchDaysBack = (int)fragment.Value;
                }
                InitializeSetting();
                AppState.Instance.CurrentActivity.PopBackStack();
            }
            #endregion
        }
        #endregion

        #region HistoryIntervalDateView
        /// <summary>
        /// Calendar-date range page: preset rows set HistoryType, and the custom row opens a
        /// date-range input; the header shows DateCustomFrom and DateCustomTo.
        /// </summary>
        public class HistoryIntervalDateView : RelativeLayout, IHistoryIntervalPageView, BaseInputFragment.IBaseInputListener
        {
            private Context mContext;
            private HistoryController mController;
            private string mLocationId;

            /// <summary>
            /// The current batch's day number, passed to ParseDateMode; it stays 0 when no batch is
            /// found, and it keeps its previous value if a later location has no batch.
            /// </summary>
            private int mCurrentBatchDayNumber = 0;

            private View mView;
            private TextView mTxtSelectedRange;

            public int SavedEventListenerId
            {
                get;
                set;
            }

            public HistoryIntervalDateView(Context context, IAttributeSet attrs)
                : base(context, attrs)
            {
                Initialize(context);
            }

            public HistoryIntervalDateView(Context context, IAttributeSet attrs, int defStyle)
                : base(context, attrs, defStyle)
            {
                Initialize(context);
            }

            /// <summary>
            /// Inflates the date layout, sets its labels and wires the five rows in the same way as
            /// the batch page, with an extra last-month preset.
            /// </summary>
            private void Initialize(Context context)
            {
                mContext = context;
                mView = LayoutInflater.From(context).Inflate(Resource.Layout.history_interval_date_view, this, true);

                var txtSelectionTitle = (TextView)mView.FindViewById(Resource.Id.history_interval_section_selection_label);
                txtSelectionTitle.Text = HistoryStrings.HistoryIntervalView_Section_Selection;

                var txtRange = (TextView)mView.FindViewById(Resource.Id.history_interval_lbl_range_label);
                txtRange.Text = HistoryStrings.HistoryRangeScreen_Lbl_RangeValue + ":";

                var txtPresetTitle = (TextView)mView.FindViewById(Resource.Id.history_interval_section_presets_label);
                txtPresetTitle.Text = HistoryStrings.HistoryIntervalView_Section_Presets;

                var txtToday = (TextView)mView.FindViewById(Resource.Id.history_interval_today_label);
                txtToday.Text = HistoryStrings.HistoryIntervalView_IntervalType_Today;

                var txtLastWeek = (TextView)mView.FindViewById(Resource.Id.history_interval_lastweek_label);
                txtLastWeek.Text = HistoryStrings.HistoryIntervalView_IntervalType_LastWeek;

                var txtLast2Weeks = (TextView)mView.FindViewById(Resource.Id.history_interval_last2weeks_label);
                txtLast2Weeks.Text = HistoryStrings.HistoryIntervalView_IntervalType_LastTwoWeek;

                var txtLastMonth = (TextView)mView.FindViewById(Resource.Id.history_interval_lastmonth_label);
                txtLastMonth.Text = HistoryStrings.HistoryIntervalView_IntervalType_LastMonth;

                var txtCustomDates = (TextView)mView.FindViewById(Resource.Id.history_interval_customdates_label);
                txtCustomDates.Text = HistoryStrings.HistoryIntervalView_IntervalType_Custom;

                mTxtSelectedRange = mView.FindViewById<TextView>(Resource.Id.history_interval_date_selectedrange);

                var today = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_date_today);
                var lastWeek = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_date_lastweek);
                var last2Weeks = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_date_last2weeks);
                var lastMonth = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_date_lastmonth);
                var custom = mView.FindViewById<LinearLayout>(Resource.Id.history_interval_date_customdates);
                today.Click += (object sender, EventArgs e) =>
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.TODAY;
                    InitializeSetting();
                };
                lastWeek.Click += (object sender, EventArgs e) =>
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.LAST_WEEK;
                    InitializeSetting();
                };
                last2Weeks.Click += (object sender, EventArgs e) =>
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.LAST_TWO_WEEKS;
                    InitializeSetting();
                };
                lastMonth.Click += (object sender, EventArgs e) =>
                {
                    mController.Settings.HistoryType = (int)HistoryController.RangeType.LAST_MONTH;
                    InitializeSetting();
                };
                custom.Click += (object sender, EventArgs e) =>
                {
                    // The picker allows dates from five years before now to one day after now and
                    // starts from the stored custom range; that range is passed both as the
                    // starting values and again as the two later arguments.
                    var dateStart = DateTimeOffset.Now.AddYears(-5);
                    var dateEnd = DateTimeOffset.Now.AddDays(1);
                    var dateFrom = new DateTimeOffset(mController.Settings.DateCustomFrom);
                    var dateTo = new DateTimeOffset(mController.Settings.DateCustomTo);
                    var fragment = DateTimeRangeInputFragment.NewInstance(dateFrom, dateTo, dateStart, dateEnd,
                        new DateTimeOffset(mController.Settings.DateCustomFrom), new DateTimeOffset(mController.Settings.DateCustomTo),
                        false, DateTimeRangeInputFragment.OperateType.FronAndTo);
                    fragment.TitleBarTitle = HistoryStrings.HistoryIntervalView_IntervalType_Custom;
                    fragment.Description = HistoryStrings.HistoryIntervalView_CustomDate_Description;
                    // Same listener id reuse rule as on the batch page: re-register under an
                    // existing id, or register once and keep the new id.
                    if (SavedEventListenerId > 0)
                    {
                        FragmentsEventManager.Instance.RegisterTargetListener(SavedEventListenerId, this);
                        fragment.SavedEventListenerId = SavedEventListenerId;
                    }
                    else
                    {
                        fragment.SavedEventListenerId = FragmentsEventManager.Instance.RegisterTargetListener(this);
                        SavedEventListenerId = fragment.SavedEventListenerId;
                    }
                    AppState.Instance.CurrentActivity.SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.addToBackStack);
                };
            }

            public void InitializeSetting()
            {
                InitializeSetting(mController, mLocationId, true);
            }

            /// <summary>
            /// Unlike the batch page, this runs whether or not a batch exists. ParseDateMode turns
            /// Settings into a range type plus start and end dates, and those dates are written to
            /// the custom fields even for preset types.
            /// </summary>
            public void InitializeSetting(HistoryController controller, string locationId, bool isUpdateSetting)
            {
                if (mController != controller)
                {
                    mController = controller;
                }

                if (mLocationId != locationId)
                {
                    mLocationId = locationId;
                    var currentBatch = controller.GetCurrentBatch(locationId);
                    if (currentBatch != null)
                    {
                        mCurrentBatchDayNumber = currentBatch.DayNo;
                    }
                }

                HistorySetting setting = controller.Settings;
                HistoryController.RangeType rangeType;
                DateTime startDate;
                DateTime endDate;
                HistoryController.ParseDateMode(setting, mCurrentBatchDayNumber, out rangeType, out startDate, out endDate);
                if (isUpdateSetting)
                {
                    setting.HistoryType = (int)rangeType;
                }
                setting.DateCustomFrom = startDate;
                setting.DateCustomTo = endDate;

                string dateFormat = "{0} - {1}";
                // Shows both ends of the range with the current culture's general short date and
                // time pattern; the text is set directly here rather than posted.
                mTxtSelectedRange.Text = string.Format(dateFormat, mController.Settings.DateCustomFrom.ToString("g"), mController.Settings.DateCustomTo.ToString("g"));
            }

            #region IBaseInputListener
            /// <summary>
            /// Takes the DateTime part of both ends and marks the range as CUSTOM, then re-parses
            /// through InitializeSetting. The back stack is popped only when a current activity
            /// exists.
            /// </summary>
            public void OnSaveClicked(object sender, BaseInputFragment.SetpointEventArgs e)
            {
                DateTimeRangeInputFragment fragment = sender as DateTimeRangeInputFragment;
                mController.Settings.DateCustomFrom = fragment.Value.Item1.DateTime;
                mController.Settings.DateCustomTo = fragment.Value.Item2.DateTime;
                mController.Settings.HistoryType = (int)HistoryController.RangeType.CUSTOM;

                InitializeSetting();

                if (AppState.Instance.CurrentActivity != null)
                {
                    AppState.Instance.CurrentActivity.PopBackStack();
                }
            }
            #endregion
        }

        #endregion

        #region IHistoryIntervalPageView
        /// <summary>
        /// The interface through which the adapter and the fragment refresh either page; the
        /// parameterless overload reuses the page's stored controller and location and lets the
        /// parsed range type update HistoryType.
        /// </summary>
        public interface IHistoryIntervalPageView
        {
            void InitializeSetting();
            void InitializeSetting(HistoryController controller, string locationId, bool isUpdateSetting);
        }
        #endregion
    }
}
