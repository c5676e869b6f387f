/*
 * Builds an input fragment for editing one property value, choosing the fragment kind from the
 * value type in the property's metadata. GetSetPointFragment hands off to one protected builder
 * per value type. Each builder checks that the property is the matching subclass, then seeds the
 * fragment with title, description, current value or limits, the offline-editing flag given to the
 * constructor, and the listener id. If the value type is unlisted or the subclass does not match,
 * ErrData is set and null is returned. Because a later successful call does not reset ErrData,
 * callers should read it only after a null result.
 */
namespace VELSANIA.UI.RichObject.PropertyDetail
{
    using System;
    using global::Common.Helper;
    using VELSANIA.Core.Error;
    using VELSANIA.Core.Resources.Strings;
    using VELSANIA.Core.ResourcesData.Controller;
    using VELSANIA.Core.ResourcesData.Model;
    using VELSANIA.UI.Common.Controls;

    /// <summary>
    /// PropertySetpointHelper.
    /// </summary>
    public class PropertySetpointHelper<TObj>
    {
        /// <summary>
        /// The allow offline editing.
        /// </summary>
        private bool mAllowOfflineEditing;

        /// <summary>
        /// Gets the err data.
        /// </summary>
        public ErrorData ErrData { get; private set; }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PropertySetpointHelper{TObj}" /> class.
        /// </summary>
        /// <param name="allowOfflineEditing">If set to<c>true</c> [allow offline editing].</param>
        public PropertySetpointHelper(bool allowOfflineEditing)
        {
            // The flag is fixed for the helper's lifetime and copied onto every fragment it
            // builds.
            mAllowOfflineEditing = allowOfflineEditing;
        }

        /// <summary>
        /// Gets the set point fragment.
        /// </summary>
        /// <returns>The set point fragment.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        public BaseInputFragment GetSetPointFragment(BaseObjProperty<TObj> prop, int listenerId)
        {
            // Stays null unless a builder succeeds, so every failure path returns null.
            BaseInputFragment theFragment = null;

            // When Metadata is null, no builder runs and ErrData is not touched, so that null
            // result carries no error of its own.
            if (prop.Metadata != null)
            {
                // setup a fragment for editing
                switch (prop.Metadata.ValueType)
                {
                    case ValueDataType.StringValue:
                        theFragment = GetStringValueSetpoint(prop, listenerId);
                        break;

                    case ValueDataType.BooleanValue:
                        theFragment = GetBooleanValueSetpoint(prop, listenerId);
                        break;

                    case ValueDataType.NumericValue:
                        theFragment = GetNumericValueSetpoint(prop, listenerId);
                        break;

                    case ValueDataType.DateTimeValue:
                        theFragment = GetDateTimeValueSetpoint(prop, listenerId);
                        break;

                    case ValueDataType.DateValue:
                        theFragment = GetDateValueSetpoint(prop, listenerId);
                        break;

                    case ValueDataType.TimeValue:
                        theFragment = GetTimeValueSetpoint(prop, listenerId);
                        break;

                    case ValueDataType.EnumListValue:
                        theFragment = GetEnumListValueSetpoint(prop, listenerId);
                        break;

                    case ValueDataType.ObjListValue:
                        theFragment = GetObjectListValueSetpoint(prop, listenerId);
                        break;

                    default:
                        // Unlisted value types record the same error code as each builder's
                        // subclass mismatch.
                        ErrData = new ErrorData(20480);
                        break;
                }
            }

            return theFragment;
        }

