/*
 * Shows a dialog for entering a decimal number with an optional unit symbol, checks it against a
 * minimum and maximum on every edit, and reports the result to the target fragment through
 * INumericV2InputDialogListener. NewInstance rounds the initial value and stores decimals as
 * invariant-culture strings in the Arguments bundle, and OnCreate and OnSaveInstanceState move
 * them between that bundle, saved state and fields. OnResume pushes field values into the views
 * and subscribes to button and text events, which OnPause removes. Each text change is parsed into
 * Value and sets HasError, whose setter refreshes the error label; the positive button confirms
 * only while HasError is false, after rounding Value to the stored precision.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Text;

namespace VELSANIA.UI.RichObject.InlineDetail.Inputs
{
    public class NumericV2InputDialog : BaseInputDialogFragment
    {
        #region Interface
        public interface INumericV2InputDialogListener
        {
            void NumericV2InputDialogPositiveClick(int position, int section, int row, NumericV2InputDialog dialog);
            void NumericV2InputDialogNegativeClick(int position, int section, int row, NumericV2InputDialog dialog);
        }
        #endregion

        #region Static const
        /// <summary>
        /// Decimal values travel as invariant-culture strings under these keys because Bundle has
        /// no decimal type; a key is absent when its value is null.
        /// </summary>
        protected static readonly string PARAMS_MIN = "Min";
        protected static readonly string PARAMS_MAX = "Max";
        protected static readonly string PARAMS_PRECISION = "UnitPrecision";
        protected static readonly string PARAMS_UNIT_PREFIX = "UnitPrefix";
        protected static readonly string PARAMS_UNIT_SYMBOL = "UnitSymbol";
        protected static readonly string PARAMS_OLD_VALUE = "OldValue";
        protected static readonly string PARAMS_VALUE = "Value";
        #endregion

        #region Fields
        INumericV2InputDialogListener mListener;
        TextView mTitleTextView;
        ImageView mTitleImage;
        Button mButton1;
        Button mButton2;
        EditText mEditText;
        TextView mTextPreUnit;
        TextView mTextPostUnit;
        TextView mTextError;

        /// <summary>
        /// A null bound makes ValidateValue always report an error, so both bounds must be set for
        /// any value to be accepted.
        /// </summary>
        decimal? mMin;
        decimal? mMax;
        /// <summary>
        /// Decimal places used when rounding in NewInstance and on confirmation; NewInstance stores
        /// it as zero or more.
        /// </summary>
        int mPrecision;
        /// <summary>
        /// True shows the unit before the number, false after it.
        /// </summary>
        bool mUnitPrefix;
        string mUnitSymbol = string.Empty;

        bool mHasError;
        #endregion

        #region Properties
        public string ContentDescriptionId { get; set; }

        /// <summary>
        /// Last successfully parsed or initial value; null when there was neither an old value nor
        /// a minimum.
        /// </summary>
        public decimal? Value { get; private set; }

        /// <summary>
        /// The setter refreshes the error label only when the flag actually changes, so repeated
        /// validation with the same outcome does no view work.
        /// </summary>
        public bool HasError
        {
            get
            {
                return this.mHasError;
            }
            set
            {
                if (this.mHasError != value)
                {
                    this.mHasError = value;
                    UpdateUiError();
                }
            }
        }
        #endregion

        #region UI Update Methods
        protected void UpdateUiTitleText()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    this.mTitleTextView.Text = GetTitle(Activity);
                }
            });
        }

        void UpdateUiValue()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // Uses current-culture formatting, and a null Value shows as empty text.
                    this.mEditText.Text = this.Value.ToString();
                }
            });
        }

        void UpdateUiTitleImageResource()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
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

        void UpdateUiUnit()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    // Both unit labels carry the symbol; UpdateUiUnitVisibility decides which one
                    // is visible.
                    this.mTextPreUnit.Text = this.mUnitSymbol;
                    this.mTextPostUnit.Text = this.mUnitSymbol;
                }
            });
        }

        void UpdateUiUnitVisibility()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    if (this.mUnitPrefix)
                    {
                        this.mTextPreUnit.Visibility = ViewStates.Visible;
                        this.mTextPostUnit.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        this.mTextPreUnit.Visibility = ViewStates.Gone;
                        this.mTextPostUnit.Visibility = ViewStates.Visible;
                    }
                }
            });
        }

        void UpdateUiError()
        {
            RunOnUiThread(() =>
            {
                if (IsResumed)
                {
                    this.mTextError.Visibility = this.mHasError ? ViewStates.Visible : ViewStates.Gone;
                }
            });
        }
        #endregion

        #region New Instance
        public static NumericV2InputDialog NewInstance(decimal? oldValue, decimal? min, decimal? max, int precision, bool unitPrefix, string unitSymbol, int position, int section, int row, string titleText, string positiveButtonText, string negativeButtonText)
        {
            NumericV2InputDialog fragment = new NumericV2InputDialog();

            // Negative precision is clamped to 0 so decimal.Round never gets a negative digit
            // count.
            precision = precision < 0 ? 0 : precision;
            // The old value is rounded away from zero, so 2.345 at precision 2 becomes 2.35;
            // without an old value the minimum is the start, and without either no value key is
            // written and Value stays null.
            var dialogRealOldValue = oldValue.HasValue ? Round(oldValue.Value, precision) : min;

            Bundle args = new Bundle();
            args = AppendDialogArgument(args, titleText, positiveButtonText, negativeButtonText, null);
            args = AppendInputArgument(args, position, section, row);
            if (dialogRealOldValue.HasValue)
            {
                args.PutString(PARAMS_VALUE, dialogRealOldValue.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (min.HasValue)
            {
                args.PutString(PARAMS_MIN, min.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (max.HasValue)
            {
                args.PutString(PARAMS_MAX, max.Value.ToString(CultureInfo.InvariantCulture));
            }
            args.PutInt(PARAMS_PRECISION, precision);
            args.PutBoolean(PARAMS_UNIT_PREFIX, unitPrefix);
            args.PutString(PARAMS_UNIT_SYMBOL, unitSymbol);

            fragment.Arguments = args;
            return fragment;
        }
        #endregion

        #region Fragment LifeCycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The target fragment must implement INumericV2InputDialogListener; the direct cast
            // throws InvalidCastException for any other type.
            this.mListener = (INumericV2InputDialogListener)this.TargetFragment;
            // Saved state wins over Arguments so an edit survives recreation; decimals are parsed
            // with the invariant culture to match how they were written.
            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey(PARAMS_VALUE))
                {
                    this.Value = decimal.Parse(savedInstanceState.GetString(PARAMS_VALUE), CultureInfo.InvariantCulture);
                }
                if (savedInstanceState.ContainsKey(PARAMS_MIN))
                {
                    this.mMin = decimal.Parse(savedInstanceState.GetString(PARAMS_MIN), CultureInfo.InvariantCulture);
                }
                if (savedInstanceState.ContainsKey(PARAMS_MAX))
                {
                    this.mMax = decimal.Parse(savedInstanceState.GetString(PARAMS_MAX), CultureInfo.InvariantCulture);
                }
                this.mPrecision = savedInstanceState.GetInt(PARAMS_PRECISION);
                this.mUnitPrefix = savedInstanceState.GetBoolean(PARAMS_UNIT_PREFIX);
                this.mUnitSymbol = savedInstanceState.GetString(PARAMS_UNIT_SYMBOL);
            }
            else
            {
                if (Arguments.ContainsKey(PARAMS_VALUE))
                {
                    this.Value = decimal.Parse(Arguments.GetString(PARAMS_VALUE), CultureInfo.InvariantCulture);
                }
                if (Arguments.ContainsKey(PARAMS_MIN))
                {
                    this.mMin = decimal.Parse(Arguments.GetString(PARAMS_MIN), CultureInfo.InvariantCulture);
                }
                if (Arguments.ContainsKey(PARAMS_MAX))
                {
                    this.mMax = decimal.Parse(Arguments.GetString(PARAMS_MAX), CultureInfo.InvariantCulture);
                }
                this.mPrecision = Arguments.GetInt(PARAMS_PRECISION);
                this.mUnitPrefix = Arguments.GetBoolean(PARAMS_UNIT_PREFIX);
                this.mUnitSymbol = Arguments.GetString(PARAMS_UNIT_SYMBOL);
            }
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (this.Value.HasValue)
            {
                outState.PutString(PARAMS_VALUE, this.Value.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (this.mMin.HasValue)
            {
                outState.PutString(PARAMS_MIN, this.mMin.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (this.mMax.HasValue)
            {
                outState.PutString(PARAMS_MAX, this.mMax.Value.ToString(CultureInfo.InvariantCulture));
            }
            outState.PutInt(PARAMS_PRECISION, this.mPrecision);
            outState.PutBoolean(PARAMS_UNIT_PREFIX, this.mUnitPrefix);
            outState.PutString(PARAMS_UNIT_SYMBOL, this.mUnitSymbol);
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Activity);

            View view = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.inputdialog_numericv2, null, false);
            this.mTitleImage = view.FindViewById<ImageView>(Resource.Id.InputDialog_NumericV2_Icon);
            this.mTitleTextView = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_Title);
            this.mEditText = view.FindViewById<EditText>(Resource.Id.InputDialog_NumericV2_EditText);
            this.mTextPreUnit = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_PreUnit);
            this.mTextPostUnit = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_PostUnit);
            this.mTextError = view.FindViewById<TextView>(Resource.Id.InputDialog_NumericV2_Error);
            this.mTextError.Text = Core.Resources.Strings.Strings.NumericInput_InvalidInput;
            this.mButton1 = view.FindViewById<Button>(Resource.Id.InputDialog_NumericV2_Button1);
            this.mButton2 = view.FindViewById<Button>(Resource.Id.InputDialog_NumericV2_Button2);
            

            if (this.mPositiveButtonText != null || this.mPositiveButtonTextResId != -1)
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

            builder.SetView(view);

            var dialog = builder.Create();
            // Asks for the soft keyboard to be shown when the dialog opens.
            dialog.Window.SetSoftInputMode(SoftInput.StateVisible);

            // Runs after the views are found above, since it writes to them.
            SetContentDescriptionId();
            return dialog;
        }


        public override void OnResume()
        {
            base.OnResume();

            // Field state is applied to the views, and ValidateValue sets the initial error state
            // before any typing.
            UpdateUiTitleText();
            UpdateUiTitleImageResource();
            UpdateUiValue();
            UpdateUiUnit();
            UpdateUiUnitVisibility();
            UpdateUiError();
            ValidateValue();

            mButton1.Click += Button1_Click;
            mButton2.Click += Button2_Click;
            mEditText.TextChanged += HandleOnTextChanged;

            // Focus and selection let the first keystroke replace the shown value.
            this.mEditText.RequestFocus();
            this.mEditText.SelectAll();
        }

        public override void OnPause()
        {
            base.OnPause();

            mButton1.Click -= Button1_Click;
            mButton2.Click -= Button2_Click;
            mEditText.TextChanged -= HandleOnTextChanged;
        }

        void HandleOnTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            decimal value;
            // The current culture's decimal separator is swapped for "." before an invariant
            // parse, so with "," as separator "1,5" becomes "1.5" and parses as 1.5.
            // NumberStyles.Float allows a sign, exponent and surrounding white space but no group
            // separators, so "1,000" fails when the separator is ".".
            if (decimal.TryParse(e.Text.ToString().Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, "."), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                this.Value = value;
                ValidateValue();
            }
            else
            {
                // On failure, including empty text, Value keeps the last parsed number and only
                // the error flag changes, which blocks the positive button.
                this.HasError = true;
            }
        }

        void ValidateValue()
        {
            // The range check is inclusive: with min 0 and max 10, 10 passes and 10.01 fails.
            if (!this.Value.HasValue || !this.mMin.HasValue || !this.mMax.HasValue)
            {
                this.HasError = true;
            }
            else if (this.Value < this.mMin || this.Value > this.mMax)
            {
                this.HasError = true;
            }
            else
            {
                this.HasError = false;
            }
        }

        /// <summary>
        /// AwayFromZero sends midpoints outward: 2.5 at precision 0 gives 3 and -2.5 gives -3,
        /// where banker's rounding would give 2 and -2.
        /// </summary>
        static decimal Round(decimal value, int precision)
        {
            return decimal.Round(value, precision, MidpointRounding.AwayFromZero);
        }

        void Button1_Click(object sender, EventArgs e)
        {
            // A click while HasError is set does nothing and the dialog stays open.
            if (!this.HasError)
            {
                // ValidateValue clears the error only when Value is set, so Value has a value
                // here; 3.14159 at precision 2 reaches the listener as 3.14.
                this.Value = Round(this.Value.Value, this.mPrecision);
                this.mListener.NumericV2InputDialogPositiveClick(this.mPosition, this.mSection, this.mRow, this);
                Dismiss();
            }
        }

        void Button2_Click(object sender, EventArgs e)
        {
            this.mListener.NumericV2InputDialogNegativeClick(this.mPosition, this.mSection, this.mRow, this);
            Dismiss();
        }
        #endregion

        void SetContentDescriptionId()
        {
            // Accessibility ids are the ContentDescriptionId followed by ".input", ".ok" or
            // ".cancel".
            this.mEditText.ContentDescription = string.Format("{0}.{1}", this.ContentDescriptionId, "input");
            this.mButton1.ContentDescription = string.Format("{0}.{1}", this.ContentDescriptionId, "ok");
            this.mButton2.ContentDescription = string.Format("{0}.{1}", this.ContentDescriptionId, "cancel");
        }
    }
}
