/*
 * Edits a rich object's key values inline. A subclass maps each row to its key info and key value,
 * and EditKeyValueRow opens an input dialog suited to that row's value type. Each dialog is shown
 * with this fragment as its target and carries position, section and row. Its positive-click
 * callback can therefore find the row again and pass the new raw and display values through
 * HandleUpdateKeyValue, which wraps the subclass's UpdateKeyValue in optional before and after
 * hooks. RequestId and ParentId survive recreation, and RequestId links the fragment to
 * FragmentsEventManager from OnCreate to OnDestroy. While resumed, the fragment follows the core
 * state machine and reports online or offline through UpdateConnectionState.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Common.Helper;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.States;
using VELSANIA.UI.Main;
using VELSANIA.UI.RichObject.Detail;
using VELSANIA.UI.RichObject.InlineDetail.Inputs;
using Newtonsoft.Json.Linq;
using Org.Json;

namespace VELSANIA.UI.RichObject.InlineDetail
{
    /// <summary>
    /// Implements the listener interface of every input dialog it opens, so each dialog shown with
    /// this fragment as target has a matching pair of positive and negative callbacks below.
    /// </summary>
    public abstract class BaseRichedObjectDetailFragment : BaseFragment,
        NumericV2InputDialog.INumericV2InputDialogListener,
        DateInputDialogFragment.IDateInputDialogListener,
        DateTimeInputDialogFragment.IDateTimeInputDialogListener,
        SimpleObjectInputDialogFragment.IObjectInputDialogListener,
        EnumInputDialogFragment.IEnumInputDialogListener
    {
        /// <summary>
        /// Id under which this fragment is registered with FragmentsEventManager; OnCreate
        /// registers only a positive value, and EditKeyValueRow replaces it on each edit.
        /// </summary>
        protected int RequestId { get; set; }
        /// <summary>
        /// The base class only stores and restores this value, together with RequestId.
        /// </summary>
        public string ParentId { get; set; }

        /// <summary>
        /// Handed to KeyValueSetPointHelper in EditKeyValueRow; its effect lies in that helper.
        /// </summary>
        protected abstract bool AllowOfflineEditing { get; }
        protected abstract bool ShowIsRequiredIndicator { get; }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            // These keys must match the ones read back in OnCreate.
            outState.PutString("ParentId", ParentId);
            outState.PutInt("RequestId", RequestId);
        }

        /// <summary>
        /// OriginId and LocationId are passed by ShowSetpoint to the object input dialog.
        /// </summary>
        public abstract string OriginId { get; set; }
        public abstract string LocationId { get; set; }
        public abstract string ObjectId { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Saved state wins over arguments, which are read only on first creation, so a
            // RequestId reassigned by an edit is not replaced by the original argument after
            // recreation.
            if (savedInstanceState != null)
            {
                if (savedInstanceState.ContainsKey("RequestId"))
                {
                    RequestId = savedInstanceState.GetInt("RequestId");
                }

                if (savedInstanceState.ContainsKey("ParentId"))
                {
                    ParentId = savedInstanceState.GetString("ParentId");
                }
            }
            else
            {
                if (Arguments != null)
                {
                    if (Arguments.ContainsKey("RequestId"))
                    {
                        RequestId = Arguments.GetInt("RequestId");
                    }

                    if (Arguments.ContainsKey("ParentId"))
                    {
                        ParentId = Arguments.GetString("ParentId");
                    }
                }
            }

            // A fragment created without a positive id stays unregistered until its first edit.
            if (RequestId > 0)
            {
                FragmentsEventManager.Instance.RegisterTargetListener(RequestId, this);
            }
        }

        /// <summary>
        /// Rows are addressed by section and row; these indices travel through every dialog and
        /// return in the callbacks, so GetRowKeyValue and UpdateKeyValue reach the same row again.
        /// </summary>
        protected abstract void GetActualPosition(int position, out int section, out int row);
        protected abstract ValueDataType GetRowDataType(int section, int row);
        protected abstract IKeyInfo GetRowKeyInfo(int section, int row);
        protected abstract IObjKeyValue GetRowKeyValue(int section, int row);
        protected abstract void UpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue);
        /// <summary>
        /// A null controller makes ShowObjectInput return an error instead of opening a dialog.
        /// </summary>
        protected abstract ISimpleObjectController GetSimpleObjectController(string typeDescriptor);

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Unregisters whatever id RequestId holds now, which is the one assigned by the latest
            // edit if there was one.
            FragmentsEventManager.Instance.UnregisterTarget(RequestId);
        }

        public override void OnPause()
        {
            base.OnPause();
            // Removal here balances the addition in OnResume, so repeated pause and resume cycles
            // never stack handlers.
            CoreManager.Instance.Machine.StateChanged -= HandleStateChanged;
        }

        public override void OnResume()
        {
            base.OnResume();
            CoreManager.Instance.Machine.StateChanged += HandleStateChanged;
        }

        /// <summary>
        /// Registers a fresh request id, builds the fallback error data that ShowSetpoint reports
        /// if no dialog can be shown, and maps the key's declared value type to a ValueDataType.
        /// </summary>
        protected virtual void EditKeyValueRow(int position, int sectionIndex, int rowIndex)
        {
            IKeyInfo keyInfo = GetRowKeyInfo(sectionIndex, rowIndex);
            IObjKeyValue keyValue = GetRowKeyValue(sectionIndex, rowIndex);

            // The new id replaces RequestId, so OnSaveInstanceState stores it and OnDestroy
            // unregisters it.
            RequestId = FragmentsEventManager.Instance.RegisterTargetListener(this);

            KeyValueSetPointHelper helper = new KeyValueSetPointHelper(AllowOfflineEditing);
            var valueType = KeyValueDataHelper.GetKeyValueDataType(keyInfo.ValueType);
            ShowSetpoint(position, sectionIndex, rowIndex, valueType, keyInfo, keyValue, helper.ErrData);
        }

        /// <summary>
        /// When the server settings or the key are read-only, this does nothing: no dialog and no
        /// message. Otherwise valueType selects an opener, and a type with no case, or an opener
        /// that returns an error, ends with a short toast.
        /// </summary>
        private void ShowSetpoint(int position, int sectionIndex, int rowIndex, ValueDataType valueType, IKeyInfo keyinfo, IObjKeyValue keyvalue, ErrorData errData)
        {
            bool isShow = false;

            if (!CoreManager.Instance.ServerSettings.ReadOnly && !KeyValueDataHelper.IsReadOnly(keyinfo, keyvalue))
            {
                ErrorData showErr = null;
                switch (valueType)
                {
                    case ValueDataType.Double:
                        showErr = ShowNumericV2Input(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isShow = true;
                        break;
                    case ValueDataType.Date:
                        showErr = ShowDateInput(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isShow = true;
                        break;
                    case ValueDataType.DateTime:
                        showErr = ShowDatetimeInput(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isShow = true;
                        break;
                    // ShowEnumListInput always returns null, so its result is not checked.
                    case ValueDataType.EnumString:
                        ShowEnumListInput(position, sectionIndex, rowIndex, keyinfo, keyvalue);
                        isShow = true;
                        break;
                    case ValueDataType.Object:
                        var simpleObjController = GetSimpleObjectController(keyvalue.TypeDescriptor);
                        showErr = ShowObjectInput(position, sectionIndex, rowIndex, OriginId, LocationId, keyinfo, keyvalue, simpleObjController);
                        isShow = true;
                        break;
                    // Counts as shown without opening anything, so this type gets neither a dialog
                    // nor a toast.
                    case ValueDataType.OrgHistoryList:
                        isShow = true;
                        break;
                    default:
                        isShow = false;
                        break;
                }

                // An opener's error replaces the helper's error data; for example a Double key
                // whose Max does not parse makes ShowNumericV2Input return an error, so isShow
                // turns false and the toast reports that error.
                if (showErr != null)
                {
                    isShow = false;
                    errData = showErr;
                }

                if (!isShow)
                {
                    var dataHelper = new CommonErrorHelper();
                    var errorMessage = dataHelper.GetErrorMessage(errData, Strings.RichedObjectDetail_ParsingError);

                    Toast.MakeText(Context, errorMessage, ToastLength.Short).Show();
                }
            }
        }

        /// <summary>
        /// Every positive dialog callback ends here, and the subclass's UpdateKeyValue always runs
        /// between the two hooks, which do nothing by default.
        /// </summary>
        protected void HandleUpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
        {
            BeforeUpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);
            UpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);
            AfterUpdateKeyValue(sectionIndex, rowIndex, newValue, newDisplayValue);
        }

        /// <summary>
        /// Events are moved onto the UI thread before subclasses touch views; the flag is true only
        /// when the new state's name is Online, so every other state reads as offline.
        /// </summary>
        void HandleStateChanged(object obj, CoreStateChangedEventArgs e)
        {
            RunOnUiThread(delegate {
                UpdateConnectionState(e.CurrentState.Name == SystemCoreState.Online);
            }, "");
        }

        /// <summary>
        /// Override to refresh the UI for connectivity; it is called on the UI thread and only
        /// while the fragment is resumed.
        /// </summary>
        protected virtual void UpdateConnectionState(bool isOnline)
        {
            
        }

        protected virtual void BeforeUpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
        {
            
        }

        protected virtual void AfterUpdateKeyValue(int sectionIndex, int rowIndex, string newValue, string newDisplayValue)
        {
            
        }

        #region Value Input

        /// <summary>
        /// Parses Min, Max and Value as invariant-culture decimals, clamps the value into range and
        /// opens the numeric dialog; an unparseable bound or non-empty value returns an error
        /// without showing anything.
        /// </summary>
        protected ErrorData ShowNumericV2Input(int position, int sectionIndex, int rowIndex, IKeyInfo keyinfo, IObjKeyValue keyvalue)
        {
            decimal min;
            bool isMinParsed = decimal.TryParse(keyvalue.Min, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out min);
            decimal max;
            bool isMaxParsed = decimal.TryParse(keyvalue.Max, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out max);
            decimal val;
            bool isValParsed = decimal.TryParse(keyvalue.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out val);
            // min and max may be infinite, which decimal cannot parse
            if (!isMinParsed || !isMaxParsed)
            {
                // A bound that decimal rejects but double accepts becomes an extreme decimal: the
                // constructor with all 96 bits set and scale 0 yields decimal.MinValue for Min and
                // decimal.MaxValue for Max.
                Double oMin = 0;
                if (!isMinParsed && double.TryParse(keyvalue.Min, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out oMin))
                {
                    isMinParsed = true;
                    min = new decimal(-1,-1,-1,true,0);
                }
                Double oMax = 0;
                if (!isMaxParsed && double.TryParse(keyvalue.Max, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out oMax))
                {
                    isMaxParsed = true;
                    max = new decimal(-1,-1,-1,false,0);
                }
            }

            // A null or empty Value is accepted: TryParse leaves val at 0, and the clamp below
            // then applies to it.
            if (!isMinParsed || !isMaxParsed || (!isValParsed && !String.IsNullOrEmpty(keyvalue.Value)))
            {
                return new ErrorData(20481);
            }
            else
            {
                // With Min 10 and Max 100, an empty value (0) becomes 10, 150 becomes 100, and 42
                // stays 42.
                if (val < min)
                {
                    val = min;
                }
                else if (val > max)
                {
                    val = max;
                }

                bool isEditBox = false;
                string symbol = keyvalue.UnitSymbol;

                var dialog = NumericV2InputDialog.NewInstance(val, min, max, keyvalue.Precision, isEditBox, symbol, position, sectionIndex, rowIndex,
                    keyinfo.DisplayName,
                    Strings.App_Dialog_Ok, Strings.App_Dialog_Cancel);
                dialog.SetTargetFragment(this, 0);
                dialog.Show(FragmentManager, "NumericV2");

                return null;
            }
        }

        /// <summary>
        /// Follows the numeric flow but parses the web access date format and hands the dialog the
        /// clamped value as ticks; startCountDay goes straight to the dialog.
        /// </summary>
        protected ErrorData ShowDateInput(int position, int sectionIndex, int rowIndex, IKeyInfo keyinfo, IObjKeyValue keyvalue, long? startCountDay = null)
        {
            DateTimeOffset min = DateTimeOffset.Now;
            bool isMinParsed = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Min, out min);
            DateTimeOffset max = DateTimeOffset.Now;
            bool isMaxParsed = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Max, out max);
            DateTimeOffset val;
            bool isValParsed = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Value, out val);

            // A null or empty Value is not an error here either; val keeps whatever the failed
            // parse left and is then clamped.
            if (!isMinParsed || !isMaxParsed || (!isValParsed && !String.IsNullOrEmpty(keyvalue.Value)))
            {
                return new ErrorData((int)ErrorCode.DateParsingError);
            }
            else
            {
                // Value and both bounds all go through ExtractDateOnly before comparison, so they
                // are compared in the same form; the date-time variant skips this step.
                val = DateTimeHelper.ExtractDateOnly(val);
                min = DateTimeHelper.ExtractDateOnly(min);
                max = DateTimeHelper.ExtractDateOnly(max);

                if (val < min)
                {
                    val = min;
                }
                else if (val > max)
                {
                    val = max;
                }

                // DateTimeOffset.Ticks counts the clock time, not UTC; the callback rebuilds a
                // DateTime from these ticks.
                var dialog = DateInputDialogFragment.NewInstance(val.Ticks, position, sectionIndex, rowIndex, startCountDay,
                    keyinfo.DisplayName,
                    Strings.App_Dialog_Ok, Strings.App_Dialog_Cancel);
                dialog.SetTargetFragment(this, 0);
                dialog.Show(FragmentManager, "Date");

                return null;
            }
        }

        /// <summary>
        /// Same flow as ShowDateInput, but it keeps the time of day and reports the date-time
        /// parsing error.
        /// </summary>
        protected ErrorData ShowDatetimeInput(int position, int sectionIndex, int rowIndex, IKeyInfo keyinfo, IObjKeyValue keyvalue, long? startCountDay = null)
        {
            DateTimeOffset min = DateTimeOffset.Now;
            bool isMinParsed = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Min, out min);
            DateTimeOffset max = DateTimeOffset.Now;
            bool isMaxParsed = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Max, out max);
            DateTimeOffset val;
            bool isValParsed = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Value, out val);

            if (!isMinParsed || !isMaxParsed || (!isValParsed && !String.IsNullOrEmpty(keyvalue.Value)))
            {
                return new ErrorData((int)ErrorCode.DateTimeParsingError);
            }
            else
            {
                if (val < min)
                {
                    val = min;
                }
                else if (val > max)
                {
                    val = max;
                }

                var dialog = DateTimeInputDialogFragment.NewInstance(val.Ticks, position, sectionIndex, rowIndex, startCountDay,
                    keyinfo.DisplayName,
                    Strings.App_Dialog_Ok, Strings.App_Dialog_Cancel);
                dialog.SetTargetFragment(this, 0);
                dialog.Show(FragmentManager, "DateTime");

                return null;
            }
        }

        /// <summary>
        /// Passes the type descriptor and the current raw value to the enum dialog and never
        /// returns an error.
        /// </summary>
        protected ErrorData ShowEnumListInput(int position, int sectionIndex, int rowIndex, IKeyInfo keyinfo, IObjKeyValue keyvalue)
        {
            var dialog = EnumInputDialogFragment.NewInstance(position, sectionIndex, rowIndex, keyvalue.TypeDescriptor, keyvalue.Value,
                keyinfo.DisplayName,
Strings.App_Dialog_Ok, Strings.App_Dialog_Cancel);
            dialog.SetTargetFragment(this, 0);
            dialog.Show(FragmentManager, "Enum");

            return null;
        }

        /// <summary>
        /// Without a controller no dialog opens, and the returned error becomes a toast in
        /// ShowSetpoint.
        /// </summary>
        protected ErrorData ShowObjectInput(int position, int sectionIndex, int rowIndex, string originId, string locationId, IKeyInfo keyinfo, IObjKeyValue keyvalue, ISimpleObjectController simpleObjController = null)
        {
            if (simpleObjController != null)
            {
                var dialog = SimpleObjectInputDialogFragment.NewInstance(position, sectionIndex, rowIndex, originId, locationId, keyvalue.Value, simpleObjController,
                    keyinfo.DisplayName,
        Strings.App_Dialog_Ok, Strings.App_Dialog_Cancel);
                dialog.SetTargetFragment(this, 0);
                dialog.Show(FragmentManager, "Object");

                return null;
            }
            else
            {
                return new ErrorData(20480);
            }
        }

        #endregion Value Input

        #region input result callback

        /// <summary>
        /// Skips the update if the row no longer has a key value. The new value is written in
        /// invariant culture, matching the invariant parse in ShowNumericV2Input, and the display
        /// text uses the row's precision, unit symbol and alignment.
        /// </summary>
        public void NumericV2InputDialogPositiveClick(int position, int section, int row, NumericV2InputDialog dialog)
        {
            IObjKeyValue keyvalue = GetRowKeyValue(section, row);

            if (keyvalue != null)
            {
                var newValue = dialog.Value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                var newDisplayValue = KeyValueDataHelper.GetDisplayValue(
                    ValueDataType.Double, 
                    newValue,
                    String.Empty,
                    keyvalue.Precision,
                    keyvalue.UnitSymbol,
                    keyvalue.UnitAlignment);

                HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
            }
        }

        /// <summary>
        /// Cancelling leaves the row unchanged; the same holds for every negative callback in this
        /// region.
        /// </summary>
        public void NumericV2InputDialogNegativeClick(int position, int section, int row, NumericV2InputDialog dialog)
        {

        }

        /// <summary>
        /// new DateTime(ticks) rebuilds the picked date with Unspecified kind; it is stored in web
        /// access format and shown as a date string.
        /// </summary>
        public void DateInputDialogPositiveClick(int position, int section, int row, DateInputDialogFragment dialog)
        {
            // Prepare new value.
            string newValue = DateTimeHelper.ParseToWebAccessFormat(new DateTime(dialog.Value));
            string newDisplayValue = DateTimeHelper.ParseToDateString(new DateTime(dialog.Value), true);

            HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
        }

        public void DateInputDialogNegativeClick(int position, int section, int row, DateInputDialogFragment dialog)
        {

        }

        /// <summary>
        /// Same conversion as the date callback, but with a date-and-time display string.
        /// </summary>
        public void DateTimeInputDialogPositiveClick(int position, int section, int row, DateTimeInputDialogFragment dialog)
        {
            // Prepare new value.
            string newValue = DateTimeHelper.ParseToWebAccessFormat(new DateTime(dialog.Value));
            string newDisplayValue = DateTimeHelper.ParseToDateTimeString(new DateTime(dialog.Value), true);

            HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
        }

        public void DateTimeInputDialogNegativeClick(int position, int section, int row, DateTimeInputDialogFragment dialog)
        {

        }

        /// <summary>
        /// The dialog supplies both the raw and the display value, so no formatting happens here;
        /// the enum callback works the same way.
        /// </summary>
        public void ObjectInputDialogPositiveClick(int position, int section, int row, SimpleObjectInputDialogFragment dialog)
        {
            string newValue = dialog.GetNewValue();
            string newDisplayValue = dialog.GetNewDisplayValue();

            HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
        }

        public void ObjectInputDialogNegativeClick(int position, int section, int row, SimpleObjectInputDialogFragment dialog)
        {

        }

        public void EnumInputDialogPositiveClick(int position, int section, int row, EnumInputDialogFragment dialog)
        {
            string newValue = dialog.GetNewValue();
            string newDisplayValue = dialog.GetNewDisplayValue();

            HandleUpdateKeyValue(section, row, newValue, newDisplayValue);
        }

        public void EnumInputDialogNegativeClick(int position, int section, int row, EnumInputDialogFragment dialog)
        {

        }

        #endregion
    }
}
