/*
 * Shows a date-picking dialog whose value is a DateTime tick count, reports the chosen date to the
 * target fragment through IDateInputDialogListener, then dismisses itself. NewInstance packs the
 * initial ticks, the optional start-count ticks and the shared dialog and row arguments into the
 * Arguments bundle, and OnCreate reads them back, preferring saved state. OnCreateDialog inflates
 * the layout and Initialize configures the buttons and both pickers. OnResume applies the title
 * and platform styling and wires the buttons, which OnPause unwires. Either picker reports changes
 * to OnDateChanged, which updates Value and, on newer platforms without a start count, confirms at
 * once without a button press.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Graphics;
using Android.Widget;


namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    public class DateInputDialogFragment : BaseInputDialogFragment, DatePicker.IOnDateChangedListener
    {
        #region Interface
        /// <summary>
        /// Implemented by the target fragment, which OnCreate casts to this type. Position, section
        /// and row come back unchanged from the arguments so the receiver can tell which input the
        /// result belongs to; it reads the date from the dialog's Value.
        /// </summary>
        public interface IDateInputDialogListener
        {
            void DateInputDialogPositiveClick(int position, int section, int row, DateInputDialogFragment dialog);
            void DateInputDialogNegativeClick(int position, int section, int row, DateInputDialogFragment dialog);
        }
        #endregion

        #region Static const
        /// <summary>
        /// Each key holds DateTime ticks as a long, in both Arguments and saved state.
        /// </summary>
        protected static readonly string PARAMS_OLD_VALUE = "OldValue";
        protected static readonly string PARAMS_VALUE = "Value";
        protected static readonly string PARAMS_START_COUNT = "StartCount";
        #endregion

        #region Fields
        IDateInputDialogListener mListener;
        TextView mTitleTextView;
        ImageView mTitleImage;
        LinearLayout mDayNamePanel;
        Button mButton1;
        Button mButton2;
        DatePicker mDatePickerSpinner;
        DatePicker mDatePickerCalendar;

        /// <summary>
        /// Snapshot of Value taken in Initialize. OnDateChanged takes its time of day from here, so
        /// a picked date keeps the hour and minute of the value the dialog opened with.
        /// </summary>
        DateTime mDateTimeValue;
        long mOldValue;
        /// <summary>
        /// Ticks of the day that counting starts from. When set, the title shows the day difference
        /// and the positive button is kept (see Initialize).
        /// </summary>
        long? mStartCountDay = null;


        /// <summary>
        /// When true, any date change confirms and dismisses the dialog at once; computed at the
        /// end of Initialize.
        /// </summary>
        bool mIsImmediateCloseDialog = false;
        #endregion region

        #region Properties
        public string ContentDescriptionId { get; set; }

        /// <summary>
        /// Selected date as DateTime ticks, updated by OnDateChanged and read by the listener after
        /// a confirmation.
        /// </summary>
        public long Value { get; private set; }
        #endregion

        #region UI Update Methods
        protected void UpdateUiTitleText()
        {
            // Skipped unless the fragment is resumed; OnResume calls this again, so the text is
            // applied once the view is live.
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (mStartCountDay.HasValue)
                    {
                        // Both sides are cut to midnight before subtracting, so the count is in
                        // whole days: a start of 1 March 18:00 and a value of 11 March 09:00 give
                        // diffDate.Days of 10, and a value before the start gives a negative
                        // count.
                        var startDate = new DateTime(mStartCountDay.Value).Date;
                        var endDate = new DateTime(Value).Date;
                        var diffDate = endDate - startDate;


                        this.mTitleTextView.Text = string.Format("{0} ({1} {2})", GetTitle(Activity), Core.Resources.Strings.Strings.DateInputDialog_Day, diffDate.Days.ToString());
                    }
                    else
                    {
                        this.mTitleTextView.Text = GetTitle(Activity);
                    }
                }
            });
        }

        void UpdateUiTitleImageResource()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // -1 means no icon, so the image view is collapsed rather than left empty.
                    if (this.mTitleImageResource != -1)
                    {
                        this.mTitleImage.Visibility = ViewStates.Visible;
                        this.mTitleImage.SetImageResource(this.mTitleImageResource);
                    }
                    else
                    {
                        this.mTitleImage.Visibility = ViewStates.Gone;
                    }
                }
            });
        }
        #endregion

        #region New Instance
        public static DateInputDialogFragment NewInstance(long? oldValue, int position, int sectionIndex, int rowIndex, long? startCountTick, string titleText, string positiveButtonText, string negativeButtonText)
        {
            DateInputDialogFragment fragment = new DateInputDialogFragment();

            // With no old value the dialog starts on today at midnight, since DateTime.Today has a
            // zero time of day.
            long value = oldValue ?? DateTime.Today.Ticks;

            Bundle args = new Bundle();
            // Both helpers add to the bundle and return that same bundle, so the reassignments
            // only chain the calls.
            args = AppendDialogArgument(args, titleText, positiveButtonText, negativeButtonText, null);
            args = AppendInputArgument(args, position, sectionIndex, rowIndex);
            args.PutLong(PARAMS_VALUE, value);
            args.PutLong(PARAMS_OLD_VALUE, value);
            if (startCountTick.HasValue)
            {
                // The key is written only when a start exists; OnCreate uses ContainsKey to tell
                // an absent start from a zero one.
                args.PutLong(PARAMS_START_COUNT, startCountTick.Value);
            }

            fragment.Arguments = args;
            return fragment;
        }
        #endregion region

        #region Fragment LifeCycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The target fragment must implement IDateInputDialogListener; the direct cast throws
            // InvalidCastException for any other type.
            this.mListener = (IDateInputDialogListener)TargetFragment;
            // Saved state wins over Arguments so a date picked before a configuration change is
            // not reset to the initial one.
            if (savedInstanceState != null)
            {
                this.Value = savedInstanceState.GetLong(PARAMS_VALUE);
                this.mOldValue = savedInstanceState.GetLong(PARAMS_OLD_VALUE);
                if (savedInstanceState.ContainsKey(PARAMS_START_COUNT))
                {
                    this.mStartCountDay = new Nullable<long>(savedInstanceState.GetLong(PARAMS_START_COUNT));
                }
            }
            else
            {
                this.Value = Arguments.GetLong(PARAMS_VALUE);
                this.mOldValue = Arguments.GetLong(PARAMS_OLD_VALUE);
                if (Arguments.ContainsKey(PARAMS_START_COUNT))
                {
                    this.mStartCountDay = new Nullable<long>(Arguments.GetLong(PARAMS_START_COUNT));
                }
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutLong(PARAMS_VALUE, this.Value);
            outState.PutLong(PARAMS_OLD_VALUE, this.mOldValue);
            if (this.mStartCountDay.HasValue)
            {
                outState.PutLong(PARAMS_START_COUNT, this.mStartCountDay.Value);
            }
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Activity);

            View view = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_date, null, false);
            this.mTitleImage = view.FindViewById<ImageView>(Resource.Id.InputDialog_Date_Icon);
            this.mTitleTextView = view.FindViewById<TextView>(Resource.Id.InputDialog_Date_Title);
            this.mDatePickerSpinner = view.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerSpinner);
            this.mDatePickerCalendar = view.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerCalendar);
            // The day-name row is looked up by the platform's own view id inside the spinner
            // picker; it can be absent, which UpdatePreLollipopCalendarStyle checks for.
            this.mDayNamePanel = this.mDatePickerSpinner.FindViewById<LinearLayout>(Resources.GetIdentifier("day_names", "id", "android"));
            this.mButton1 = view.FindViewById<Button>(Resource.Id.InputDialog_Date_Button1);
            this.mButton2 = view.FindViewById<Button>(Resource.Id.InputDialog_Date_Button2);

            // Initialize needs the views found above and the Value read in OnCreate.
            Initialize();
            SetContentDescriptionId();
            builder.SetView(view);
            return builder.Create();
        }


        public override void OnResume()
        {
            base.OnResume();

            UpdateUiTitleText();
            UpdateUiTitleImageResource();


            // Up to 5.1 the spinner's day-name row is recolored; on later platforms the calendar
            // header is recolored instead.
            if (Android.OS.Build.VERSION.SdkInt <= Android.OS.BuildVersionCodes.LollipopMr1)
            {
                UpdatePreLollipopCalendarStyle();
            }
            else
            {
                UpdatePostLollipopCalendarStyle();
            }

            // Added here and removed in OnPause, so each resume leaves exactly one subscription
            // per button.
            mButton1.Click += Button1_Click;
            mButton2.Click += Button2_Click;
        }

        public override void OnPause()
        {
            base.OnPause();

            mButton1.Click -= Button1_Click;
            mButton2.Click -= Button2_Click;
        }

        void Button1_Click(object sender, EventArgs e)
        {
            // Value here is the last date reported by OnDateChanged, or the initial one if the
            // user changed nothing.
            this.mListener.DateInputDialogPositiveClick(this.mPosition, this.mSection, this.mRow, this);
            Dismiss();
        }

        void Button2_Click(object sender, EventArgs e)
        {
            this.mListener.DateInputDialogNegativeClick(this.mPosition, this.mSection, this.mRow, this);
            Dismiss();
        }

        #endregion

        void Initialize()
        {
            // The positive button shows only when it has text and a confirmation step is wanted:
            // with a start count, or on 5.1 and below. In the other cases a date change confirms
            // on its own.
            if ((this.mPositiveButtonText != null || this.mPositiveButtonTextResId != -1) && (this.mStartCountDay.HasValue || Android.OS.Build.VERSION.SdkInt <= Android.OS.BuildVersionCodes.LollipopMr1))
            {
                this.mButton1.Text = GetPositiveText(Activity);
                this.mButton1.Visibility = ViewStates.Visible;
            }
            else
            {
                this.mButton1.Visibility = ViewStates.Gone;
            }

            if (this.mNegativeButtonText != null || this.mNegativeButtonTextResId != -1)
            {
                this.mButton2.Text = GetNegativeText(Activity);
                this.mButton2.Visibility = ViewStates.Visible;
            }
            else
            {
                this.mButton2.Visibility = ViewStates.Gone;
            }

            this.mDateTimeValue = new DateTime(this.Value);
            // DatePicker months are zero-based, so May (5) is passed as 4 and OnDateChanged adds
            // the 1 back. Both pickers register this fragment as listener, so whichever one is
            // visible drives OnDateChanged.
            this.mDatePickerSpinner.Init(this.mDateTimeValue.Year, this.mDateTimeValue.Month - 1, this.mDateTimeValue.Day, this);
            this.mDatePickerCalendar.Init(this.mDateTimeValue.Year, this.mDateTimeValue.Month - 1, this.mDateTimeValue.Day, this);


            // Up to 5.0 the spinner picker is shown; on later platforms the calendar picker is
            // shown.
            if (Android.OS.Build.VERSION.SdkInt <= Android.OS.BuildVersionCodes.Lollipop)
            {
                this.mDatePickerSpinner.Visibility = ViewStates.Visible;
                this.mDatePickerCalendar.Visibility = ViewStates.Gone;
            }
            else
            {
                this.mDatePickerSpinner.Visibility = ViewStates.Gone;
                this.mDatePickerCalendar.Visibility = ViewStates.Visible;
            }

            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                // Week numbers in the embedded calendar views are hidden only below 5.0.
                this.mDatePickerSpinner.CalendarView.ShowWeekNumber = false;
                this.mDatePickerCalendar.CalendarView.ShowWeekNumber = false;
            }

            // True above 5.1 when there is no start count, the same case in which Initialize hides
            // the positive button regardless of its text.
            this.mIsImmediateCloseDialog = !this.mStartCountDay.HasValue && Android.OS.Build.VERSION.SdkInt > Android.OS.BuildVersionCodes.LollipopMr1;
        }

        void UpdatePreLollipopCalendarStyle()
        {
            if (this.mDayNamePanel != null)
            {
                // Every TextView child of the day-name row gets the app color; other children are
                // left unchanged.
                var color = new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_app_color_normal));
                for (int i = 0; i < this.mDayNamePanel.ChildCount; i++)
                {
                    var child = this.mDayNamePanel.GetChildAt(i);
                    if (child is TextView)
                    {
                        var childTextView = (TextView)child;
                        childTextView.SetTextColor(color);
                    }
                }
            }
            this.mDatePickerSpinner.CalendarView.FocusedMonthDateColor = new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_black_normal));
        }

        void UpdatePostLollipopCalendarStyle()
        {
            // Header views are found by platform ids and each may be missing, so each is
            // null-checked before recoloring.
            var header = this.mDatePickerCalendar.FindViewById<LinearLayout>(Resources.GetIdentifier("date_picker_header", "id", "android"));
            if (header != null)
            {
            }
            var headerYear = this.mDatePickerCalendar.FindViewById<TextView>(Resources.GetIdentifier("date_picker_header_year", "id", "android"));
            if (headerYear != null)
            {
                headerYear.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_black_normal)));
            }
            var headerDate = this.mDatePickerCalendar.FindViewById<TextView>(Resources.GetIdentifier("date_picker_header_date", "id", "android"));
            if (headerDate != null)
            {
                headerDate.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.textview_app_color_normal)));
            }
        }

        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // monthOfYear is zero-based; monthOfYear 5 and dayOfMonth 7 with an initial time of
            // 14:30 yield the 7th of June at 14:30.
            var value = new DateTime(year, monthOfYear + 1, dayOfMonth) + this.mDateTimeValue.TimeOfDay;
            this.Value = value.Ticks;
            UpdateUiTitleText();

            // Auto-confirm path: the listener is told exactly as if the positive button had been
            // pressed.
            if (this.mIsImmediateCloseDialog)
            {
                this.mListener.DateInputDialogPositiveClick(this.mPosition, this.mSection, this.mRow, this);
                Dismiss();
            }
        }


        void SetContentDescriptionId()
        {
            // Accessibility ids are built as the ContentDescriptionId followed by ".ok" or
            // ".cancel"; a null id yields just ".ok" because string.Format renders null as empty.
            this.mButton1.ContentDescription = string.Format("{0}.{1}", this.ContentDescriptionId, "ok");
            this.mButton2.ContentDescription = string.Format("{0}.{1}", this.ContentDescriptionId, "cancel");
        }
    }
}
