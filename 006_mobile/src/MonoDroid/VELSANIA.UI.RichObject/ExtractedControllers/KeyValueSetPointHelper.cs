/*
 * Builds the input fragment used to edit one key value, picking the fragment kind from the key's
 * value type. GetSetPointFragment maps keyinfo.ValueType to a ValueDataType and hands off to one
 * builder per type. Each builder parses the value's Min, Max and Value strings as its type needs.
 * It then copies the key's display name and description, the constructor's offline-editing flag
 * and the listener id onto the fragment. A type or input that cannot be handled gives null, with
 * the reason recorded in ErrData.
 */
using System;
using System.Globalization;
using Common.Helper;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Error;
using VELSANIA.Core.ResourcesData.Controller.SimpleObject;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.UI.Common.Controls;

namespace VELSANIA.UI.RichObject.Detail
{
	/// <summary>
	/// One instance carries a single offline-editing setting and applies it to every fragment it
	/// builds.
	/// </summary>
	public class KeyValueSetPointHelper
	{
		private bool mAllowOfflineEditing;

		/// <summary>
		/// Only the paths that return null write this, with InvalidParameters or
		/// PropertyMissingOrInvalid, so a value here may come from an earlier call.
		/// </summary>
		public ErrorData ErrData { get; private set; }

		public KeyValueSetPointHelper(bool allowOfflineEditing)
		{
			mAllowOfflineEditing = allowOfflineEditing;
		}

		public BaseInputFragment GetSetPointFragment(
			string originId,
			string locationId,
			string objectId,
			IKeyInfo keyinfo, 
			IObjKeyValue keyvalue, 
			int listenerId,
			ISimpleObjectController simpleObjectController = null)
		{
			// The value type string is reduced to a ValueDataType, and only the eight cases below
			// produce a fragment.
			var keyvalueDataType = KeyValueDataHelper.GetKeyValueDataType(keyinfo.ValueType);

			// build fragment
			BaseInputFragment returnValue = null;
			switch (keyvalueDataType)
			{
				case ValueDataType.String:
					returnValue = GetStringValueSetpoint(objectId, keyinfo, keyvalue, listenerId);
					break;
				case ValueDataType.Boolean:
					returnValue = GetBooleanValueSetpoint(objectId, keyinfo, keyvalue, listenerId);
					break;
				case ValueDataType.Numeric:
					returnValue = GetNumericValueSetpoint(objectId, keyinfo, keyvalue, listenerId);
					break;
				case ValueDataType.DateTime:
					returnValue = GetDateTimeValueSetpoint(objectId, keyinfo, keyvalue, listenerId);
					break;
				case ValueDataType.Date:
					returnValue = GetDateValueSetpoint(objectId, keyinfo, keyvalue, listenerId);
					break;
				case ValueDataType.Time:
					returnValue = GetTimeValueSetpoint(objectId, keyinfo, keyvalue, listenerId);
					break;
				case ValueDataType.EnumList:
					returnValue = GetEnumListValueSetpoint(objectId, keyinfo, keyvalue, listenerId);
					break;
				case ValueDataType.ObjectList:
					// Only the object-list case uses the origin and location ids and the optional
					// controller.
					returnValue = GetObjectListValueSetpoint(originId, locationId, objectId, keyinfo, keyvalue, listenerId, simpleObjectController);
					break;
				default:
					// An unsupported type returns null with InvalidParameters in ErrData.
					ErrData = new ErrorData((int)ErrorType.InvalidParameters);
					break;
			}


			return returnValue;
		}

		protected BaseInputFragment GetStringValueSetpoint(
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId)
		{
			var stringInputFrag = StringInputFragment.NewInstance();
			stringInputFrag.AllowOfflineEditing = mAllowOfflineEditing;
			stringInputFrag.TitleBarTitle = keyinfo.DisplayName;
			stringInputFrag.AcceptMultiline = keyinfo.MultiLine;
			stringInputFrag.Description = keyinfo.Description;
			// The stored value is used both as the default and as the starting text.
			stringInputFrag.DefaultValue = keyvalue.Value;
			stringInputFrag.Value = keyvalue.Value;
			stringInputFrag.SavedEventListenerId = listenerId;
			int min;
			int max;
			// Bounds are read as integers: a missing or non-integer Min such as "abc" or "2.5"
			// becomes int.MinValue, which leaves that side unbounded.
			if (int.TryParse(keyvalue.Min, out min))
			{
				stringInputFrag.Min = min;
			}
			else
			{
				stringInputFrag.Min = int.MinValue;
			}

			// Max follows the same rule and falls back to int.MaxValue.
			if (int.TryParse(keyvalue.Max, out max))
			{
				stringInputFrag.Max = max;
			}
			else
			{
				stringInputFrag.Max = int.MaxValue;
			}

			return stringInputFrag;
		}

