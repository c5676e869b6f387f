/*
 * A fragment for editing one decimal value with optional lower and upper bounds, using a text box,
 * a seek bar and less/more buttons that repeat while held. Each property setter stores its value
 * and calls an UpdateUi method that posts to the UI thread and does nothing unless the fragment is
 * resumed; OnResume calls them all again so earlier changes still reach the views. The nested
 * SliderUtility, built in OnCreate, converts between real values and integer seek bar progress and
 * does every range check. The slider and text box keep each other in sync by detaching their own
 * change handler while being written. ButtonPressTimer produces the repeated steps off the UI
 * thread and posts them back.
 */
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Globalization;
using System.Timers;

namespace VELSANIA.UI.Common.Controls
{
	public class NumericInputFragment : BaseInputFragment
	{
		/// <summary>
		/// Default for the stepPoint parameter of NewInstance, converted to decimal 1.
		/// </summary>
		const int DEFAULT_STEP_POINT = 1;

		/// <summary>
		/// Drives the auto-repeat while a less/more button is held; its callback is set in the
		/// constructor.
		/// </summary>
		private ButtonPressTimer mTimer = new ButtonPressTimer();

		private SeekBar mSlider;
		private EditText mTxtEditValue;
		private TextView mTxtPostUnit;
		private TextView mTxtPreUnit;
		private TextView mTxtMin;
		private TextView mTxtMax;
		private TextView mTxtDefaultValue;
		private TextView mTxtWarning;
		private TextView mTxtMaxInfo;
		private TextView mTxtMinInfo;

		private LinearLayout mValueContainer;
		private LinearLayout mMaxMinContainer;
		private LinearLayout mSliderContainer;
		private LinearLayout mMaxInfoContainer;
		private LinearLayout mMinInfoContainer;
		private Button mBtnLess;
		private Button mBtnMore;

		/// <summary>
		/// Null until OnCreate, so setters forward bounds and accuracy to it only when it exists;
		/// values set earlier reach it through its constructor.
		/// </summary>
		private SliderUtility mSliderUtility;
		private InputMethodManager mInputMethodManager;

		private decimal mDefaultValue;
		/// <summary>
		/// A null bound means that side is open: range checks never report a value beyond a null
		/// bound.
		/// </summary>
		private decimal? mMin;
		private decimal? mMax;
		private string mUnit = string.Empty;
		private bool mUnitPrefix;
		/// <summary>
		/// May lie outside the bounds; an out-of-range value is flagged by UpdateUiValue, not
		/// clamped.
		/// </summary>
		private decimal mValue;
		private decimal mStepPoint = Decimal.One;
		/// <summary>
		/// Number of decimal places used for rounding the displayed value and for the slider's
		/// resolution.
		/// </summary>
		private int mAccuracy;
		private bool mShowSlider;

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

		/// <summary>
		/// Required.
		/// </summary>
		public decimal DefaultValue
		{
			get
			{
				return mDefaultValue;
			}

			set
			{
				if (mDefaultValue != value)
				{
					mDefaultValue = value;

					UpdateUiDefaultValue();
				}
			}
		}

		/// <summary>
		/// Optional.
		/// </summary>
		public decimal? Min
		{
			get
			{
				return mMin;
			}

			set
			{
				var min = mMin;

				if (min != value)
				{
					mMin = value;

					// Before OnCreate this is skipped, and the SliderUtility constructor later
					// reads mMin instead.
					if (mSliderUtility != null)
					{
						mSliderUtility.Min = mMin;
					}

					UpdateUiMin();
				}
			}
		}

		/// <summary>
		/// Optional.
		/// </summary>
		public decimal? Max
		{
			get
			{
				return mMax;
			}

			set
			{
				var max = mMax;

				if (max != value)
				{
					mMax = value;

					if (mSliderUtility != null)
					{
						mSliderUtility.Max = mMax;
					}

					UpdateUiMax();
				}
			}
		}

		/// <summary>
		/// Optional. When ommitted, no unit will be displayed.
		/// </summary>
		public string UnitSymbol
		{
			get
			{
				return mUnit;
			}

			set
			{
				if (mUnit != value)
				{
					mUnit = value;

					UpdateUiUnit();
				}
			}
		}

