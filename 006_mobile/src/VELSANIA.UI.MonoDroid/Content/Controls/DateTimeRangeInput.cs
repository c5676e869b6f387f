/*
 * Provides an Android fragment where the user enters a start and end date/time, shown beside an
 * optional minimum, an optional maximum and a read-only default range. Public setters store values
 * in fields and call UpdateUi* methods; each of these posts to the UI thread and does nothing
 * unless the fragment is resumed, and OnResume replays all of them so values set before the view
 * exists still appear. Button clicks open pickers through the nested DialogManager, whose
 * callbacks rebuild Value and re-run ValidateInputValue, which sets Warning and IsValid. Picking a
 * zone from TimeZoneAdapter re-stamps every stored value with that zone's offset, and state
 * survives recreation through the bundle keys written in OnSaveInstanceState and read back in
 * OnCreate.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;

using VELSANIA.Core;
using VELSANIA.UI.Main;
using Java.Util;
using Java.Text;
using Common.Helper;
using Java.Lang;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI.Common.Controls
{
    public class DateTimeRangeInputFragment : BaseInputFragment
    {
        /// <summary>
        /// Tag passed to ShowDialog for the time zone list opened in HandleTimeZoneClick.
        /// </summary>
        private const string BUNDLE_TAG_DLG_DATETIMERANGE = "DateTimeRangeInput";

        /// <summary>
        /// Read-only labels for DefaultValue's start and end, formatted by GetUiDateTimeDisplay
        /// according to Type.
        /// </summary>
        private TextView mTxtCurrentValueFrom;
        private TextView mTxtCurrentValueTo;
        private TextView mTxtLabelFrom;
        private TextView mTxtLabelTo;
        /// <summary>
        /// Shows the Warning text and is hidden when Warning is null or empty.
        /// </summary>
        private TextView mTxtWarning;

        // Controls for the max and min info
        private TextView mTxtMaxInfo;
        private TextView mTxtMinInfo;

        // Controls for the inputs
        private Button mDateBtnFrom;
        private Button mTimeBtnFrom;
        private Button mDateBtnTo;
        private Button mTimeBtnTo;
        /// <summary>
        /// Opens the time zone list; its text is the Id of the zone held by mTimeZoneManager.
        /// </summary>
        private Button mTimeZoneBtn;

        /// <summary>
        /// Holds the time zone button and is visible only for the DateTime type with
        /// ShowTimeZoneSelection set, as decided in UpdateTimeZoneSelectionVisibility.
        /// </summary>
        private LinearLayout mTimeZoneContainer;
        private LinearLayout mMaxInfoContainer;
        private LinearLayout mMinInfoContainer;
        /// <summary>
        /// Shown when the machine reports that server and client are in different time zones; set
        /// once per OnCreateView.
        /// </summary>
        private LinearLayout mTimeZoneDiffContainer;

        /// <summary>
        /// Created in OnAttach and supplies the 12- or 24-hour choice for the time pickers.
        /// </summary>
        private TimeFormatter mTimeFormatter;
        /// <summary>
        /// Recreated in each OnCreateView, with this fragment's HandleDateEntered and
        /// HandleTimeEntered as its callbacks.
        /// </summary>
        private DialogManager mDialogManager;

        /// <summary>
        /// Reference range shown only as text; Item1 is the start and Item2 the end.
        /// </summary>
        private Tuple<DateTimeOffset, DateTimeOffset> mDefaultValue;
        /// <summary>
        /// Optional bounds; null means IsWithinRange sets no limit on that side.
        /// </summary>
        private DateTimeOffset? mMin;
        private DateTimeOffset? mMax;
        /// <summary>
        /// Range being edited; Item1 is the start and Item2 the end. Picker callbacks replace the
        /// whole tuple, never a single item in place.
        /// </summary>
        private Tuple<DateTimeOffset, DateTimeOffset> mValue;

        /// <summary>
        /// Decides which input buttons are visible and how GetUiDateTimeDisplay formats text.
        /// </summary>
        private OperateType mType;
        private bool mShowTimeZoneSelection;
        /// <summary>
        /// Null or empty means no problem; any other text is displayed and all four input buttons
        /// get the highlight background.
        /// </summary>
        private string mWarning;

        public override int DescriptionResId
        { get { return Resource.Id.txtDescription; } }

        public override int OfflineResId
        { get { return Resource.Id.offlineContainer; } }

        public override int ProgressResId
        { get { return Resource.Id.ProgressBar; } }

        public Tuple<DateTimeOffset, DateTimeOffset> DefaultValue
        {
            get { return mDefaultValue; }
            set
            {
                // Tuples are compared by reference, so assigning a new tuple with equal dates
                // still refreshes the labels, while assigning the same instance does nothing.
                if (!ReferenceEquals(mDefaultValue, value))
                {
                    mDefaultValue = value;
                    UpdateUiDefaultValue();
                }
            }
        }

        public DateTimeOffset? Min
        {
            get { return mMin; }
            set
            {
                // Nullable comparison: a change between null and a value, or between two values,
                // triggers UpdateUiMin, which also revalidates.
                if (mMin != value)
                {
                    mMin = value;
                    UpdateUiMin();
                }
            }
        }

        public DateTimeOffset? Max
        {
            get { return mMax; }
            set
            {
                if (mMax != value)
                {
                    mMax = value;
                    UpdateUiMax();
                }
            }
        }

        public Tuple<DateTimeOffset, DateTimeOffset> Value
        {
            get { return mValue; }
            set
            {
                // Same reference rule as DefaultValue; because the pickers always build a new
                // tuple, every edit reaches UpdateUiValue and its revalidation.
                if (!ReferenceEquals(mValue, value))
                {
                    mValue = value;
                    UpdateUiValue();
                }
            }
        }

        protected OperateType Type
        {
            get { return mType; }
            set
            {
                // Only visibility is refreshed here; the stored values are kept whatever the type.
                if (mType != value)
                {
                    mType = value;
                    UpdateUiType();
                }
            }
        }

        private bool ShowTimeZoneSelection
        {
            get { return mShowTimeZoneSelection; }
            set
            {
                if (mShowTimeZoneSelection != value)
                {
                    mShowTimeZoneSelection = value;
                    UpdateUiShowTimeZoneSelection();
                }
            }
        }

        public string Warning
        {
            get { return mWarning; }
            set
            {
                // Uses string equality, so setting the same message again does not redraw the
                // buttons.
                if (mWarning != value)
                {
                    mWarning = value;
                    UpdateUiWarning();
                }
            }
        }

        protected override void UpdateUiIsValid()
        {
            base.UpdateUiIsValid();

            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                }
            });
        }

        /// <summary>
        /// Like every UpdateUi* method, it posts to the UI thread and skips work while not resumed,
        /// because the view fields stay null until OnCreateView; OnResume repeats the call once
        /// they exist.
        /// </summary>
        protected void UpdateUiDefaultValue()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    mTxtCurrentValueFrom.Text = GetUiDateTimeDisplay(DefaultValue.Item1);
                    mTxtCurrentValueTo.Text = GetUiDateTimeDisplay(DefaultValue.Item2);
                }
            });
        }

        protected void UpdateUiMin()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // Hides the row when there is no bound; either way the current Value is
                    // checked again against the new bound.
                    if (mMin.HasValue)
                    {
                        mMinInfoContainer.Visibility = ViewStates.Visible;
                        mTxtMinInfo.Text = GetUiDateTimeDisplay(Min.Value);
                    }
                    else
                    {
                        mMinInfoContainer.Visibility = ViewStates.Gone;
                        mTxtMinInfo.Text = string.Empty;
                    }

                    ValidateInputValue();
                }
            });
        }

        protected void UpdateUiMax()
        {
            RunOnUiThread(() => {
                if (IsResumed)
                {
                    if (mMax.HasValue)
                    {
                        mMaxInfoContainer.Visibility = ViewStates.Visible;
                        mTxtMaxInfo.Text = GetUiDateTimeDisplay(Max.Value);
                    }
                    else
                    {
                        mMaxInfoContainer.Visibility = ViewStates.Gone;
                        mTxtMaxInfo.Text = string.Empty;
                    }

                    ValidateInputValue();
                }
            });
        }

        protected void UpdateUiValue()
        {
            RunOnUiThread(() => {
                if (IsResumed)
                {
                    // Date and time parts go to separate buttons; hidden buttons are still given
                    // text, so a change of Type shows current values.
                    mDateBtnFrom.Text = DateTimeHelper.ParseToDateString(Value.Item1);
                    mTimeBtnFrom.Text = DateTimeHelper.ParseToTimeString(Value.Item1);
                    mDateBtnTo.Text = DateTimeHelper.ParseToDateString(Value.Item2);
                    mTimeBtnTo.Text = DateTimeHelper.ParseToTimeString(Value.Item2);

                    ValidateInputValue();
                }
            });
        }

        protected void UpdateUiType()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // A value with no case here, such as Unknown, leaves the button visibility as
                    // it was.
                    switch (Type)
                    {
                        case OperateType.DateOnly:
                            mDateBtnFrom.Visibility = ViewStates.Visible;
                            mDateBtnTo.Visibility = ViewStates.Visible;
                            mTimeBtnFrom.Visibility = ViewStates.Gone;
                            mTimeBtnTo.Visibility = ViewStates.Gone;
                            mTimeZoneContainer.Visibility = ViewStates.Gone;
                            break;
                        case OperateType.TimeOnly:
                            mDateBtnFrom.Visibility = ViewStates.Gone;
                            mDateBtnTo.Visibility = ViewStates.Gone;
                            mTimeBtnFrom.Visibility = ViewStates.Visible;
                            mTimeBtnTo.Visibility = ViewStates.Visible;
                            mTimeZoneContainer.Visibility = ViewStates.Visible;
                            break;
                        case OperateType.DateTime:
                            mDateBtnFrom.Visibility = ViewStates.Visible;
                            mDateBtnTo.Visibility = ViewStates.Visible;
                            mTimeBtnFrom.Visibility = ViewStates.Visible;
                            mTimeBtnTo.Visibility = ViewStates.Visible;
                            mTimeZoneContainer.Visibility = ViewStates.Visible;
                            break;
                        default:
                            break;
                    }

                    // Overrides the container visibility set in the switch: the time zone row ends
                    // up visible only for DateTime with ShowTimeZoneSelection, so TimeOnly never
                    // shows it.
                    UpdateTimeZoneSelectionVisibility();
                }
            });
        }

        protected void UpdateUiShowTimeZoneSelection()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    UpdateTimeZoneSelectionVisibility();
                }
            });
        }

        protected void UpdateUiWarning()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // Null and empty both count as no warning, giving plain backgrounds and a
                    // hidden message.
                    if (string.IsNullOrEmpty(Warning))
                    {
                        mDateBtnFrom.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect);
                        mTimeBtnFrom.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect);
                        mDateBtnTo.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect);
                        mTimeBtnTo.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect);
                        mTxtWarning.Text = string.Empty;
                        mTxtWarning.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // Any warning text highlights all four input buttons, including those
                        // hidden by Type, since the message concerns the range as a whole.
                        mDateBtnFrom.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect_highlight);
                        mTimeBtnFrom.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect_highlight);
                        mDateBtnTo.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect_highlight);
                        mTimeBtnTo.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect_highlight);
                        mTxtWarning.Text = Warning;
                        mTxtWarning.Visibility = ViewStates.Visible;
                    }
                }
            });
        }

        /// <summary>
        /// Builds the fragment by setting properties directly; no view exists yet, so each
        /// UpdateUi* lambda finds the fragment not resumed and skips, and OnResume applies the
        /// values later.
        /// </summary>
        public static DateTimeRangeInputFragment NewInstance(
            DateTimeOffset defaultValueFrom,
            DateTimeOffset defaultValueFromTo,
            DateTimeOffset? min,
            DateTimeOffset? max,
            DateTimeOffset valueFrom,
            DateTimeOffset valueTo,
            bool showTimeZoneSelection,
            OperateType type)
        {
            var fragment = new DateTimeRangeInputFragment();

            fragment.DefaultValue = new Tuple<DateTimeOffset, DateTimeOffset>(defaultValueFrom, defaultValueFromTo);
            fragment.Min = min;
            fragment.Max = max;
            fragment.Value = new Tuple<DateTimeOffset, DateTimeOffset>(valueFrom, valueTo);
            fragment.ShowTimeZoneSelection = showTimeZoneSelection;
            fragment.Type = type;

            return fragment;
        }

        /// <summary>
        /// Holds the selected zone, starting at the device's local zone; its Id is the text of
        /// mTimeZoneBtn.
        /// </summary>
        TimeZoneManager mTimeZoneManager = new TimeZoneManager();

        public DateTimeRangeInputFragment()
            : base()
        {
            // Not retained, so a configuration change builds a new instance and the state must
            // pass through OnSaveInstanceState and OnCreate.
            RetainInstance = false;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // Min and Max are written only when present, so OnCreate treats a missing key as null.
            SaveDateTimeOffset(outState, "DefaultValue.Item1", DefaultValue.Item1);
            SaveDateTimeOffset(outState, "DefaultValue.Item2", DefaultValue.Item2);

            if (Min.HasValue)
                SaveDateTimeOffset(outState, "Min", Min.Value);

            if (Max.HasValue)
                SaveDateTimeOffset(outState, "Max", Max.Value);

            SaveDateTimeOffset(outState, "Value.Item1", Value.Item1);
            SaveDateTimeOffset(outState, "Value.Item2", Value.Item2);

            outState.PutBoolean("ShowTimeZoneSelection", ShowTimeZoneSelection);
            // Type is stored as its int value and cast back to the enum in OnCreate.
            outState.PutInt("Type", (int)Type);
            outState.PutString("Warning", Warning);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Saved state takes precedence over Arguments; Arguments are read only on first
            // creation, and each pair is applied only when both of its keys exist.
            if (savedInstanceState != null)
            {
                DefaultValue = new Tuple<DateTimeOffset, DateTimeOffset>(RestoreDateTimeOffset(savedInstanceState, "DefaultValue.Item1"), RestoreDateTimeOffset(savedInstanceState, "DefaultValue.Item2"));

                if (savedInstanceState.ContainsKey("Min"))
                    Min = RestoreDateTimeOffset(savedInstanceState, "Min");

                if (savedInstanceState.ContainsKey("Max"))
                    Max = RestoreDateTimeOffset(savedInstanceState, "Max");

                Value = new Tuple<DateTimeOffset, DateTimeOffset>(RestoreDateTimeOffset(savedInstanceState, "Value.Item1"), RestoreDateTimeOffset(savedInstanceState, "Value.Item2"));

                ShowTimeZoneSelection = savedInstanceState.GetBoolean("ShowTimeZoneSelection");
                // Any int still casts; a value outside the enum makes UpdateUiType skip its switch
                // and GetUiDateTimeDisplay show date and time.
                Type = (OperateType)savedInstanceState.GetInt("Type");
                Warning = savedInstanceState.GetString("Warning");
            }
            else if (Arguments != null)
            {
                // Arguments carry no Warning key; the warning comes from validation once Value,
                // Min or Max refresh while resumed.
                if (Arguments.ContainsKey("DefaultValue.Item1") && Arguments.ContainsKey("DefaultValue.Item2"))
                    DefaultValue = new Tuple<DateTimeOffset, DateTimeOffset>(RestoreDateTimeOffset(Arguments, "DefaultValue.Item1"), RestoreDateTimeOffset(Arguments, "DefaultValue.Item2"));

                if (Arguments.ContainsKey("Min"))
                    Min = RestoreDateTimeOffset(Arguments, "Min");

                if (Arguments.ContainsKey("Max"))
                    Max = RestoreDateTimeOffset(Arguments, "Max");

                if (Arguments.ContainsKey("Value.Item1") && Arguments.ContainsKey("Value.Item2"))
                    Value = new Tuple<DateTimeOffset, DateTimeOffset>(RestoreDateTimeOffset(Arguments, "Value.Item1"), RestoreDateTimeOffset(Arguments, "Value.Item2"));

                if (Arguments.ContainsKey("ShowTimeZoneSelection"))
                    ShowTimeZoneSelection = Arguments.GetBoolean("ShowTimeZoneSelection");

                if (Arguments.ContainsKey("Type"))
                    Type = (OperateType)Arguments.GetInt("Type");
            }
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // Needs the attached context; read later when a time button is clicked.
            mTimeFormatter = new TimeFormatter(context);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = CreateView(inflater, container, savedInstanceState, Resource.Layout.date_time_range_input_fragment);

            var txtOffline = view.FindViewById<TextView>(Resource.Id.txtOffline);
            // Static labels are filled in code from the string resources.
            txtOffline.Text = Strings.SetInput_Offline_Text;

            var txtTimeZone = view.FindViewById<TextView>(Resource.Id.txtTimeZone);
            txtTimeZone.Text = Strings.Server_Client_TimeZone_Different_Text;

            var txtMin = view.FindViewById<TextView>(Resource.Id.txtMin);
            txtMin.Text = Strings.SetInput_Min;

            var txtMax = view.FindViewById<TextView>(Resource.Id.txtMax);
            txtMax.Text = Strings.SetInput_Max;

            var txtEntryValue = view.FindViewById<TextView>(Resource.Id.txtEntryValue);
            txtEntryValue.Text = Strings.SetInput_EntryValue;

            var txtStart = view.FindViewById<TextView>(Resource.Id.txtStart);
            txtStart.Text = Strings.SetInput_Start;

            var txtEnd = view.FindViewById<TextView>(Resource.Id.txtEnd);
            txtEnd.Text = Strings.SetInput_End;

            var txtLabelFrom = view.FindViewById<TextView>(Resource.Id.txtLabelFrom);
            txtLabelFrom.Text = Strings.SetInput_Start;

            var txtLabelTo = view.FindViewById<TextView>(Resource.Id.txtLabelTo);
            txtLabelTo.Text = Strings.SetInput_End;



            // Initialize the dialog manager
            mDialogManager = new DialogManager(Context);
            // Both callbacks lead back into this fragment, which rebuilds Value from the picked
            // fields.
            mDialogManager.OnHandleDateEntered = HandleDateEntered;
            mDialogManager.OnHandleTimeEntered = HandleTimeEntered;

            // Initialize the controls
            mMinInfoContainer = view.FindViewById<LinearLayout>(Resource.Id.minInfoContainer);
            mMaxInfoContainer = view.FindViewById<LinearLayout>(Resource.Id.maxInfoContainer);
            mTxtMinInfo = view.FindViewById<TextView>(Resource.Id.txtMinInfo);
            mTxtMaxInfo = view.FindViewById<TextView>(Resource.Id.txtMaxInfo);
            mTimeZoneContainer = view.FindViewById<LinearLayout>(Resource.Id.timeZoneContainer);
            mTimeZoneDiffContainer = view.FindViewById<LinearLayout>(Resource.Id.timeZoneDiffContainer);
            mTxtCurrentValueFrom = view.FindViewById<TextView>(Resource.Id.txtCurrentValueFrom);
            mTxtCurrentValueTo = view.FindViewById<TextView>(Resource.Id.txtCurrentValueTo);
            mTxtLabelFrom = view.FindViewById<TextView>(Resource.Id.txtLabelFrom);
            mTxtLabelTo = view.FindViewById<TextView>(Resource.Id.txtLabelTo);
            mTxtWarning = view.FindViewById<TextView>(Resource.Id.txtWarning);
            mDateBtnFrom = view.FindViewById<Button>(Resource.Id.btnDateFrom);
            mDateBtnTo = view.FindViewById<Button>(Resource.Id.btnDateTo);
            mTimeBtnFrom = view.FindViewById<Button>(Resource.Id.btnTimeFrom);
            mTimeBtnTo = view.FindViewById<Button>(Resource.Id.btnTimeTo);
            mTimeZoneBtn = view.FindViewById<Button>(Resource.Id.btnTimeZone);

            // Shows the Id of the currently selected zone, which is the local zone until the user
            // picks another.
            mTimeZoneBtn.Text = mTimeZoneManager.CurrentTimeZone.Id;

            // Each subscription here is matched by a removal in OnDestroyView.
            mDateBtnFrom.Click += HandleDateFromClick;
            mDateBtnTo.Click += HandleDateToClick;
            mTimeBtnFrom.Click += HandleTimeFromClick;
            mTimeBtnTo.Click += HandleTimeToClick;
            mTimeZoneBtn.Click += HandleTimeZoneClick;

            // Depends on a machine-wide flag read at each view creation; the zone picked in this
            // fragment does not change it.
            if (CoreManager.Instance.Machine.IsServerClientSameTimeZone)
            {
                mTimeZoneDiffContainer.Visibility = ViewStates.Gone;
            }
            else
            {
                mTimeZoneDiffContainer.Visibility = ViewStates.Visible;
            }



            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            // Detaches the handlers from the buttons of the view being destroyed, mirroring the
            // subscriptions in OnCreateView.
            mDateBtnFrom.Click -= HandleDateFromClick;
            mDateBtnTo.Click -= HandleDateToClick;
            mTimeBtnFrom.Click -= HandleTimeFromClick;
            mTimeBtnTo.Click -= HandleTimeToClick;
            mTimeZoneBtn.Click -= HandleTimeZoneClick;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Replays every UpdateUi* method now that IsResumed holds, pushing values that were
            // set while no view existed; UpdateUiMin, UpdateUiMax and UpdateUiValue also
            // revalidate.
            UpdateUiDefaultValue();
            UpdateUiMin();
            UpdateUiMax();
            UpdateUiValue();
            UpdateUiType();
            UpdateUiShowTimeZoneSelection();
            UpdateUiWarning();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        private void HandleDateFromClick(object sender, EventArgs e)
        {
            // Passes only the date part; DialogManager records Start so the callback knows which
            // end to change.
            mDialogManager.ShowDatePickerDialog(DialogManager.Input.Start, Value.Item1.Date);
        }

        private void HandleDateToClick(object sender, EventArgs e)
        {
            mDialogManager.ShowDatePickerDialog(DialogManager.Input.End, Value.Item2.Date);
        }

        private void HandleTimeFromClick(object sender, EventArgs e)
        {
            // Passes the clock time in the value's own offset; the picker works with hours and
            // minutes only.
            mDialogManager.ShowTimePickerDialog(DialogManager.Input.Start, Value.Item1.DateTime, mTimeFormatter.Is24Hour);
        }

        private void HandleTimeToClick(object sender, EventArgs e)
        {
            mDialogManager.ShowTimePickerDialog(DialogManager.Input.End, Value.Item2.DateTime, mTimeFormatter.Is24Hour);
        }

        private void HandleTimeZoneClick(object sender, EventArgs e)
        {
            var dlg = new GeneralDialogFragment(Context);
            // The adapter both lists the zone Ids and handles the click, handing the chosen Id to
            // ChangeTimeZone.
            var adapter = new TimeZoneAdapter(Activity, timeZoneId =>
            {
                ChangeTimeZone(timeZoneId);
            });
            // The same object serves as the list source and as the click listener.
            dlg.Builder.SetAdapter(adapter, adapter);

            ParentActivity.ShowDialog(dlg, BUNDLE_TAG_DLG_DATETIMERANGE);
        }

        private void HandleDateEntered(DialogManager.Input input, DatePickerDialog.DateSetEventArgs e)
        {
            if (input == DialogManager.Input.Start)
            {
                // The picker's month is zero-based, so one is added, while the time of day and
                // offset come from the old start. Picking 15 March gives Month 2, which is stored
                // as 3.
                Value = new Tuple<DateTimeOffset, DateTimeOffset>(new DateTimeOffset(e.Year, e.Month + 1, e.DayOfMonth, Value.Item1.Hour, Value.Item1.Minute, Value.Item1.Second, Value.Item1.Offset), Value.Item2);
            }
            else
            {
                // Same rebuild for the end value, keeping its time of day and offset.
                Value = new Tuple<DateTimeOffset, DateTimeOffset>(Value.Item1, new DateTimeOffset(e.Year, e.Month + 1, e.DayOfMonth, Value.Item2.Hour, Value.Item2.Minute, Value.Item2.Second, Value.Item2.Offset));
            }

            // Validates directly as well, whether or not the IsResumed check in UpdateUiValue let
            // its posted work run.
            ValidateInputValue();
        }

        private void HandleTimeEntered(DialogManager.Input input, TimePickerDialog.TimeSetEventArgs e)
        {
            if (input == DialogManager.Input.Start)
            {
                // Keeps date, seconds and offset and replaces hour and minute; HourOfDay is in
                // 0–23 even when the picker shows 12-hour time.
                Value = new Tuple<DateTimeOffset, DateTimeOffset>(new DateTimeOffset(Value.Item1.Year, Value.Item1.Month, Value.Item1.Day, e.HourOfDay, e.Minute, Value.Item1.Second, Value.Item1.Offset), Value.Item2);
            }
            else
            {
                Value = new Tuple<DateTimeOffset, DateTimeOffset>(Value.Item1, new DateTimeOffset(Value.Item2.Year, Value.Item2.Month, Value.Item2.Day, e.HourOfDay, e.Minute, Value.Item2.Second, Value.Item2.Offset));
            }

            ValidateInputValue();
        }

        /// <summary>
        /// Checks both endpoints against the Min and Max properties, and a missing bound always
        /// passes. Bounds are inclusive: with Min at 08:00, a start of 08:00 passes and 07:59
        /// fails. DateTimeOffset comparison uses the instant, so 10:00 +02:00 counts as equal to
        /// 08:00 +00:00.
        /// </summary>
        private bool IsWithinRange(DateTimeOffset? min, DateTimeOffset? max, DateTimeOffset inputFrom, DateTimeOffset inputTo)
        {
            var a = (Max.HasValue && Max.Value.CompareTo(inputFrom) >= 0) || !Max.HasValue;
            var b = (Min.HasValue && Min.Value.CompareTo(inputFrom) <= 0) || !Min.HasValue;
            var c = (Max.HasValue && Max.Value.CompareTo(inputTo) >= 0) || !Max.HasValue;
            var d = (Min.HasValue && Min.Value.CompareTo(inputTo) <= 0) || !Min.HasValue;

            return a && b && c && d;
        }

        /// <summary>
        /// Validate the date value range
        /// </summary>
        private void ValidateInputValue()
        {
            // Start must be strictly before end, so equal values are invalid.
            var isDateFromToValid = Value.Item1.CompareTo(Value.Item2) < 0;
            var isWithinRange= IsWithinRange(Min, Max, Value.Item1, Value.Item2);

            // All of the values are valid
            var isValid = isDateFromToValid && isWithinRange;

            // The order message wins: when start is not before end, that text stays even if the
            // range is exceeded too, and the range message appears only for a correctly ordered
            // range outside the bounds. When both checks pass the warning is empty, which clears
            // the highlight.
            var warningText = isDateFromToValid ? string.Empty : Strings.SetInput_DateFromMustBeLessThanDateTo;
            warningText = !string.IsNullOrEmpty(warningText) || isWithinRange ? warningText : Strings.SetInput_ExceededAllowableRange;

            Warning = warningText;
            IsValid = isValid;
        }

        private void UpdateTimeZoneSelectionVisibility()
        {
            // FronAndTo shares DateTime's value, so it qualifies as well.
            if (Type == OperateType.DateTime && ShowTimeZoneSelection)
            {
                mTimeZoneContainer.Visibility = ViewStates.Visible;
            }
            else
            {
                mTimeZoneContainer.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Formats one instant for the read-only labels according to Type; DateTime and any value
        /// without its own case show the date, a space, then the time.
        /// </summary>
        private string GetUiDateTimeDisplay(DateTimeOffset dateTime)
        {
            var dateString = DateTimeHelper.ParseToDateString(dateTime);
            var timeString = DateTimeHelper.ParseToTimeString(dateTime);
            var value = string.Empty;

            switch (Type)
            {
                case OperateType.DateOnly:
                    value = dateString;
                    break;
                case OperateType.TimeOnly:
                    value = timeString;
                    break;
                default:
                    value = dateString + " " + timeString;
                    break;
            }

            return value;
        }

        /// <summary>
        /// Keeps each value's clock reading (its Ticks) and replaces its offset with the new zone's
        /// offset at that clock time, so the instant moves. Example: 10:00 +01:00 switched to a
        /// +09:00 zone becomes 10:00 +09:00, eight hours earlier in UTC.
        /// </summary>
        public void ChangeTimeZone(string timeZoneId)
        {

            // FindSystemTimeZoneById throws for an Id the system does not know; the Ids offered by
            // the adapter come from GetSystemTimeZones.
            var timeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            mTimeZoneManager.ChangeTimeZone(timeZoneId);

            mTimeZoneBtn.Text = timeZone.Id;

            // Each assignment goes through a setter, so the labels refresh and changes to Value,
            // Min and Max re-run validation; Min and Max stay null when they have no value.
            DefaultValue = new Tuple<DateTimeOffset, DateTimeOffset>(new DateTimeOffset(DefaultValue.Item1.Ticks, timeZone.GetUtcOffset(DefaultValue.Item1.DateTime)), new DateTimeOffset(DefaultValue.Item2.Ticks, timeZone.GetUtcOffset(DefaultValue.Item2.DateTime)));
            Value = new Tuple<DateTimeOffset, DateTimeOffset>(new DateTimeOffset(Value.Item1.Ticks, timeZone.GetUtcOffset(Value.Item1.DateTime)), new DateTimeOffset(Value.Item2.Ticks, timeZone.GetUtcOffset(Value.Item2.DateTime)));

            if (Min.HasValue)
                Min = new DateTimeOffset(Min.Value.Ticks, timeZone.GetUtcOffset(Min.Value.DateTime));

            if (Max.HasValue)
                Max = new DateTimeOffset(Max.Value.Ticks, timeZone.GetUtcOffset(Max.Value.DateTime));
        }

        public override string GetNewValue()
        {
            return string.Empty;
        }

        public override string GetNewDisplayValue()
        {
            return string.Empty;
        }


        /// <summary>
        /// Tracks the zone picked in the dialog. Its conversions shift only by the zone's base
        /// offset, with no daylight saving rules applied: with a base of +05:30, 12:00 UTC maps to
        /// 17:30.
        /// </summary>
        private class TimeZoneManager
        {
            private TimeZoneInfo mSelectedTimeZone = TimeZoneInfo.Local;

            public TimeZoneInfo CurrentTimeZone { get { return mSelectedTimeZone; } }

            public void ChangeTimeZone(string timeZoneId)
            {
                mSelectedTimeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
            }

            public DateTime UtcToSelectedTimeZone(DateTime dateTime)
            {
                return dateTime.Add(mSelectedTimeZone.BaseUtcOffset);
            }

            public DateTime SelectedTimeZoneToUtc(DateTime dateTime)
            {
                return dateTime.Subtract(mSelectedTimeZone.BaseUtcOffset);
            }
        }

        /// <summary>
        /// Lists every system zone Id in the order GetSystemTimeZones returns them; a position
        /// indexes mValues the same way in GetView and in OnClick.
        /// </summary>
        private class TimeZoneAdapter : BaseAdapter<string>, IDialogInterfaceOnClickListener
        {
            private Android.App.Activity mActivity;
            private Action<string> mCallback;
            private JavaList<string> mValues = new JavaList<string>();

            public void OnClick(IDialogInterface dialog, int which)
            {
                // which is the position of the clicked row, so it maps straight to the Id at that
                // position.
                mCallback(mValues[which]);
            }

            public TimeZoneAdapter(Android.App.Activity activity, Action<string> callback)
            {
                mActivity = activity;
                mCallback = callback;
                foreach (var z in TimeZoneInfo.GetSystemTimeZones())
                {
                    mValues.Add(z.Id);
                }
            }

            public override int Count { get { return mValues.Count; } }

            public override Java.Lang.Object GetItem(int position)
            {
                return mValues[position];
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override string this[int position]
            {
                get { return mValues[position]; }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // Reuses a recycled row when one is given and otherwise inflates a new list_item.
                var retval = convertView ?? mActivity.LayoutInflater.Inflate(Resource.Layout.list_item, parent, false);
                var textView = retval.FindViewById<TextView>(Resource.Id.label);
                textView.Text = mValues[position];

                return retval;
            }
        }

        /// <summary>
        /// Wraps the platform date and time pickers; one mCurrentInput field records which end was
        /// opened last and is passed back with the result.
        /// </summary>
        private class DialogManager
        {
            public enum Input
            {
                Start,
                End
            }
            private Context mContext;
            /// <summary>
            /// Set by each Show call and read by both callbacks, so a result is always reported for
            /// the end opened most recently.
            /// </summary>
            private Input mCurrentInput;

            public Action<Input, DatePickerDialog.DateSetEventArgs> OnHandleDateEntered;
            public Action<Input, TimePickerDialog.TimeSetEventArgs> OnHandleTimeEntered;

            public DialogManager(Context context)
            {
                mContext = context;
            }

            private void HandleDateEntered(object sender, DatePickerDialog.DateSetEventArgs e)
            {
                if (OnHandleDateEntered != null)
                    OnHandleDateEntered(mCurrentInput, e);
            }

            public void ShowDatePickerDialog(Input input, DateTime currentDateTime)
            {
                mCurrentInput = input;
                // The platform picker expects a zero-based month, so one is subtracted here and
                // HandleDateEntered adds it back.
                var datePickerDialog = new DatePickerDialog(mContext, HandleDateEntered, currentDateTime.Year, currentDateTime.Month - 1, currentDateTime.Day);
                datePickerDialog.Show();
            }

            private void HandleTimeEntered(object sender, TimePickerDialog.TimeSetEventArgs e)
            {
                if (OnHandleTimeEntered != null)
                    OnHandleTimeEntered(mCurrentInput, e);
            }

            public void ShowTimePickerDialog(Input input, DateTime currentDateTime, bool is24HourView)
            {
                mCurrentInput = input;
                // Seeds the picker with the current hour and minute; the caller keeps seconds and
                // offset when rebuilding the value.
                var timePickerDialog = new TimePickerDialog(mContext, HandleTimeEntered, currentDateTime.Hour, currentDateTime.Minute, is24HourView);
                timePickerDialog.Show();
            }
        }

        /// <summary>
        /// These values are saved as ints in the bundle, so their numbers must not change between
        /// saving and restoring.
        /// </summary>
        public enum OperateType
        {
            Unknown = 0,
            DateOnly = 1,
            TimeOnly = 2,
            DateTime = 3,
            // History's custom interval: from and to, each a date and a time
            FronAndTo = DateTime
        }
    }
}
