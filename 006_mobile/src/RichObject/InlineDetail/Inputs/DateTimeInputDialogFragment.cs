/*
 * Shows a two-step dialog in which the user picks a date and then a time, and keeps the chosen
 * moment as a tick count in Value. NewInstance packs the starting ticks, the optional start-count
 * ticks, and the dialog and row arguments into a Bundle. OnCreate reads them back, or reads the
 * saved state after a recreation. OnCreateDialog inflates the layout and calls Initialize, which
 * splits Value into date ticks and time-of-day ticks and loads both pickers. OnDateChanged and
 * UpdateTimeValue rebuild Value as the sum of those two parts, and the title shows a day
 * difference from the start count when one was given. Button handlers are attached only between
 * OnResume and OnPause, and the positive and negative buttons report position, section and row to
 * the target fragment.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Speech;
using Android.Graphics;
using Android.Text.Format;
using Android.Content.PM;
using Android.Support.V4.Content;

using VELSANIA.Core;
using VELSANIA.UI.Common.Controls;

using Android.Support.V7.App;
using VELSANIA.Core.Resources.Strings;
using Newtonsoft.Json;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    /// <summary>
    /// Both date pickers register this instance as their change listener in Initialize, so a change
    /// in either picker arrives at OnDateChanged.
    /// </summary>
    public class DateTimeInputDialogFragment : BaseInputDialogFragment, DatePicker.IOnDateChangedListener
    {

        /// <summary>
        /// The target fragment implements this interface; OnCreate casts TargetFragment to it, and
        /// that cast throws if the target does not implement it.
        /// </summary>
        public interface IDateTimeInputDialogListener
        {
            void DateTimeInputDialogPositiveClick(int position, int section, int row, DateTimeInputDialogFragment dialog);
            void DateTimeInputDialogNegativeClick(int position, int section, int row, DateTimeInputDialogFragment dialog);
        }

		/// <summary>
		/// Gets or sets the content description identifier.
		/// </summary>
		/// <value>The content description identifier.</value>
        public string ContentDescriptionId { get; set; }


        /// <summary>
        /// The parameter for old value.
        /// </summary>
        protected static readonly String PARAMS_OLD_VALUE = "OldValue";

        /// <summary>
        /// The parameters value.
        /// </summary>
        protected static readonly String PARAMS_VALUE = "Value";

        /// <summary>
        /// The start count parameter
        /// </summary>
        protected static readonly string PARAMS_START_COUNT = "StartCount";



        /// <summary>
        /// The m listener.
        /// </summary>
        private IDateTimeInputDialogListener mListener;
        /// <summary>
        /// When true, choosing a date moves straight to the time panel. Initialize sets it only
        /// when there is no start count and the platform is above LollipopMr1.
        /// </summary>
        private bool mIsImmediateNext = false;
        /// <summary>
        /// Makes SetTimeContentPanel copy the date panel's height only on its first call.
        /// </summary>
        private bool mIsLayoutSet = false;

        private TextView mTitleTextView;
        private ImageView mTitleImage;
        private FrameLayout mDateContentPanel;
        private FrameLayout mTimeContentPanel;
        private LinearLayout mDayNamePanel;

        private Button mPosButton;
        private Button mNegButton;
        private Button mPrevButton;
        private Button mNextButton;

        private DatePicker mDatePickerSpinner;
        private DatePicker mDatePickerCalendar;
        private TimePicker mTimePicker;

        /// <summary>
        /// Midnight ticks of the chosen date. After OnDateChanged or UpdateTimeValue, this plus
        /// mTimeInTick equals Value.
        /// </summary>
        private long mDateInTick;
        /// <summary>
        /// Time of day in ticks. For example, 14:30 is 14.5 hours at 36,000,000,000 ticks per hour,
        /// which gives 522,000,000,000.
        /// </summary>
        private long mTimeInTick;
        /// <summary>
        /// The starting value, kept through save and restore; NewInstance stores the same ticks
        /// here as in Value.
        /// </summary>
        private long mOldValue;

        /// <summary>
        /// Reference ticks for the day count in the title. It is null when NewInstance got no start
        /// count, and then the title shows only its plain text.
        /// </summary>
        private long? mStartCountDay;

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public long Value { get; private set; }
        
        /// <summary>
        /// The update runs on the UI thread and only while the fragment is resumed; a call made at
        /// any other time changes nothing, and OnResume calls it again.
        /// </summary>
        protected void UpdateUiTitleText()
        {
            
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (mStartCountDay.HasValue)
                    {
                        var oldDate = new DateTime(mStartCountDay.Value).Date;
                        var newDate = new DateTime(Value).Date;

                        // Both sides are cut to midnight, so only calendar days count: 23:00 on
                        // one day to 01:00 on the next gives 1, and a value earlier than the start
                        // gives a negative count.
                        var dayCount = newDate - oldDate;

                        mTitleTextView.Text = string.Format("{0} ({1} {2})", GetTitle(Activity), Strings.DateInputDialog_Day, dayCount.Days.ToString());

                    }
                    else
                    {
                        mTitleTextView.Text = GetTitle(Activity);
                    }
                }
            });

        }

        private void UpdateUiTitleImageResource()
        {

            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // A value of -1 means no icon, so the image view is removed from the layout
                    // instead of being shown empty.
                    if (mTitleImageResource != -1)
                    {
                        mTitleImage.Visibility = ViewStates.Visible;
                        mTitleImage.SetImageResource(mTitleImageResource);

                    }
                    else
                    {
                        mTitleImage.Visibility = ViewStates.Gone;
                    }
                }
            });

        }

        public static DateTimeInputDialogFragment NewInstance(Int64? oldValue, int position, int sectionIndex, int rowIndex, Int64? startCountTick, String titleText, String positiveButtonText, String negativeButtonText)
        {
            DateTimeInputDialogFragment dialog = new DateTimeInputDialogFragment();

            // A null oldValue becomes midnight today in local time, and the same tick count is
            // stored as both the value and the old value.
            var value = oldValue.HasValue ? oldValue.Value : DateTime.Today.Ticks;


            var args = new Bundle();
            args = AppendDialogArgument(args, titleText, positiveButtonText, negativeButtonText);
            args = AppendInputArgument(args, position, sectionIndex, rowIndex);
            args.PutLong(PARAMS_VALUE, value);
            args.PutLong(PARAMS_OLD_VALUE, value);

            // The key is written only when a start count is given, so OnCreate can use ContainsKey
            // to tell an absent start count from a zero one.
            if (startCountTick.HasValue)
            {
                args.PutLong(PARAMS_START_COUNT, startCountTick.Value);
            }

            

            dialog.Arguments = args;

            return dialog;
        }

        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            mListener = (IDateTimeInputDialogListener)TargetFragment;

            // Saved state is read before Arguments so that a value picked before a recreation
            // survives it.
            if (savedInstanceState != null)
            {
                Value = savedInstanceState.GetLong(PARAMS_VALUE);
                mOldValue = savedInstanceState.GetLong(PARAMS_OLD_VALUE);

                if (savedInstanceState.ContainsKey(PARAMS_START_COUNT))
                {
                    mStartCountDay = savedInstanceState.GetLong(PARAMS_START_COUNT);
                }
            }
            else
            {
                Value = Arguments.GetLong(PARAMS_VALUE);
                mOldValue = Arguments.GetLong(PARAMS_OLD_VALUE);

                if (Arguments.ContainsKey(PARAMS_START_COUNT))
                {
                    mStartCountDay = Arguments.GetLong(PARAMS_START_COUNT);
                }
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            outState.PutLong(PARAMS_VALUE, Value);
            outState.PutLong(PARAMS_OLD_VALUE, mOldValue);

            // This key is written only when present, matching the ContainsKey checks in OnCreate.
            if (mStartCountDay.HasValue)
            {
                outState.PutLong(PARAMS_START_COUNT, mStartCountDay.Value);
            }
        }

         public override Dialog OnCreateDialog(Bundle savedInstanceState)
         {
             global::Android.Support.V7.App.AlertDialog.Builder builder = new global::Android.Support.V7.App.AlertDialog.Builder(Activity);

            // The view is inflated with no parent because the AlertDialog builder hosts it through
            // SetView.
            var viewContent = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_datetime, null);
            mTitleImage = viewContent.FindViewById<ImageView>(Resource.Id.InputDialog_Date_Icon);
            mTitleTextView = viewContent.FindViewById<TextView>(Resource.Id.InputDialog_Date_Title);
            mDateContentPanel = viewContent.FindViewById<FrameLayout>(Resource.Id.InputDialog_Date_ContentPanel);
            mTimeContentPanel = viewContent.FindViewById<FrameLayout>(Resource.Id.InputDialog_Time_ContentPanel);
            mDatePickerSpinner = viewContent.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerSpinner);
            mDatePickerCalendar = viewContent.FindViewById<DatePicker>(Resource.Id.InputDialog_Date_DatePickerCalendar);
            mTimePicker = viewContent.FindViewById<TimePicker>(Resource.Id.InputDialog_Time_TimePicker);

            // Looks up the framework's own day-names row inside the spinner picker by its platform
            // id. The result can be null, and UpdatePreLollipopCalendarStyle checks for that.
            mDayNamePanel = mDatePickerSpinner.FindViewById<LinearLayout>(Resources.GetIdentifier("day_names", "id", "android"));

            mPosButton = viewContent.FindViewById<Button>(Resource.Id.InputDialog_Date_Button1);
            mNegButton = viewContent.FindViewById<Button>(Resource.Id.InputDialog_Date_Button2);
            mPrevButton = viewContent.FindViewById<Button>(Resource.Id.InputDialog_Date_PreviousButton);
            mNextButton = viewContent.FindViewById<Button>(Resource.Id.InputDialog_Date_NextButton);




            
            // Initialize needs every view lookup above to have run first. SetContentDescriptionId
            // reads ContentDescriptionId, so that property has to be set before the dialog is
            // created.
            Initialize();

            SetContentDescriptionId();

            builder.SetView(viewContent);

            return builder.Create();
        }

        public override void OnResume()
        {
            base.OnResume();

            UpdateUiTitleText();

            UpdateUiTitleImageResource();

            // Styling is chosen by platform level: up to LollipopMr1 it recolours the spinner's
            // day names and month dates, and above that the calendar picker's header texts.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.LollipopMr1)
            {
                UpdatePreLollipopCalendarStyle();
            }
            else
            {
                UpdatePostLollipopCalendarStyle();

            }
            // Handlers are attached here and removed in OnPause, so each resume adds exactly one
            // subscription and taps while paused do nothing.
            mPosButton.Click += PositiveButton_Click;
            mNegButton.Click += NegativeButton_Click;
            mPrevButton.Click += PreviousButton_Click;
            mNextButton.Click += NextButton_Click;

        }


        public override void OnPause()
        {
            base.OnPause();

            mPosButton.Click -= PositiveButton_Click;
            mNegButton.Click -= NegativeButton_Click;
            mPrevButton.Click -= PreviousButton_Click;
            mNextButton.Click -= NextButton_Click;
        }

        private void PositiveButton_Click(object sender, EventArgs e)
        {
            // Clearing focus inside the time picker first lets a value still being typed into a
            // focused field reach Hour and Minute before UpdateTimeValue reads them.
            var focusedView = mTimePicker.FindFocus();
            focusedView?.ClearFocus();

            UpdateTimeValue();
            // The listener receives this dialog and reads the result from it, so Value must be
            // updated before this call.
            mListener.DateTimeInputDialogPositiveClick(mPosition, mSection, mRow, this);
            Dismiss();
        }

        private void NegativeButton_Click(object sender, EventArgs e)
        {
            // Value is not reset here, so it may hold a date chosen before cancelling; the
            // listener decides what to do with it.
            mListener.DateTimeInputDialogNegativeClick(mPosition, mSection, mRow, this);
            Dismiss();
        }


        /// <summary>
        /// Previous and Next only switch panels. The date part of Value is already current, and the
        /// time is read only when the positive button is pressed.
        /// </summary>
        private void PreviousButton_Click(object sender, EventArgs e)
        {
            SetDateContentPanel();
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            SetTimeContentPanel();
        }


        /// <summary>
        /// Initializes UI
        /// </summary>
        private void Initialize()
        {
            // Every action button except Next starts hidden; SetTimeContentPanel and
            // SetDateContentPanel switch them on and off later.
            mPosButton.Text = GetPositiveText(Activity);
            mPosButton.Visibility = ViewStates.Gone;
            mNegButton.Text = GetNegativeText(Activity);
            mNegButton.Visibility = ViewStates.Gone;
            mPrevButton.Text = Strings.App_Previous;
            mPrevButton.Visibility = ViewStates.Gone;
            mNextButton.Text = Strings.App_Next;

            // Splits Value into two parts: for 14:30 on some day, mDateInTick gets that day's
            // midnight and mTimeInTick gets 14.5 hours of ticks.
            var dateTime = new DateTime(Value);
            mDateInTick = dateTime.Date.Ticks;
            mTimeInTick = dateTime.TimeOfDay.Ticks;

            // Android DatePicker months run from 0 to 11, hence Month - 1. Passing this registers
            // OnDateChanged as the listener.
            mDatePickerSpinner.Init(dateTime.Year, dateTime.Month - 1, dateTime.Day, this);
            mDatePickerCalendar.Init(dateTime.Year, dateTime.Month - 1, dateTime.Day, this);

            // The spinner picker is used up to Lollipop and the calendar picker above it. Only one
            // is visible, but both are initialised with the same date.
            if (Build.VERSION.SdkInt <= BuildVersionCodes.Lollipop)
            {
                mDatePickerSpinner.Visibility = ViewStates.Visible;
                mDatePickerCalendar.Visibility = ViewStates.Gone;
            }
            else
            {
                mDatePickerSpinner.Visibility = ViewStates.Gone;
                mDatePickerCalendar.Visibility = ViewStates.Visible;
            }

            // Week numbers are hidden only below Lollipop, through the CalendarView of each
            // picker.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                mDatePickerSpinner.CalendarView.ShowWeekNumber = false;
                mDatePickerCalendar.CalendarView.ShowWeekNumber = false;
            }



            // Follows the device's 12-hour or 24-hour setting.
            mTimePicker.SetIs24HourView(DateFormat.Is24HourFormat(Context));

            // Hour and Minute are used above LollipopMr1, and the older CurrentHour and
            // CurrentMinute otherwise; the pickers show no seconds.
            if (Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1)
            {
                mTimePicker.Hour =  dateTime.Hour;
                mTimePicker.Minute = dateTime.Minute;
            }
            else
            {
                mTimePicker.CurrentHour = dateTime.Hour;
                mTimePicker.CurrentMinute = dateTime.Minute;
            }


            mIsImmediateNext = (!mStartCountDay.HasValue && Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1);
        }


        private void UpdatePreLollipopCalendarStyle()
        {
            // The day-names row comes from an internal id and may be absent, so its TextView
            // children are recoloured only when it is found.
            if (mDayNamePanel != null)
            {
                var colorDayname = new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.textview_app_color_normal));

                for (int i = 0; i < mDayNamePanel.ChildCount; i++)
                {

                    var childView = mDayNamePanel.GetChildAt(i);

                    if (childView is TextView)
                    {
                        var dayName = (TextView)childView;

                        dayName.SetTextColor(colorDayname);
                    }
                }
            }
            // Sets the colour of the dates in the focused month of the spinner's calendar view.
            mDatePickerSpinner.CalendarView.FocusedMonthDateColor = new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.textview_black_normal));

        }

        private void UpdatePostLollipopCalendarStyle()
        {
            // Header views are located by framework ids and may be missing, so each one is
            // coloured only when found.
            var datePickerHeaderYear = mDatePickerCalendar.FindViewById<TextView>(Resources.GetIdentifier("date_picker_header_year", "id", "android"));

            if (datePickerHeaderYear != null)
            {
                datePickerHeaderYear.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.textview_black_normal)));
            }

            var datePickerHeaderDate = mDatePickerCalendar.FindViewById<TextView>(Resources.GetIdentifier("date_picker_header_date", "id", "android"));

            if (datePickerHeaderDate != null)
            {
                datePickerHeaderDate.SetTextColor(new global::Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.textview_app_color_normal)));
            }

        }

        public void OnDateChanged(DatePicker view, int year, int monthOfYear, int dayOfMonth)
        {
            // The picker's monthOfYear is zero-based, so a value of 2 becomes month 3 here.
            var newDate = new DateTime(year, monthOfYear + 1, dayOfMonth);

            mDateInTick = newDate.Date.Ticks;
            // Keeps the time of day already held, so changing the date never moves the time.
            Value = mDateInTick + mTimeInTick;

            UpdateUiTitleText();

            // With immediate next on, a single date pick advances to the time panel without the
            // user pressing Next.
            if (mIsImmediateNext)
            {
                SetTimeContentPanel();
            }
        }


        private void UpdateTimeValue()
        {
            if (Build.VERSION.SdkInt > BuildVersionCodes.LollipopMr1)
            {
                // Only hours and minutes are used: 9:05 gives 9 hours plus 5 minutes of ticks,
                // 327,000,000,000, so any seconds in the starting value are dropped.
                mTimeInTick = TimeSpan.FromHours(mTimePicker.Hour).Ticks + TimeSpan.FromMinutes(mTimePicker.Minute).Ticks;
            }
            else
            {
                mTimeInTick = TimeSpan.FromHours((int)mTimePicker.CurrentHour).Ticks + TimeSpan.FromMinutes((int)mTimePicker.CurrentMinute).Ticks;
            }

            Value = mDateInTick + mTimeInTick;

        }






        /// <summary>
        /// Returns to the date step, where only Next is offered.
        /// </summary>
        private void SetDateContentPanel()
        {
            mDateContentPanel.Visibility = ViewStates.Visible;
            mTimeContentPanel.Visibility = ViewStates.Gone;

            mPrevButton.Visibility = ViewStates.Gone;

            mNextButton.Visibility = ViewStates.Visible;
            mPosButton.Visibility = ViewStates.Gone;
            mNegButton.Visibility = ViewStates.Gone;


        }

        private void SetTimeContentPanel()
        {
            mDateContentPanel.Visibility = ViewStates.Gone;
            mTimeContentPanel.Visibility = ViewStates.Visible;

            if (!mIsLayoutSet)
            {
                // Copies the date panel's last laid-out height to the time panel once, so the
                // dialog keeps its size when the panels swap.
                var height = mDateContentPanel.Height;

                mTimeContentPanel.LayoutParameters.Height = height;

                mIsLayoutSet = true;
            }

            mPrevButton.Visibility = ViewStates.Visible;

            mNextButton.Visibility = ViewStates.Gone;


            // The confirm and cancel buttons appear only when a text or a resource id was given
            // for them; -1 marks a missing resource id.
            if (mPositiveButtonText != null || mPositiveButtonTextResId != -1)
            {
                mPosButton.Visibility = ViewStates.Visible;
            }
            else
            {
                mPosButton.Visibility = ViewStates.Gone;
            }


            if (mNegativeButtonText != null || mNegativeButtonTextResId != -1)
            {
                mNegButton.Visibility = ViewStates.Visible;
            }
            else
            {
                mNegButton.Visibility = ViewStates.Gone;
            }

        }

        private void SetContentDescriptionId()
        {
            // Builds ids such as "X.ok"; a null ContentDescriptionId gives ".ok".
            mPosButton.ContentDescription = String.Format("{0}.{1}", ContentDescriptionId, "ok");
            mNegButton.ContentDescription = String.Format("{0}.{1}", ContentDescriptionId, "cancel");
            mNextButton.ContentDescription = String.Format("{0}.{1}", ContentDescriptionId, "next");
            mPrevButton.ContentDescription = String.Format("{0}.{1}", ContentDescriptionId, "previous");
        }

    }
}