		/// <summary>
		/// Optional, determines whether the unit is put in front of the value.
		/// </summary>
		public bool UnitPrefix
		{
			get
			{
				return mUnitPrefix;
			}

			set
			{
				if (mUnitPrefix != value)
				{
					mUnitPrefix = value;

					UpdateUiUnit();
				}
			}
		}

		/// <summary>
		/// Optional, determines the increment/decrement by pressing the more/less buttons.
		/// </summary>
		public decimal StepPoint
		{
			get
			{
				return mStepPoint;
			}

			set
			{
				if (mStepPoint != value)
				{
					mStepPoint = value;

					UpdateUiStepPoint();
				}
			}
		}

		public decimal Value
		{
			get
			{
				return mValue;
			}

			set
			{
				// Unlike the other setters there is no equality check, so assigning the same value
				// still revalidates it.
				mValue = value;

				UpdateUiValue();
			}
		}

		/// <summary>
		/// Required. For example 0 means 1, 1 means 0.1, 2 means 0.01 ... 16 means 0.0000000000000001.
		/// </summary>
		public int Accuracy
		{
			get
			{
				return mAccuracy;
			}

			set
			{
				if (mAccuracy != value)
				{
					mAccuracy = value;

					if (mSliderUtility != null)
					{
						mSliderUtility.Accuracy = mAccuracy; 
					}

					UpdateUiAccuracy();
				}
			}
		}

		/// <summary>
		/// Optional, determines if slider should be rendered, otherwise only the text box is shown.
		/// </summary>
		public bool ShowSlider
		{
			get
			{
				return mShowSlider;
			}

			set
			{
				if (mShowSlider != value)
				{
					mShowSlider = value;

					UpdateUiShowSlider();
				}
			}
		}