        /// <summary>
        /// Gets the string value setpoint.
        /// </summary>
        /// <returns>The string value setpoint.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetStringValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            // The type pattern guards against metadata that claims a string value while the
            // property object is some other subclass.
            if (prop is BaseTypeStringObjProperty<TObj> strprop)
            {
                var stringFragment = StringInputFragment.NewInstance();
                stringFragment.AllowOfflineEditing = mAllowOfflineEditing;
                stringFragment.TitleBarTitle = strprop.Metadata.DisplayName;
                stringFragment.AcceptMultiline = strprop.Metadata.MultiLine;
                stringFragment.Description = strprop.Metadata.Description;
                // DefaultValue and Value both start from the stored value, so the fragment opens
                // with the value the property already has.
                stringFragment.DefaultValue = strprop.Value;
                stringFragment.Value = strprop.Value;
                // The property's own Min and Max go to the fragment unchanged, with no defaults
                // applied as in the numeric case.
                stringFragment.Min = strprop.Min;
                stringFragment.Max = strprop.Max;
                stringFragment.SavedEventListenerId = listenerId;

                return stringFragment;
            }
            else
            {
                ErrData = new ErrorData(20480);
                return null;
            }
        }

        /// <summary>
        /// Gets the boolean value setpoint.
        /// </summary>
        /// <returns>The boolean value setpoint.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetBooleanValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            if (prop is BaseTypeBooleanObjProperty<TObj> boolprop)
            {
                // An empty property opens the switch as false. Otherwise BoolValue.Value is read,
                // which relies on a non-empty property having a value.
                var booleanFragment = BooleanInputFragment.NewInstance(prop.IsEmptyValue() ? false : boolprop.BoolValue.Value);
                booleanFragment.TitleBarTitle = boolprop.Metadata.DisplayName;
                booleanFragment.Description = boolprop.Metadata.Description;
                booleanFragment.ValueName = boolprop.Metadata.DisplayName;
                booleanFragment.SavedEventListenerId = listenerId;
                booleanFragment.AllowOfflineEditing = mAllowOfflineEditing;

                return booleanFragment;
            }
            else
            {
                ErrData = new ErrorData(20480);
                return null;
            }
        }

        /// <summary>
        /// Gets the numeric value setpoint.
        /// </summary>
        /// <returns>The numeric value setpoint.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetNumericValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            if (prop is BaseTypeNumericObjProperty<TObj> numprop)
            {
                // A property with no unit gets an empty unit symbol rather than null.
                var uom = numprop.Unit == null ? string.Empty : numprop.Unit.Symbol;
                // Missing limits fall back to 0 for the minimum and decimal.MaxValue for the
                // maximum. For example, Min null and Max 50 give the range 0 to 50.
                var minValue = numprop.Min.HasValue ? numprop.Min.Value : 0;
                var maxValue = numprop.Max.HasValue ? numprop.Max.Value : decimal.MaxValue;
                // An empty property starts at the minimum. With Min null and an empty value, the
                // editor opens at 0.
                var currentValue = numprop.IsEmptyValue() ? minValue : numprop.NumericValue.Value;
                // A StepPoint of 0 is replaced by the smallest step that the metadata's precision
                // allows, as given by NumericDataHelper.
                var jump = numprop.Metadata.StepPoint == 0 ? NumericDataHelper.GetSmallestPossibleStepPoint(numprop.Metadata.Precision) : numprop.Metadata.StepPoint;
                // The start value is clamped into the range. With Min 10 and Max 20, a stored 25
                // becomes 20 and a stored 5 becomes 10.
                if (currentValue < minValue)
                {
                    currentValue = minValue;
                }
                else if (currentValue > maxValue)
                {
                    currentValue = maxValue;
                }

                // The clamped value goes in two argument positions, along with the limits, unit
                // symbol, precision and step.
                var numericFragment = NumericInputFragment.NewInstance(currentValue, minValue, maxValue, uom, false, currentValue, numprop.Metadata.Precision, jump, true);
                numericFragment.TitleBarTitle = numprop.Metadata.DisplayName;
                numericFragment.Description = numprop.Metadata.Description;
                numericFragment.AllowOfflineEditing = mAllowOfflineEditing;
                numericFragment.SavedEventListenerId = listenerId;

                return numericFragment;
            }
            else
            {
                ErrData = new ErrorData(20480);
                return null;
            }
        }

        /// <summary>
        /// Gets the date time value setpoint.
        /// </summary>
        /// <returns>The date time value setpoint.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetDateTimeValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            if (prop is BaseTypeDateTimeObjProperty<TObj> dtprop)
            {
                // Both limits are converted to UTC DateTime values, so the comparisons below work
                // on UTC.
                var minValue = dtprop.Min.UtcDateTime;
                var maxValue = dtprop.Max.UtcDateTime;
                var currentValue = dtprop.DateTimeValue;

                if (prop.IsEmptyValue())
                {
                    // An empty property starts at the current UTC time. This branch skips the
                    // clamping below, so the start value is not checked against the limits.
                    currentValue = DateTime.UtcNow;
                }
                else
                {
                    // Only a stored value is clamped. For example, a value before Min opens at
                    // Min.
                    if (currentValue < minValue)
                    {
                        currentValue = minValue;
                    }
                    else if (currentValue > maxValue)
                    {
                        currentValue = maxValue;
                    }
                }

                // The start value is passed both as the current value and in the later position,
                // and the fragment is set to date-and-time mode.
                var dateTimeFragment = DateTimeInputFragment.NewInstance(currentValue, minValue, maxValue, currentValue, true, DateTimeInputFragment.OperateType.DateTime);
                dateTimeFragment.TitleBarTitle = prop.Metadata.DisplayName;
                dateTimeFragment.Description = prop.Metadata.Description;
                dateTimeFragment.AllowOfflineEditing = mAllowOfflineEditing;
                dateTimeFragment.SavedEventListenerId = listenerId;

                return dateTimeFragment;
            }
            else
            {
                ErrData = new ErrorData(20480);
                return null;
            }
        }

        /// <summary>
        /// Gets the date value setpoint.
        /// </summary>
        /// <returns>The date value setpoint.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetDateValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            if (prop is BaseTypeDateObjProperty<TObj> dateprop)
            {
                var minValue = dateprop.Min.UtcDateTime;
                var maxValue = dateprop.Max.UtcDateTime;
                // The stored value is cut to its date part before the UTC conversion, so
                // comparisons against the limits use the date only.
                var currentValue = DateTimeHelper.ExtractDateOnly(dateprop.DateValue).UtcDateTime;

                if (prop.IsEmptyValue())
                {
                    currentValue = DateTime.UtcNow;
                }
                else
                {
                    if (currentValue < minValue)
                    {
                        currentValue = minValue;
                    }
                    else if (currentValue > maxValue)
                    {
                        currentValue = maxValue;
                    }
                }

                // .Date is applied to all four values, so the fragment gets times of midnight.
                // This includes the DateTime.UtcNow start used for an empty property.
                var dateonlyFragment = DateTimeInputFragment.NewInstance(currentValue.Date, minValue.Date, maxValue.Date, currentValue.Date, true, DateTimeInputFragment.OperateType.DateOnly);
                dateonlyFragment.TitleBarTitle = prop.Metadata.DisplayName;
                dateonlyFragment.Description = prop.Metadata.Description;
                dateonlyFragment.AllowOfflineEditing = mAllowOfflineEditing;
                dateonlyFragment.SavedEventListenerId = listenerId;

                return dateonlyFragment;
            }
            else
            {
                ErrData = new ErrorData(20480);
                return null;
            }
        }

        /// <summary>
        /// Gets the time value setpoint.
        /// </summary>
        /// <returns>The time value setpoint.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetTimeValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            if (prop is BaseTypeTimeObjProperty<TObj> timeprop)
            {
                // Min, Max and the stored value supply only hours, minutes and seconds; the date
                // and offset come from the device clock.
                var minValue = timeprop.Min;
                var maxValue = timeprop.Max;
                var currentValue = timeprop.TimeValue;

                // Each time of day is placed on today's local date at the local offset. For
                // example, a minimum of 08:30:00 becomes 08:30:00 today. Only .DateTime of these
                // offsets is passed on below.
                var minValueDateTimeOffset = new DateTimeOffset(DateTimeOffset.Now.Year, DateTimeOffset.Now.Month, DateTimeOffset.Now.Day, minValue.Hours, minValue.Minutes, minValue.Seconds, DateTimeOffset.Now.Offset);
                var maxValueDateTimeOffset = new DateTimeOffset(DateTimeOffset.Now.Year, DateTimeOffset.Now.Month, DateTimeOffset.Now.Day, maxValue.Hours, maxValue.Minutes, maxValue.Seconds, DateTimeOffset.Now.Offset);
                var currentValueDateTimeOffset = new DateTimeOffset(DateTimeOffset.Now.Year, DateTimeOffset.Now.Month, DateTimeOffset.Now.Day, currentValue.Hours, currentValue.Minutes, currentValue.Seconds, DateTimeOffset.Now.Offset);

                if (currentValue < minValue)
                {
                    currentValue = minValue;
                }
                else if (currentValue > maxValue)
                {
                    currentValue = maxValue;
                }

                // The fragment receives DateTime values built from the offsets above and runs in
                // time-only mode.
                var timeonlyFragment = DateTimeInputFragment.NewInstance(currentValueDateTimeOffset.DateTime, minValueDateTimeOffset.DateTime, maxValueDateTimeOffset.DateTime, currentValueDateTimeOffset.DateTime, true, DateTimeInputFragment.OperateType.TimeOnly);
                timeonlyFragment.TitleBarTitle = prop.Metadata.DisplayName;
                timeonlyFragment.Description = prop.Metadata.Description;
                timeonlyFragment.AllowOfflineEditing = mAllowOfflineEditing;
                timeonlyFragment.SavedEventListenerId = listenerId;

                return timeonlyFragment;
            }
            else
            {
                ErrData = new ErrorData(20480);
                return null;
            }
        }

        /// <summary>
        /// Gets the enum list value setpoint.
        /// </summary>
        /// <returns>The enum list value setpoint.</returns>
        /// <param name="prop">Property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetEnumListValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            if (prop is BaseTypeEnumObjProperty<TObj> enumprop)
            {
                // The enum fragment is seeded with the raw stored value. EnumType tells it which
                // enumeration, by the property's EnumId, to list.
                var enumFragment = EnumInputFragment.NewInstance(prop.Value);
                enumFragment.AllowOfflineEditing = mAllowOfflineEditing;
                enumFragment.TitleBarTitle = prop.Metadata.DisplayName;
                enumFragment.Description = prop.Metadata.Description;
                enumFragment.EnumType = enumprop.EnumId;
                enumFragment.SavedEventListenerId = listenerId;

                return enumFragment;
            }
            else
            {
                ErrData = new ErrorData(20480);
                return null;
            }
        }

        /// <summary>
        /// Gets the object list value setpoint.
        /// </summary>
        /// <returns>The object list value setpoint.</returns>
        /// <param name="prop">Unified object property.</param>
        /// <param name="listenerId">Listener Id.</param>
        protected BaseInputFragment GetObjectListValueSetpoint(BaseObjProperty<TObj> prop, int listenerId)
        {
            if (prop is BaseTypeObjectObjProperty<TObj> objprop)
            {
                // The object fragment receives the property itself, the setpoint controller
                // obtained from the property, and the current value as its start.
                var objobjFragment = PropertyObjectInputFragment.NewInstance(objprop, objprop.GetObjectSetpointController(), prop.Value);
                objobjFragment.AllowOfflineEditing = mAllowOfflineEditing;
                objobjFragment.TitleBarTitle = prop.Metadata.DisplayName;
                objobjFragment.Description = prop.Metadata.Description;
                objobjFragment.SavedEventListenerId = listenerId;

                return objobjFragment;
            }
            else
            {
                // Error recorded for a property object that does not match the object-list
                // subclass.
                ErrData = new ErrorData(20480);
                return null;
            }
        }
    }
}
