/*
 * Provides an input fragment for editing one date/time value with an optional minimum, an optional
 * maximum and a default, and can show that value in another system time zone. State lives in
 * properties. Each setter stores a value only when it really changes, then queues the matching
 * UpdateUi* method. Those methods touch views only while the fragment is resumed, so OnResume
 * replays all of them once the views exist. The picker dialogs and the time-zone list write back
 * through the same properties, and the Min, Max and Value refreshes re-run ValidateInputValue to
 * set IsValid.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Common.Helper;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.UI.Main;

namespace VELSANIA.UI.Common.Controls
{
	public class DateTimeInputFragment : BaseInputFragment
	{
		/// <summary>
		/// Holds the zone the user picked. It converts values between UTC and that zone so one
		/// instant can be shown with a different offset.
		/// </summary>
		private class TimeZoneManager
		{
			/// <summary>
			/// Starts as the device's local zone until ChangeTimeZone is called.
			/// </summary>
			private TimeZoneInfo mSelectedTimeZone = TimeZoneInfo.Local;

			public TimeZoneInfo CurrentTimeZone
			{
				get
				{
					return mSelectedTimeZone;
				}
			}

			public void ChangeTimeZone(string timeZoneId)
			{
				mSelectedTimeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZoneId);
			}

			public DateTimeOffset UtcToSelectedTimeZone(DateTimeOffset dateTime)
			{
				return TimeZoneInfo.ConvertTime(dateTime, mSelectedTimeZone);
			}

			/// <summary>
			/// Uses only the value's own offset, not the selected zone, so the result is the same
			/// instant at offset zero. For example, 10:00 +01:00 becomes 09:00 +00:00.
			/// </summary>
			public DateTimeOffset SelectedTimeZoneToUtc(DateTimeOffset dateTime)
			{
				return dateTime.ToUniversalTime();
			}
		}

		/// <summary>
		/// Serves as both the list adapter and the click listener for the time-zone dialog. A tap
		/// at index which passes that row's zone id to the callback.
		/// </summary>
		private class TimeZoneAdapter : BaseAdapter<string>, IDialogInterfaceOnClickListener
		{
			Android.App.Activity mActivity;
			Action<string> mCallback;

			public void OnClick(IDialogInterface dialog, int which)
			{
				mCallback(mValues[which]);
			}

			JavaList<string> mValues = new JavaList<string>();

			public TimeZoneAdapter(Android.App.Activity activity, Action<string> callback)
			{
				mActivity = activity;
				mCallback = callback;

				// Rows follow the order of the system zone list, so row index and list index match
				// in OnClick and GetView.
				foreach (TimeZoneInfo tz in TimeZoneInfo.GetSystemTimeZones())
				{
					mValues.Add(tz.Id);
				}
			}

			public override int Count
			{
				get { return mValues.Count; }
			}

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
				get
				{
					return mValues[position];
				}
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
                // Reuses a recycled row when one is given and inflates a new one only otherwise.
                View view = convertView ?? mActivity.LayoutInflater.Inflate(Resource.Layout.list_item, parent, false);
				TextView txtTimeZone = view.FindViewById<TextView>(Resource.Id.label);
				txtTimeZone.Text = mValues[position];
				return view;
			}
		}

		private TextView mCurrentValue;
		private TextView mLabel;
		private TextView mWarning;
		private TextView mTxtMaxInfo;
		private TextView mTxtMinInfo;
		private Button mDateBtn;
		private Button mTimeBtn;
		private Button mTimeZoneBtn;
		private LinearLayout mTimeZoneContainer;
		private LinearLayout mMaxInfoContainer;
		private LinearLayout mMinInfoContainer;
		private LinearLayout mTimeZoneDiffContainer;

		/// <summary>
		/// Shared by ChangeTimeZone and OnCreateView. It is not saved in the bundle, so a recreated
		/// fragment starts again from the local zone.
		/// </summary>
		private TimeZoneManager mTimeZoneManager = new TimeZoneManager();
		private TimeFormatter mTimeFormatter;
		private DatePickerDialog mDatePickerDialog;
		private TimePickerDialog mTimePickerDialog;

		private DateTimeOffset mDefaultValue;
		private DateTimeOffset? mMin;
		private DateTimeOffset? mMax;
		private DateTimeOffset mValue;
		private OperateType mType;
		private bool mShowTimeZoneSelection;

		public override int DescriptionResId
		{
			get
			{
				return Resource.Id.txtDescription;
			}
		}

		public override int OfflineResId
		{
			get
			{
				return Resource.Id.offlineContainer;
			}
		}

		public override int ProgressResId
		{
			get
			{
				return Resource.Id.ProgressBar;
			}
		}

		public DateTimeOffset DefaultValue
		{
			get
			{
				return mDefaultValue;
			}
			set
			{
				// EqualsExact also compares offsets. The same instant with a new offset still
				// counts as a change and refreshes the display.
				if (!mDefaultValue.EqualsExact(value))
				{
					mDefaultValue = value;
					UpdateUiDefaultValue();
				}
			}
		}

		public DateTimeOffset? Min
		{
			get
			{
				return mMin;
			}
			set
			{
				// The lifted != compares only instants. The extra offset check makes 12:00 +02:00
				// replacing 10:00 +00:00 still count as a change. A change between null and a
				// value is caught by the first test.
				if (mMin != value || mMin?.Offset != value?.Offset)
				{
					mMin = value;
					UpdateUiMin();
				}
			}
		}

		public DateTimeOffset? Max
		{
			get
			{
				return mMax;
			}
			set
			{
				if (mMax != value || mMax?.Offset != value?.Offset)
				{
					mMax = value;
					UpdateUiMax();
				}
			}
		}

		public DateTimeOffset Value
		{
			get
			{
				return mValue;
			}
			set
			{
				if (!mValue.EqualsExact(value))
				{
					mValue = value;
					UpdateUiValue();
				}
			}
		}

		protected OperateType Type
		{
			get
			{
				return mType;
			}
			set
			{
				if (mType != value)
				{
					mType = value;
					UpdateUiType();
				}
			}
		}


		bool ShowTimeZoneSelection
		{
			get
			{
				return mShowTimeZoneSelection;
			}
			set
			{
				if (mShowTimeZoneSelection != value)
				{
					mShowTimeZoneSelection = value;
					UpdateUiShowTimeZoneSelection();
				}
			}
		}

		protected override void UpdateUiIsValid()
		{
			base.UpdateUiIsValid();
			// Validation can change while the fragment is paused. In that case no view is touched,
			// and OnResume's Min, Max and Value refreshes re-run validation.
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					// An out-of-range value highlights both buttons and shows the warning. A valid
					// value restores the normal background and hides the warning.
					string warningText = IsValid ? string.Empty : Strings.SetInput_ExceededAllowableRange;
					if (IsValid)
					{
						mDateBtn.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect);
						mTimeBtn.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect);
						mWarning.Text = string.Empty;
						mWarning.Visibility = ViewStates.Gone;
					}
					else
					{
						mDateBtn.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect_highlight);
						mTimeBtn.Background = ContextCompat.GetDrawable(Context, Resource.Drawable.btn_rect_highlight);
						mWarning.Text = warningText;
						mWarning.Visibility = ViewStates.Visible;
					}
				}
			},
			"");
		}

		protected void UpdateUiDefaultValue()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					// Shown in the format chosen by the current Type, so a later Type change needs
					// this refresh again. OnResume runs it before UpdateUiType.
					mCurrentValue.Text = GetUiDateTimeDisplay(DefaultValue);
				}
			},
			"");
		}

		protected void UpdateUiMin()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					if (Min != null)
					{
						mMinInfoContainer.Visibility = ViewStates.Visible;
						mTxtMinInfo.Text = GetUiDateTimeDisplay((DateTimeOffset)Min);
					}
					else
					{
						mMinInfoContainer.Visibility = ViewStates.Gone;
						mTxtMinInfo.Text = string.Empty;
					}
					// A bound change can move Value into or out of range, so IsValid is recomputed
					// here.
					ValidateInputValue();
				}
			},
			"");
		}

		protected void UpdateUiMax()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					if (Max != null)
					{
						mMaxInfoContainer.Visibility = ViewStates.Visible;
						mTxtMaxInfo.Text = GetUiDateTimeDisplay((DateTimeOffset)Max);
					}
					else
					{
						mMaxInfoContainer.Visibility = ViewStates.Gone;
						mTxtMaxInfo.Text = string.Empty;
					}
					ValidateInputValue();
				}
			},
			"");
		}

		protected void UpdateUiValue()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					mDateBtn.Text = DateTimeHelper.ParseToDateString(Value, false);
					mTimeBtn.Text = DateTimeHelper.ParseToTimeString(Value, false);
					ValidateInputValue();
				}
			},
			"");
		}

		protected void UpdateUiType()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					// With Unknown, no case matches and the buttons keep their layout visibility.
					switch (Type)
					{
						case OperateType.DateOnly:
							mDateBtn.Visibility = ViewStates.Visible;
							mTimeBtn.Visibility = ViewStates.Gone;
							mTimeZoneContainer.Visibility = ViewStates.Gone;
							break;
						case OperateType.TimeOnly:
							mDateBtn.Visibility = ViewStates.Gone;
							mTimeBtn.Visibility = ViewStates.Visible;
							mTimeZoneContainer.Visibility = ViewStates.Visible;
							break;
						case OperateType.DateTime:
							mDateBtn.Visibility = ViewStates.Visible;
							mTimeBtn.Visibility = ViewStates.Visible;
							mTimeZoneContainer.Visibility = ViewStates.Visible;
							break;
					}

					// Runs after the switch and sets the final state of the time-zone container.
					// The container stays visible only for DateTime with ShowTimeZoneSelection
					// set, and TimeOnly ends hidden.
					UpdateTimeZoneSelectionVisibility();
				}
			},
			"");
		}

		protected void UpdateUiShowTimeZoneSelection()
		{
			RunOnUiThread(() =>
			{
				if (IsResumed)
				{
					UpdateTimeZoneSelectionVisibility();
				}
			},
			"");
		}

		/// <summary>
		/// Sets properties directly instead of Arguments. No views exist yet, so the UpdateUi*
		/// calls do nothing visible until OnResume. The values survive recreation through
		/// OnSaveInstanceState.
		/// </summary>
		public static DateTimeInputFragment NewInstance(DateTimeOffset defaultValue, DateTimeOffset? min, DateTimeOffset? max, DateTimeOffset value, bool showTimeZoneSelection, OperateType type)
		{
			var frag = new DateTimeInputFragment();
			frag.DefaultValue = defaultValue;
			frag.Min = min;
			frag.Max = max;
			frag.Value = value;
			frag.ShowTimeZoneSelection = showTimeZoneSelection;
			frag.Type = type;
			return frag;
		}

		public DateTimeInputFragment()
		{
			// Not retained across configuration changes. State must therefore round-trip through
			// the bundle written in OnSaveInstanceState.
			RetainInstance = false;
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			SaveDateTimeOffset(outState, "DefaultValue", DefaultValue);
			// Min and Max are written only when set. OnCreate uses ContainsKey on these keys to
			// tell a missing bound from a set one.
			if (Min != null)
			{
				SaveDateTimeOffset(outState, "Min", (DateTimeOffset)Min);
			}
			if (Max != null)
			{
				SaveDateTimeOffset(outState, "Max", (DateTimeOffset)Max);
			}
			SaveDateTimeOffset(outState, "Value", Value);
			outState.PutBoolean("ShowTimeZoneSelection", ShowTimeZoneSelection);
			outState.PutInt("Type", (int)Type);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// A saved bundle takes precedence over Arguments. Arguments are read only on first
			// creation, and only the keys present there replace the defaults.
			if (savedInstanceState != null)
			{
				DefaultValue = RestoreDateTimeOffset(savedInstanceState, "DefaultValue");
				if (savedInstanceState.ContainsKey("Min"))
				{
					Min = RestoreDateTimeOffset(savedInstanceState, "Min");
				}
				if (savedInstanceState.ContainsKey("Max"))
				{
					Max = RestoreDateTimeOffset(savedInstanceState, "Max");
				}
				Value = RestoreDateTimeOffset(savedInstanceState, "Value");
				ShowTimeZoneSelection = savedInstanceState.GetBoolean("ShowTimeZoneSelection");
				Type = (OperateType)savedInstanceState.GetInt("Type");
			}
			else if (Arguments != null)
			{
				if (Arguments.ContainsKey("DefaultValue"))
				{
					DefaultValue = RestoreDateTimeOffset(Arguments, "DefaultValue");
				}
				if (Arguments.ContainsKey("Min"))
				{
					Min = RestoreDateTimeOffset(Arguments, "Min");
				}
				if (Arguments.ContainsKey("Max"))
				{
					Max = RestoreDateTimeOffset(Arguments, "Max");
				}
				if (Arguments.ContainsKey("Value"))
				{
					Value = RestoreDateTimeOffset(Arguments, "Value");
				}
				if (Arguments.ContainsKey("ShowTimeZoneSelection"))
				{
					ShowTimeZoneSelection = Arguments.GetBoolean("ShowTimeZoneSelection");
				}
				if (Arguments.ContainsKey("Type"))
				{
					Type = (OperateType)Arguments.GetInt("Type");
				}
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.date_time_input_fragment);

			TextView txtOffline = view.FindViewById<TextView>(Resource.Id.txtOffline);
			txtOffline.Text = Strings.SetInput_Offline_Text;
			TextView txtTimeZone = view.FindViewById<TextView>(Resource.Id.txtTimeZone);
			txtTimeZone.Text = Strings.Server_Client_TimeZone_Different_Text;
			TextView txtMin = view.FindViewById<TextView>(Resource.Id.txtMin);
			txtMin.Text = Strings.SetInput_Min;
			TextView txtMax = view.FindViewById<TextView>(Resource.Id.txtMax);
			txtMax.Text = Strings.SetInput_Max;
			TextView txtEntryValue = view.FindViewById<TextView>(Resource.Id.txtEntryValue);
			txtEntryValue.Text = Strings.SetInput_EntryValue;

			mMinInfoContainer = view.FindViewById<LinearLayout>(Resource.Id.minInfoContainer);
			mMaxInfoContainer = view.FindViewById<LinearLayout>(Resource.Id.maxInfoContainer);
			mTxtMinInfo = view.FindViewById<TextView>(Resource.Id.txtMinInfo);
			mTxtMaxInfo = view.FindViewById<TextView>(Resource.Id.txtMaxInfo);
			mTimeZoneContainer = view.FindViewById<LinearLayout>(Resource.Id.timeZoneContainer);
			mTimeZoneDiffContainer = view.FindViewById<LinearLayout>(Resource.Id.timeZoneDiffContainer);
			mWarning = view.FindViewById<TextView>(Resource.Id.txtWarning);
			mCurrentValue = view.FindViewById<TextView>(Resource.Id.txtCurrentValue);
			mLabel = view.FindViewById<TextView>(Resource.Id.txtLabel);
			mLabel.Text = Strings.SetInput_Value;
			mDateBtn = view.FindViewById<Button>(Resource.Id.btnDate);
			mTimeBtn = view.FindViewById<Button>(Resource.Id.btnTime);
			mTimeZoneBtn = view.FindViewById<Button>(Resource.Id.btnTimeZone);

			// Shows the zone id held by the manager. After recreation this is the local zone
			// again.
			mTimeZoneBtn.Text = mTimeZoneManager.CurrentTimeZone.Id;

			// These handlers are removed in OnDestroyView, so each new view gets exactly one
			// subscription.
			mDateBtn.Click += HandleDateClick;
			mTimeBtn.Click += HandleTimeClick;
			mTimeZoneBtn.Click += HandleTimeZoneClick;

			// Shows the notice about differing server and client zones only when the machine
			// reports that they differ.
			if (VELSANIA.Core.CoreManager.Instance.Machine.IsServerClientSameTimeZone)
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
			mDateBtn.Click -= HandleDateClick;
			mTimeBtn.Click -= HandleTimeClick;
			mTimeZoneBtn.Click -= HandleTimeZoneClick;
		}

		public override void OnResume()
		{
			base.OnResume();

			// Replays every UI update now that the views exist and IsResumed is true. Setters
			// called earlier were skipped by their IsResumed checks.
			UpdateUiDefaultValue();
			UpdateUiMin();
			UpdateUiMax();
			UpdateUiValue();
			UpdateUiType();
			UpdateUiShowTimeZoneSelection();
		}

		public override void OnPause()
		{
			base.OnPause();
			if (mDatePickerDialog != null)
			{
				mDatePickerDialog.Dismiss();
			}
		}

		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// The time picker reads Is24Hour from this formatter, so the fragment must be attached
			// before the time button can be used.
			mTimeFormatter = new TimeFormatter(context);
		}

		void HandleDateClick(object sender, EventArgs e)
		{
			ShowDatePickerDialog();
		}

		void HandleTimeClick(object sender, EventArgs e)
		{
			ShowTimePickerDialog();
		}

		void HandleTimeZoneClick(object sender, EventArgs e)
		{
			GeneralDialogFragment dialog = new GeneralDialogFragment(Context);
			TimeZoneAdapter adapter = new TimeZoneAdapter(Activity, (String timeZoneId) =>
			{
				ChangeTimeZone(timeZoneId);
			});
			// The same adapter fills the list and handles taps, so a tap calls ChangeTimeZone with
			// the chosen id.
			dialog.Builder.SetAdapter(adapter, adapter);
			ParentActivity.ShowDialog(dialog, BUNDLE_TAG_DLG_DATETIMERANGE);
		}

		void HandleDateEntered(object sender, DatePickerDialog.DateSetEventArgs e)
		{
			// For these three app checks, the picked date plus the current time of day goes
			// through an invariant "g" string and is parsed as UTC. The result therefore has
			// offset zero, seconds are dropped, and a failed parse leaves result at its default
			// value.
			if (VELSANIA.Core.CoreManager.Instance.IsMELVORIOPoultryApp()
			    || VELSANIA.Core.CoreManager.Instance.IsBDPoultryApp()
			    || VELSANIA.Core.CoreManager.Instance.IsBDLayerApp()) {
				DateTime entered = e.Date;
				entered = entered.Add(mValue.TimeOfDay);
				DateTimeOffset result = new DateTimeOffset();
				string timeString = entered.ToString("g", System.Globalization.CultureInfo.InvariantCulture);
				DateTimeOffset.TryParse(timeString, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal, out result);
				Value = result;
			}
			else{
                // The date picker reports zero-based months, so +1 restores the calendar month.
                // Hour, minute, second and offset are kept from the current Value.
                Value = new DateTimeOffset(e.Year, e.Month + 1, e.DayOfMonth, mValue.Hour, mValue.Minute, mValue.Second, mValue.Offset);
			}
		}

		void HandleTimeEntered(object sender, TimePickerDialog.TimeSetEventArgs e)
		{
			// Replaces only hour and minute. Date, seconds and offset stay as they were, so a time
			// pick never moves the date.
			Value = new DateTimeOffset(mValue.Year, mValue.Month, mValue.Day, e.HourOfDay, e.Minute, mValue.Second, mValue.Offset);
		}

		private void ShowDatePickerDialog()
		{
			if (mDatePickerDialog != null)
			{
				mDatePickerDialog.Dismiss();
			}
			// Months are shifted to zero-based for the picker. For example, a March value opens
			// with month 2, and HandleDateEntered adds the 1 back.
			mDatePickerDialog = new DatePickerDialog(Context, HandleDateEntered, mValue.Year, mValue.Month - 1, mValue.Day);
			mDatePickerDialog.Show();
		}

		private void ShowTimePickerDialog()
		{
			if (mTimePickerDialog != null)
			{
				mTimePickerDialog.Dismiss();
			}
			// Opens on the current hour and minute, in 12- or 24-hour style as reported by the
			// formatter.
			mTimePickerDialog = new TimePickerDialog(Context, HandleTimeEntered, mValue.Hour, mValue.Minute, mTimeFormatter.Is24Hour);
			mTimePickerDialog.Show();
		}

		private bool IsWithinRange(DateTimeOffset? min, DateTimeOffset? max, DateTimeOffset input)
		{
			// Both bounds are inclusive and a null bound leaves that side open. With Min 08:00 and
			// Max 17:00, an input of 17:00 is valid and 17:01 is not. CompareTo compares instants,
			// so offsets do not matter.
			if ((max == null || max.Value.CompareTo(input) >= 0) && (min == null || min.Value.CompareTo(input) <= 0))
			{
				return true;
			}
			return false;
		}

		private void ValidateInputValue()
		{
			IsValid = IsWithinRange(Min, Max, Value);
		}

		private string GetUiDateTimeDisplay(DateTimeOffset dateTime)
		{
			string dateValue = DateTimeHelper.ParseToDateString(dateTime, false);
			string timeValue = DateTimeHelper.ParseToTimeString(dateTime, false);
			String value = string.Empty;

			switch (Type)
			{
				case OperateType.DateOnly:
					value = dateValue;
					break;
				case OperateType.TimeOnly:
					value = timeValue;
					break;
				default:
					value = dateValue + " " + timeValue;
					break;
			}
			return value;
		}

		public void ChangeTimeZone(string timeZoneId)
		{
			// Every value is captured as UTC before the zone changes, so each instant is
			// preserved. Only the offset used for display moves.
			DateTimeOffset oldDefChangedTimeZone = mTimeZoneManager.SelectedTimeZoneToUtc(DefaultValue);
			DateTimeOffset oldValChangedTimeZone = mTimeZoneManager.SelectedTimeZoneToUtc(Value);
			DateTimeOffset? oldMinChangedTimeZone = null;
			DateTimeOffset? oldMaxChangedTimeZone = null;
			if (Min != null)
			{
				oldMinChangedTimeZone = mTimeZoneManager.SelectedTimeZoneToUtc((DateTimeOffset)Min);
			}
			if (Max != null)
			{
				oldMaxChangedTimeZone = mTimeZoneManager.SelectedTimeZoneToUtc((DateTimeOffset)Max);
			}

			// After the switch, each captured instant is converted into the new zone. For example,
			// 10:00 +01:00 becomes 09:00 UTC, then 18:00 +09:00 in a +09:00 zone.
			mTimeZoneManager.ChangeTimeZone(timeZoneId);

			mTimeZoneBtn.Text = mTimeZoneManager.CurrentTimeZone.Id;
			// Assigning through the properties triggers their UI refreshes. The new offset alone
			// is enough to pass the setters' change checks.
			DefaultValue = mTimeZoneManager.UtcToSelectedTimeZone(oldDefChangedTimeZone);
			Value = mTimeZoneManager.UtcToSelectedTimeZone(oldValChangedTimeZone);
			if (oldMinChangedTimeZone != null)
			{
				Min = mTimeZoneManager.UtcToSelectedTimeZone((DateTimeOffset)oldMinChangedTimeZone);
			}
			if (oldMaxChangedTimeZone != null)
			{
				Max = mTimeZoneManager.UtcToSelectedTimeZone((DateTimeOffset)oldMaxChangedTimeZone);
			}
		}

		private void UpdateTimeZoneSelectionVisibility()
		{
			if (Type == OperateType.DateTime && ShowTimeZoneSelection)
			{
				mTimeZoneContainer.Visibility = ViewStates.Visible;
			}
			else
			{
				mTimeZoneContainer.Visibility = ViewStates.Gone;
			}
		}

		private const string BUNDLE_TAG_DLG_DATETIMERANGE = "DateTimeInput";

		/// <summary>
		/// Saved in the bundle as its int value. UpdateInput shares DateTime's value, so a switch
		/// on Type treats both the same.
		/// </summary>
		public enum OperateType
		{
			Unknown,
			DateOnly,
			TimeOnly,
			DateTime,
			// KeyValues' registration time: a date and a time
			UpdateInput = DateTime
		}

		public override string GetNewValue()
		{
			// Selects the format of the submitted string by Type. Unknown falls through to the
			// full date-and-time format.
			switch (this.Type)
			{
				case OperateType.DateOnly:
					return DateTimeHelper.ParseToWebAccessDateFormat(this.Value);

				case OperateType.DateTime:
					return DateTimeHelper.ParseToWebAccessFormat(this.Value);

				case OperateType.TimeOnly:
					return DateTimeHelper.ParseToWebAccessTimeFormat(this.Value);

				default:
					return DateTimeHelper.ParseToWebAccessFormat(this.Value);
			}
		}

		public override string GetNewDisplayValue()
		{
			// Builds the display text the same way as GetNewValue, using the date, time or
			// combined string for the current Type.
			switch (this.Type)
			{
				case OperateType.DateOnly:
					return DateTimeHelper.ParseToDateString(this.Value, false);

				case OperateType.DateTime:
					return DateTimeHelper.ParseToDateTimeString(this.Value, false);

				case OperateType.TimeOnly:
					return DateTimeHelper.ParseToTimeString(this.Value, false);

				default:
					return DateTimeHelper.ParseToDateTimeString(this.Value, false);
			}
		}
	}
}