		protected BaseInputFragment GetBooleanValueSetpoint(
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId)
		{

			bool value;
			// bool.TryParse accepts only "true" or "false" in any letter case, so a stored "1" or
			// an empty value gives null and PropertyMissingOrInvalid.
			var valueValid = bool.TryParse(keyvalue.Value, out value);
			if (!valueValid)
			{
				ErrData = new ErrorData((int)ErrorType.PropertyMissingOrInvalid);
				return null;
			}

			var booleanInputFrag = BooleanInputFragment.NewInstance(value);
			booleanInputFrag.TitleBarTitle = keyinfo.DisplayName;
			booleanInputFrag.Description = keyinfo.Description;
			booleanInputFrag.ValueName = keyinfo.DisplayName;
			booleanInputFrag.SavedEventListenerId = listenerId;
			booleanInputFrag.AllowOfflineEditing = mAllowOfflineEditing;
			return booleanInputFrag;
		}

		protected BaseInputFragment GetNumericValueSetpoint(
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId)
		{
			decimal min = default(decimal),
					max = default(decimal),
					value = default(decimal),
					step;

			// All three strings are parsed with the invariant culture, so "1.5" means one and a
			// half whatever the device locale. A failed parse leaves 0 in the out variable.
			var minvalid = Decimal.TryParse(keyvalue.Min, NumberStyles.Any, CultureInfo.InvariantCulture, out min);
			var maxvalid = Decimal.TryParse(keyvalue.Max, NumberStyles.Any, CultureInfo.InvariantCulture, out max);
			var valuevalid = Decimal.TryParse(keyvalue.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out value);
			// A zero or negative StepPoint is replaced by the smallest step that NumericDataHelper
			// gives for the value's precision.
			step = keyinfo.StepPoint <= decimal.Zero ? NumericDataHelper.GetSmallestPossibleStepPoint(keyvalue.Precision) : keyinfo.StepPoint;


			// A bound that is numeric but too large for decimal, such as "1e30", fails the decimal
			// parse yet parses as a double. It is then accepted, and Min becomes decimal.MinValue
			// or Max becomes decimal.MaxValue.
			if (!minvalid || !maxvalid)
			{
				double pmax = 0;
				if (!minvalid && Double.TryParse(keyvalue.Min, NumberStyles.Any, CultureInfo.InvariantCulture, out pmax))
				{
					minvalid = true;
					min = decimal.MinValue;
				}

				double nmax = 0;
				if (!maxvalid && Double.TryParse(keyvalue.Max, NumberStyles.Any, CultureInfo.InvariantCulture, out nmax))
				{
					maxvalid = true;
					max = decimal.MaxValue;
				}
			}

			// Both bounds must be usable, but Value may be empty, and then the failed parse leaves
			// 0. Example: Value "", Min "5", Max "10" gives value 0, which the clamp below raises
			// to 5.
			if (!minvalid || !maxvalid || (!valuevalid && !string.IsNullOrEmpty(keyvalue.Value)))
			{
				ErrData = new ErrorData((int)ErrorType.PropertyMissingOrInvalid);
				return null;
			}

			if (value < min) { value = min; }
			else if (value > max) { value = max; }

			var numeric = NumericInputFragment.NewInstance(value, min, max, keyvalue.UnitSymbol, false, value, keyvalue.Precision, step, true);
			numeric.TitleBarTitle = keyinfo.DisplayName;
			numeric.Description = keyinfo.Description;
			numeric.AllowOfflineEditing = mAllowOfflineEditing;
			numeric.SavedEventListenerId = listenerId;
			return numeric;
		}