		protected virtual void UpdateUiUnit()
		{
			// The min and max labels contain the unit text, so they are rebuilt here after the
			// unit or its position changes.
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{
						if (mUnit != null && mUnit.Length > 0)
						{
							mTxtPreUnit.Text = mUnit.ToString();
							mTxtPostUnit.Text = mUnit.ToString();

							if (mUnitPrefix)
							{
								mTxtPreUnit.Visibility = ViewStates.Visible;
								mTxtPostUnit.Visibility = ViewStates.Gone;
							}
							else
							{
								mTxtPreUnit.Visibility = ViewStates.Gone;
								mTxtPostUnit.Visibility = ViewStates.Visible;
							}
						}
						else
						{
							mTxtPreUnit.Visibility = ViewStates.Gone;
							mTxtPostUnit.Visibility = ViewStates.Gone;
						}

						UpdateUiMax();
						UpdateUiMin();
					}
				});
		}

		protected virtual void UpdateUiDefaultValue()
		{
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{
						// The default is rounded to Accuracy decimal places before formatting,
						// e.g. 2.345 with Accuracy 2 shows as 2.35.
						mTxtDefaultValue.Text = RawDataHelper.GetNumberDisplayValue(this.Round(this.DefaultValue, this.Accuracy), this.Accuracy);
					}
				});
		}

		protected virtual void UpdateUiMin()
		{
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{
						mSliderUtility.Min = Min;

						// The same text feeds the slider label and the info row; an unset bound
						// gives an empty label.
						var minText = Min.HasValue ? GetValueWithUnit(this.Round(Min.Value, this.Accuracy), UnitSymbol) : string.Empty;
						mTxtMin.Text = minText;
						mTxtMinInfo.Text = minText;

						UpdateVisibility();
					}
				});
		}

		protected virtual void UpdateUiMax()
		{
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{
						// SliderMax depends on both bounds and Accuracy; this is where the seek
						// bar's range is resized.
						mSlider.Max = mSliderUtility.SliderMax;

						var maxText = Max.HasValue ? GetValueWithUnit(this.Round(Max.Value, this.Accuracy), UnitSymbol) : string.Empty;
						mTxtMax.Text = maxText;
						mTxtMaxInfo.Text = maxText;

						UpdateVisibility();
					}
				});
		}

		protected void UpdateUiStepPoint()
		{
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{						
					}
				});
		}

		protected void UpdateUiValue()
		{
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{
						// A value is valid when it is inside every set bound. Example: Min 0, Max
						// 10, Value 12 gives the highlighted border, the range warning and IsValid
						// false.
						bool entryValue = !mSliderUtility.IsOutOfRange(Value);

						if (entryValue)
						{
							mValueContainer.Background = ContextCompat.GetDrawable(this.Context, Resource.Drawable.edittext_border);
							ShowWarning(string.Empty);
						}
						else
						{
							mValueContainer.Background = ContextCompat.GetDrawable(this.Context, Resource.Drawable.edittext_border_highlight);
							ShowWarning(Strings.SetInput_NumericExceedsRange);
						}

						IsValid = entryValue;
					}
				});
		}

		protected void UpdateUiAccuracy()
		{
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{						
					}
				});
		}

		protected void UpdateUiShowSlider()
		{
			RunOnUiThread(() =>
				{
					if (this.IsResumed)
					{						
						UpdateVisibility();
					}
				});
		}

		private void UpdateVisibility()
		{
			// The slider shows only when requested and both bounds are set and not the full
			// decimal range. Otherwise each info row shows for a bound that is set and not the
			// decimal extreme: Min 0 with Max null shows only the min row.
			if (this.ShowSlider && mSliderUtility.IsSliderRelevant)
			{
				this.mSliderContainer.Visibility = ViewStates.Visible;
				this.mMaxMinContainer.Visibility = ViewStates.Visible;
				this.mMaxInfoContainer.Visibility = ViewStates.Gone;
				this.mMinInfoContainer.Visibility = ViewStates.Gone;
			}
			else
			{
				this.mSliderContainer.Visibility = ViewStates.Gone;
				this.mMaxMinContainer.Visibility = ViewStates.Gone;
				this.mMaxInfoContainer.Visibility = (Max != null && Max != decimal.MaxValue) ? ViewStates.Visible : ViewStates.Gone;
				this.mMinInfoContainer.Visibility = (Min != null && Min != decimal.MinValue) ? ViewStates.Visible : ViewStates.Gone;
			}
		}

		/// <summary>
		/// The setters run before the fragment is resumed, so their UI updates do nothing now;
		/// OnCreate builds SliderUtility from these values and OnResume applies them to the views.
		/// </summary>
		public static NumericInputFragment NewInstance(decimal defaultValue, decimal? min, decimal? max, string unitSymbol,
			bool unitPrefix, decimal value, int accuracy, decimal stepPoint = DEFAULT_STEP_POINT, bool showSlider = true)
		{
			var fragment = new NumericInputFragment();
			fragment.DefaultValue = defaultValue;
			fragment.Min = min;
			fragment.Max = max;
			fragment.UnitSymbol = unitSymbol;
			fragment.UnitPrefix = unitPrefix;
			fragment.Value = value;
			fragment.Accuracy = accuracy;
			fragment.StepPoint = stepPoint;
			fragment.ShowSlider = showSlider;

			return fragment;
		}

		#region android activity overrides

		public NumericInputFragment()
		{
			this.RetainInstance = false;

			// Each timer tick computes the next step in the held direction and applies it exactly
			// as the first press does.
			mTimer.OnTimerElapsed = (inc) =>
			{
				var value = GetNextValue(inc);
				// do operation
				UpdateValueOnButtonPressed(value);
			};
		}

		/// <summary>
		/// Decimals are saved as invariant-culture strings so they parse back whatever the device
		/// locale; bounds are saved only when set, and a missing key restores as null because
		/// TryParse fails on a null string.
		/// </summary>
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			outState.PutString("DefaultValue", DefaultValue.ToString(CultureInfo.InvariantCulture));

			if (Min.HasValue)
			{
				outState.PutString("Min", Min.Value.ToString(CultureInfo.InvariantCulture));
			}

			if (Max.HasValue)
			{
				outState.PutString("Max", Max.Value.ToString(CultureInfo.InvariantCulture));
			}

			outState.PutInt("Accuracy", Accuracy);
			outState.PutString("UnitSymbol", UnitSymbol);
			outState.PutBoolean("UnitPrefix", UnitPrefix);
			outState.PutString("Value", Value.ToString(CultureInfo.InvariantCulture));
			outState.PutString("StepPoint", StepPoint.ToString(CultureInfo.InvariantCulture));
			outState.PutBoolean("ShowSlider", ShowSlider);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// State is restored before SliderUtility is built below so it starts with the restored
			// bounds and accuracy.
			if (savedInstanceState != null)
			{
				DefaultValue = decimal.Parse(savedInstanceState.GetString("DefaultValue"), CultureInfo.InvariantCulture);

				decimal min;
				Min = decimal.TryParse(savedInstanceState.GetString("Min"), NumberStyles.Number, CultureInfo.InvariantCulture, out min) ? min : null;

				decimal max;
				Max = decimal.TryParse(savedInstanceState.GetString("Max"), NumberStyles.Number, CultureInfo.InvariantCulture, out max) ? max : null;

				int accuracy = savedInstanceState.GetInt("Accuracy");
				Accuracy = accuracy;

				UnitSymbol = savedInstanceState.GetString("UnitSymbol");
				UnitPrefix = savedInstanceState.GetBoolean("UnitPrefix");

				decimal value;
				// If parsing fails the out variable is 0, and that 0 is assigned to Value;
				// StepPoint below is handled the same way.
				decimal.TryParse(savedInstanceState.GetString("Value"), NumberStyles.Number, CultureInfo.InvariantCulture, out value);
				Value = value;

				decimal stepPoint;
				decimal.TryParse(savedInstanceState.GetString("StepPoint"), NumberStyles.Number, CultureInfo.InvariantCulture, out stepPoint);
				StepPoint = stepPoint;

				ShowSlider = savedInstanceState.GetBoolean("ShowSlider");
			}

			mInputMethodManager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);
			// Must run before OnCreateView and the UpdateUi methods, which all read
			// mSliderUtility.
			mSliderUtility = new SliderUtility(Min, Max, Accuracy);
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
			Bundle savedInstanceState)
		{
			View view = CreateView(inflater, container, savedInstanceState, Resource.Layout.numeric_input_fragment);

			var txtOffline = view.FindViewById<TextView>(Resource.Id.txtOffline);
			txtOffline.Text = Strings.SetInput_Offline_Text;

			var txtMin = view.FindViewById<TextView>(Resource.Id.txtMinInfoContainerMin);
			txtMin.Text = Strings.SetInput_Min;

			var txtMax = view.FindViewById<TextView>(Resource.Id.txtMaxInfoContainerMax);
			txtMax.Text = Strings.SetInput_Max;

			var txtEntryValue = view.FindViewById<TextView>(Resource.Id.txtEntryValue);
			txtEntryValue.Text = Strings.SetInput_EntryValue;

			mMinInfoContainer = view.FindViewById<LinearLayout>(Resource.Id.minInfoContainer);
			mMaxInfoContainer = view.FindViewById<LinearLayout>(Resource.Id.maxInfoContainer);
			mValueContainer = view.FindViewById<LinearLayout>(Resource.Id.txtValueContainer);
			mSliderContainer = view.FindViewById<LinearLayout>(Resource.Id.sliderContainer);
			mMaxMinContainer = view.FindViewById<LinearLayout>(Resource.Id.maxMinContainer);
			mBtnLess = view.FindViewById<Button>(Resource.Id.btnLess);
			mBtnMore = view.FindViewById<Button>(Resource.Id.btnMore);

			mTxtPreUnit = view.FindViewById<TextView>(Resource.Id.txtPreUnit);
			mTxtPostUnit = view.FindViewById<TextView>(Resource.Id.txtPostUnit);
			mTxtEditValue = view.FindViewById<EditText>(Resource.Id.txtValue);

			mSlider = view.FindViewById<SeekBar>(Resource.Id.sliderValue);

			mTxtMinInfo = view.FindViewById<TextView>(Resource.Id.txtMinInfo);
			mTxtMaxInfo = view.FindViewById<TextView>(Resource.Id.txtMaxInfo);
			mTxtMin = view.FindViewById<TextView>(Resource.Id.txtMin);
			mTxtMin.Text = Strings.SetInput_Min;
			mTxtMax = view.FindViewById<TextView>(Resource.Id.txtMax);
			mTxtMax.Text = Strings.SetInput_Max;
			mTxtDefaultValue = view.FindViewById<TextView>(Resource.Id.txtDefaultValue);
			mTxtWarning = view.FindViewById<TextView>(Resource.Id.txtWarning);

			// The range and slider listeners are set up before the initial sync so the seek bar
			// starts at the right position.
			mSlider.Max = mSliderUtility.SliderMax;
			mSlider.ProgressChanged += HandleProgressChanged;
			mSlider.StartTrackingTouch += HandleStartTrackingTouch;

			// HandleOnValueChangedForTextbox also attaches HandleTextChanged, which is why no
			// TextChanged subscription appears here.
			this.HandleOnValueChangedForSlider(Value);
			this.HandleOnValueChangedForTextbox(Value);

			mBtnLess.Touch += HandleBtnLessTouch;
			mBtnMore.Touch += HandleBtnMoreTouch;

			return view;
		}

		public override void OnDestroyView()
		{
			base.OnDestroyView();

			// TextChanged is removed here as well, since it was attached inside
			// HandleOnValueChangedForTextbox.
			mSlider.ProgressChanged -= HandleProgressChanged;
			mSlider.StartTrackingTouch -= HandleStartTrackingTouch;
			mBtnLess.Touch -= HandleBtnLessTouch;
			mBtnMore.Touch -= HandleBtnMoreTouch;
			mTxtEditValue.TextChanged -= HandleTextChanged;
		}

		public override void OnResume()
		{
			base.OnResume();

			// Reapplies all state, because UpdateUi calls made while not resumed had no effect.
			UpdateUiDefaultValue();
			UpdateUiMin();
			UpdateUiMax();
			UpdateUiAccuracy();
			UpdateUiUnit();
			UpdateUiValue();
			UpdateUiStepPoint();

			// Focuses and selects the whole value so typing replaces it, then opens the soft
			// keyboard.
			mTxtEditValue.RequestFocus();
			mTxtEditValue.SelectAll();
			ParentActivity.ShowSoftKeyboard(mTxtEditValue);
		}

		public override void OnPause()
		{
			base.OnPause();
			this.ParentActivity.HideSoftKeyboard(mTxtEditValue);
		}

		#endregion

		/// <summary>
		/// Down applies one step at once and then starts the repeat timer; Up, Cancel and Outside
		/// stop it. Handled stays false so the button still gets its normal touch handling.
		/// </summary>
		private void HandleBtnLessTouch(object sender, View.TouchEventArgs e)
		{
			switch (e.Event.Action)
			{
				case MotionEventActions.Down:
					{
						var value = GetNextValue(NextValue.Down);
						// do operation
						UpdateValueOnButtonPressed(value);
						DoUpdateValue(true, NextValue.Down);
					}
					break;
				case MotionEventActions.Cancel:
				case MotionEventActions.Up:
				case MotionEventActions.Outside:
					DoUpdateValue(false, NextValue.Down);
					break;
			}

			e.Handled = false;
		}

		/// <summary>
		/// Same as HandleBtnLessTouch but stepping upward.
		/// </summary>
		private void HandleBtnMoreTouch(object sender, View.TouchEventArgs e)
		{
			switch (e.Event.Action)
			{
				case MotionEventActions.Down:
					{
						var value = GetNextValue(NextValue.Up);
						// do operation
						UpdateValueOnButtonPressed(value);
						DoUpdateValue(true, NextValue.Up);
					}
					break;
				case MotionEventActions.Cancel:
				case MotionEventActions.Up:
				case MotionEventActions.Outside:
					DoUpdateValue(false, NextValue.Up);
					break;
			}

			e.Handled = false;
		}

		private void HandleStartTrackingTouch(object sender, SeekBar.StartTrackingTouchEventArgs e)
		{
			// Dragging the slider closes the soft keyboard opened for the text box.
			mInputMethodManager.HideSoftInputFromWindow(this.View.ApplicationWindowToken, HideSoftInputFlags.None);
		}

		private void HandleProgressChanged(object sender, SeekBar.ProgressChangedEventArgs e)
		{
			// Slider to Value to text box; the slider itself is not rewritten, since it was the
			// source.
			this.Value = mSliderUtility.ToRealValue(e.Progress);

			this.HandleOnValueChangedForTextbox(Value);
		}

		private void HandleTextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			decimal newValue;

			// Parses with the current culture. Unparseable text such as an empty box leaves Value
			// unchanged but marks the entry invalid with the same range warning.
			if (decimal.TryParse(e.Text.ToString(), out newValue))
			{
				Value = newValue;
				HandleOnValueChangedForSlider(Value);
			}
			else
			{
				mValueContainer.Background = ContextCompat.GetDrawable(this.Context, Resource.Drawable.edittext_border_highlight);
				ShowWarning(Strings.SetInput_NumericExceedsRange);
				IsValid = false;
			}
		}

		private void HandleOnValueChangedForSlider(decimal realValue)
		{
			if (this.ShowSlider && mSliderUtility.IsSliderRelevant)
			{
				// The handler is detached while setting progress so a programmatic change does not
				// write a truncated slider value back into Value. Example: Min 0, Max 1000,
				// Accuracy 0 maps 7 to progress (int)(7/1000*100) = 0, which would turn 7 into 0.
				mSlider.ProgressChanged -= HandleProgressChanged;
				var sliderValue = mSliderUtility.ToSliderValue(realValue);

				if (mSlider.Progress != sliderValue)
				{
					mSlider.Progress = sliderValue;
				}

				mSlider.ProgressChanged += HandleProgressChanged;
			}
		}

		public void HandleOnValueChangedForTextbox(decimal realValue)
		{
			// Detached for the same reason; the text shows Value rounded to Accuracy and is
			// written only when it differs. This method is also what attaches HandleTextChanged.
			mTxtEditValue.TextChanged -= HandleTextChanged;
			var value = RawDataHelper.GetNumberDisplayValue(this.Round(realValue, this.Accuracy), this.Accuracy);

			if (mTxtEditValue.Text != value)
			{
				mTxtEditValue.Text = value;
			}

			mTxtEditValue.TextChanged += HandleTextChanged;
		}

		/// <summary>
		/// Button steps update both views, then put the caret at the end of the text.
		/// </summary>
		private void UpdateValueOnButtonPressed(decimal realValue)
		{
			Value = realValue;
			HandleOnValueChangedForSlider(Value);
			HandleOnValueChangedForTextbox(Value);

			if (mTxtEditValue.Text.Length >= 0)
			{
				mTxtEditValue.SetSelection(mTxtEditValue.Text.Length);
			}
		}

		/// <summary>
		/// Above max while stepping up, or below min while stepping down, leaves Value unchanged;
		/// stepping back toward the range snaps to the nearer bound. Otherwise it moves by
		/// StepPoint, clamped to the bound it crossed. Example: Min 0, Max 10, StepPoint 3: 9 up
		/// gives 10, 15 down gives 10, 4 down gives 1.
		/// </summary>
		private decimal GetNextValue(NextValue nextValueStep)
		{
			if ((mSliderUtility.IsBiggerThanMax(Value) && nextValueStep == NextValue.Up) ||
				(mSliderUtility.IsSmallerThanMin(Value) && nextValueStep == NextValue.Down))
			{
				return Value;
			}

			decimal nextRealValue = Value;

			if (mSliderUtility.IsBiggerThanMax(Value) && nextValueStep == NextValue.Down)
			{
				nextRealValue = mSliderUtility.Max.Value;
			}
			else if (mSliderUtility.IsSmallerThanMin(Value) && nextValueStep == NextValue.Up)
			{
				nextRealValue = mSliderUtility.Min.Value;
			}
			else
			{
				nextRealValue = nextValueStep == NextValue.Up ? nextRealValue + StepPoint : nextRealValue - StepPoint;

				if (mSliderUtility.IsOutOfRange(nextRealValue))
				{
					// The crossed bound is always set, because a null bound is never reported as
					// out of range.
					nextRealValue = nextValueStep == NextValue.Up ? mSliderUtility.Max.Value : mSliderUtility.Min.Value;
				}
			}

			return nextRealValue;
		}

		private decimal Round(decimal value, int accuracy)
		{
			// Midpoints round away from zero: 2.5 with accuracy 0 gives 3, and -0.125 with
			// accuracy 2 gives -0.13.
			return Math.Round(value, accuracy, MidpointRounding.AwayFromZero);
		}

		private void DoUpdateValue(bool start, NextValue nextValueStep)
		{
			if (start)
			{
				mTimer.Start(nextValueStep);
			}
			else
			{
				mTimer.Stop();
			}
		}

		private void ShowWarning(string message)
		{
			// An empty or null message hides the warning instead of showing blank text.
			if (string.IsNullOrEmpty(message))
			{
				mTxtWarning.Visibility = ViewStates.Gone;
			}
			else
			{
				mTxtWarning.Text = message;
				mTxtWarning.Visibility = ViewStates.Visible;
			}
		}

		private string GetValueWithUnit(decimal value, string unitSymbol)
		{
			if (UnitPrefix)
			{
				// The value uses decimal's default formatting; with an empty symbol the separating
				// space is still added.
				return unitSymbol + " " + value;
			}

			return value + " " + unitSymbol;
		}

		public override string GetNewValue()
		{
			// Invariant culture keeps the stored value independent of locale, e.g. Value 3.14159
			// with Accuracy 2 gives "3.14".
			return Round(Value, Accuracy).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public override string GetNewDisplayValue()
		{
			var newValue = GetNewValue();
			// The unit position is passed on as the words "left" or "right".
			var unitPlacement = mUnitPrefix ? "left" : "right";
			return KeyValueDataHelper.GetDisplayValue(ValueDataType.Number, newValue, string.Empty, mSliderUtility.Accuracy, mUnit, unitPlacement);
		}

		private enum NextValue
		{
			Up,
			Down
		}

		/// <summary>
		/// Repeats a step while a button is held. The first tick comes after 500 ms and the next
		/// after 200 ms. The gap then shrinks by 2 ms down to 180, by 5 ms down to 150, and by 8 ms
		/// down to 46 ms, where it stays. Ticks fire on a timer thread and are posted through a
		/// Handler to the thread that created this object.
		/// </summary>
		private class ButtonPressTimer
		{
			private System.Timers.Timer mTimer;
			private Android.OS.Handler mHandler = new Android.OS.Handler();
			private NextValue mNextValueStep = NextValue.Down;

			public Action<NextValue> OnTimerElapsed { get; set; }

			const int INITIAL_DELAY = 500;
			const int DELAY = 200;

			public void Start(NextValue nextValueStep)
			{
				// A second Start while running is ignored; Stop clears the timer so the next press
				// begins again with the 500 ms delay.
				if (mTimer == null)
				{
					mTimer = new System.Timers.Timer();

					mTimer.Interval = INITIAL_DELAY;
					mTimer.Start();

					mTimer.Elapsed += new ElapsedEventHandler((sender, e) =>
						{
							mNextValueStep = nextValueStep;

							if (mTimer.Interval == INITIAL_DELAY)
							{
								mTimer.Stop();
								mTimer.Interval = DELAY;
								mTimer.Start();
							}
							else if (mTimer.Interval > DELAY - 20)
							{
								mTimer.Stop();
								mTimer.Interval -= 2;
								mTimer.Start();
							}
							else if (mTimer.Interval > DELAY - 50)
							{
								mTimer.Stop();
								mTimer.Interval -= 5;
								mTimer.Start();
							}
							else if (mTimer.Interval > DELAY - 150)
							{
								mTimer.Stop();
								mTimer.Interval -= 8;
								mTimer.Start();
							}

							if (OnTimerElapsed != null)
							{
								// Posting through the Handler moves the callback, which updates
								// views, off the timer thread.
								Action operation = () => OnTimerElapsed(mNextValueStep);
								mHandler.Post(operation);
							}
						});
				}
			}

			public void Stop()
			{
				if (mTimer != null)
				{
					mTimer.Stop();
					mTimer = null;
				}
			}
		}

		/// <summary>
		/// Maps real values to integer seek bar progress in one of two ways. If the range holds
		/// fewer than 100 steps of the current accuracy, each progress unit is one step: Min 0, Max
		/// 5, Accuracy 1 gives 0..50, and 2.3 is 23. Otherwise progress is a percentage of the
		/// range: Min 0, Max 1000, Accuracy 0 gives 0..100, and 250 is 25.
		/// </summary>
		private class SliderUtility
		{
			public const int DEFAULT_MAX = 100;
			public const int DEFAULT_MIN = 0;
			public const int MAXIMUM_ALLOWED_PROGRESS = 100;

			private decimal? mMax;
			private decimal? mMin;

			private int mAccuracyMultiplier = 1;
			private int mSliderProgressCount = 0;
			private int mAccuracy = 0;

			public decimal? Max
			{
				get
				{
					return mMax;
				}
				set
				{
					var max = mMax;

					if (max != value)
					{
						mMax = value;
						// The step count depends on both bounds and the accuracy, so every change
						// to any of them recomputes it.
						mSliderProgressCount = GetSliderProgressCount();
					}
				}
			}

			public decimal? Min
			{
				get
				{
					return mMin;
				}
				set
				{
					var min = mMin;

					if (min != value)
					{
						mMin = value;
						mSliderProgressCount = GetSliderProgressCount();
					}
				}
			}

			public decimal? RealIncInterval { get; set; }

			public decimal RealIncIntervalValue
			{
				get
				{
					return this.RealIncInterval.HasValue ? RealIncInterval.Value : Decimal.One / mAccuracyMultiplier;
				}
			}

			public int SliderIncInterval
			{
				get
				{
					if (this.RealIncInterval.HasValue)
					{
						return (int)(RealIncInterval * mAccuracyMultiplier).Value;
					}
					else
					{
						return 1;
					}
				}
			}

			public int Accuracy
			{
				get
				{
					return mAccuracy;
				}
				set
				{
					if (mAccuracy != value)
					{
						mAccuracy = value;
						mAccuracyMultiplier = GetAccuracyMultiplier(mAccuracy);
						mSliderProgressCount = GetSliderProgressCount();
					}
				}
			}

			public SliderUtility(decimal? min, decimal? max, int accuracy)
			{
				Min = min;
				Max = max;
				Accuracy = accuracy;
			}

			public bool IsSliderRelevant
			{
				get
				{
					// The slider needs two set bounds; the full decimal range counts as having
					// none.
					if (Max != null && Max == decimal.MaxValue && Min == decimal.MinValue)
					{
						return false;
					}
					else if (Max != null && Min != null)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}

			public int SliderMax
			{
				get
				{
					int returnValue = 0;

					try
					{
						if (IsSliderRelevant)
						{
							// Capped at 100, so in percentage mode the seek bar has at most 100
							// positions.
							if (mSliderProgressCount > MAXIMUM_ALLOWED_PROGRESS)
							{
								returnValue = MAXIMUM_ALLOWED_PROGRESS;
							}
							else
							{
								returnValue = mSliderProgressCount;
							}
						}
						else
						{
							returnValue = MAXIMUM_ALLOWED_PROGRESS;
						}
					}
					catch (OverflowException)
					{
						returnValue = int.MaxValue;
					}

					return returnValue;
				}
			}

			public int ToSliderValue(decimal value)
			{
				try
				{
					if (mSliderProgressCount < MAXIMUM_ALLOWED_PROGRESS)
					{
						return (int)((value - Min.Value) * mAccuracyMultiplier);
					}
					else
					{
						return (int)(((value - Min.Value) / (Max.Value - Min.Value)) * MAXIMUM_ALLOWED_PROGRESS);
					}
				}
				catch
				{
					// Any failure in the conversion puts the thumb at the end of the seek bar.
					return SliderMax;
				}
			}

			public decimal ToRealValue(int value)
			{
				if (mSliderProgressCount < MAXIMUM_ALLOWED_PROGRESS)
				{
					// Inverse of ToSliderValue: with Min 0 and a multiplier of 10, progress 23
					// gives 2.3; in percentage mode with Min 0 and Max 1000, progress 25 gives
					// 250.
					return (decimal)value / mAccuracyMultiplier + Min.Value;
				}
				else
				{
					return (decimal)value / MAXIMUM_ALLOWED_PROGRESS * (Max.Value - Min.Value) + Min.Value;
				}
			}

			public bool IsBiggerThanMax(decimal value)
			{
				// A null bound is never exceeded, and a value equal to the bound is in range.
				if (!Max.HasValue || (Max.HasValue && value <= Max.Value))
				{
					return false;
				}
				else
				{
					return true;
				}
			}

			public bool IsSmallerThanMin(decimal value)
			{
				if (!Min.HasValue || (Min.HasValue && value >= Min.Value))
				{
					return false;
				}
				else
				{
					return true;
				}
			}

			public bool IsOutOfRange(decimal value)
			{
				return IsSmallerThanMin(value) || IsBiggerThanMax(value);
			}

			private int GetAccuracyMultiplier(int accuracy)
			{
				try
				{
					// 10 to the power accuracy: accuracy 2 gives 100, so one step is 0.01.
					return (int)Math.Pow(10, accuracy);
				}
				catch (OverflowException)
				{
					return int.MaxValue;
				}
			}

			private int GetSliderProgressCount()
			{
				try
				{
					if (Max.HasValue && Min.HasValue)
					{
						// The decimal-to-int cast throws OverflowException for very wide ranges.
						// Min -1e10 and Max 1e10 then give int.MaxValue, which selects percentage
						// mode.
						return (int)((Max.Value - Min.Value) * mAccuracyMultiplier);
					}
					else
					{
						return MAXIMUM_ALLOWED_PROGRESS;
					}
				}
				catch (OverflowException)
				{
					return int.MaxValue;
				}
			}
		}
	}
}