		protected BaseInputFragment GetDateTimeValueSetpoint(
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId)
		{
			// All three strings go through DateTimeHelper's web-access format parser. An empty
			// Value passes the check below, and whatever value results is then clamped into
			// min..max.
			var min = DateTimeOffset.Now;
			var minvalid = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Min, out min);
			var max = DateTimeOffset.Now;
			var maxvalid = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Max, out max);
			DateTimeOffset value = default(DateTimeOffset);
			var valuevalid = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Value, out value);

			if (!minvalid || !maxvalid || (!valuevalid && !string.IsNullOrEmpty(keyvalue.Value)))
			{
				ErrData = new ErrorData((int)ErrorType.PropertyMissingOrInvalid);
				return null;
			}

			if (value < min) { value = min; }
			else if (value > max) { value = max; }

			var dtRange = DateTimeInputFragment.NewInstance(value, min, max, value, true, DateTimeInputFragment.OperateType.DateTime);
			dtRange.TitleBarTitle = keyinfo.DisplayName;
			dtRange.Description = keyinfo.Description;
			dtRange.AllowOfflineEditing = mAllowOfflineEditing;
			dtRange.SavedEventListenerId = listenerId;
			return dtRange;
		}

		protected BaseInputFragment GetDateValueSetpoint(
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId)
		{
			var min = DateTimeOffset.Now;
			var minvalid = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Min, out min);
			var max = DateTimeOffset.Now;
			var maxvalid = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Max, out max);
			DateTimeOffset value = default(DateTimeOffset);
			var valuevalid = DateTimeHelper.TryParseFromWebAccessFormat(keyvalue.Value, out value);

			if (!minvalid || !maxvalid || (!valuevalid && !string.IsNullOrEmpty(keyvalue.Value)))
			{
				ErrData = new ErrorData((int)ErrorType.PropertyMissingOrInvalid);
				return null;
			}

			// Value and bounds go through ExtractDateOnly before the clamp, and only their Date
			// parts reach the fragment.
			value = DateTimeHelper.ExtractDateOnly(value);
			min = DateTimeHelper.ExtractDateOnly(min);
			max = DateTimeHelper.ExtractDateOnly(max);
			if (value < min) { value = min; }
			else if (value > max) { value = max; }

			var dtRange = DateTimeInputFragment.NewInstance(value.Date, min.Date, max.Date, value.Date, true, DateTimeInputFragment.OperateType.DateOnly);
			dtRange.TitleBarTitle = keyinfo.DisplayName;
			dtRange.Description = keyinfo.Description;
			dtRange.AllowOfflineEditing = mAllowOfflineEditing;
			dtRange.SavedEventListenerId = listenerId;
			return dtRange;
		}

		protected BaseInputFragment GetTimeValueSetpoint(
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId)
		{
			// TimeSpan.TryParse uses the current culture and writes TimeSpan.Zero when it fails,
			// so an empty Value becomes 00:00:00.
			var min = new TimeSpan(0, 0, 0);
			var minvalid = TimeSpan.TryParse(keyvalue.Min, out min);
			var max = new TimeSpan(23, 59, 59);
			var maxvalid = TimeSpan.TryParse(keyvalue.Max, out max);
			var value = new TimeSpan(0, 0, 0);
			var valuevalid = TimeSpan.TryParse(keyvalue.Value, out value);
			// Update the time span to date time
			var startRange = new DateTimeOffset(DateTimeOffset.Now.Year, DateTimeOffset.Now.Month, DateTimeOffset.Now.Day, min.Hours, min.Minutes, min.Seconds, DateTimeOffset.Now.Offset);
			// Only the hours, minutes and seconds are placed on today's date at the local offset.
			// For example, Min "08:30" becomes today at 08:30:00.
			var endRange = new DateTimeOffset(DateTimeOffset.Now.Year, DateTimeOffset.Now.Month, DateTimeOffset.Now.Day, max.Hours, max.Minutes, max.Seconds, DateTimeOffset.Now.Offset);
			var propertyValue = new DateTimeOffset(DateTimeOffset.Now.Year, DateTimeOffset.Now.Month, DateTimeOffset.Now.Day, value.Hours, value.Minutes, value.Seconds, DateTimeOffset.Now.Offset);

			if (!minvalid || !maxvalid || (!valuevalid && !string.IsNullOrEmpty(keyvalue.Value)))
			{
				ErrData = new ErrorData((int)ErrorType.PropertyMissingOrInvalid);
				return null;
			}

			if (value < min) { value = min; }
			else if (value > max) { value = max; }

			var timeOnly = DateTimeInputFragment.NewInstance(propertyValue.DateTime, startRange.DateTime, endRange.DateTime, propertyValue.DateTime, true, DateTimeInputFragment.OperateType.TimeOnly);
			timeOnly.TitleBarTitle = keyinfo.DisplayName;
			timeOnly.Description = keyinfo.Description;
			timeOnly.AllowOfflineEditing = mAllowOfflineEditing;
			timeOnly.SavedEventListenerId = listenerId;
			return timeOnly;
		}

		protected BaseInputFragment GetEnumListValueSetpoint(
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId)
		{
			// The raw stored string and keyvalue.TypeDescriptor are handed over as they are, with
			// no parsing or validation here.
			var enumRange = EnumInputFragment.NewInstance(keyvalue.Value);
			enumRange.AllowOfflineEditing = mAllowOfflineEditing;
			enumRange.TitleBarTitle = keyinfo.DisplayName;
			enumRange.Description = keyinfo.Description;
			enumRange.EnumType = keyvalue.TypeDescriptor;
			enumRange.SavedEventListenerId = listenerId;
			return enumRange;
		}

		protected BaseInputFragment GetObjectListValueSetpoint(
			string originId,
			string locationId,
			string objectId,
			IKeyInfo keyinfo,
			IObjKeyValue keyvalue,
			int listenerId,
			ISimpleObjectController simpleObjController = null)
		{
			// An object list cannot be built without a controller, so without one the result is
			// null with InvalidParameters.
			if (simpleObjController != null)
			{
				var objectListFragment = SimpleObjectInputFragment.NewInstance(simpleObjController, originId, locationId, keyvalue.Value);
				objectListFragment.AllowOfflineEditing = mAllowOfflineEditing;
				objectListFragment.TitleBarTitle = keyinfo.DisplayName;
				objectListFragment.Description = keyinfo.Description;
				objectListFragment.SavedEventListenerId = listenerId;
				return objectListFragment;
			}
			else
			{
				ErrData = new ErrorData((int)ErrorType.InvalidParameters);
				return null;
			}
		}

	}
}
