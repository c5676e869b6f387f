/*
 * Same string-backed pattern as the date property but keeps the time of day: DateTimeValue parses
 * Value in full, display uses the date-time format, and values DateTimeHelper judges earlier than
 * 1970 are treated as empty.
 */
using System;
using Common.Helper;

using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeDateTimeObjProperty<TObj> : BaseObjProperty<TObj>
  {
    #region Property
    public DateTimeOffset Min
    {
      get;
      set;
    }

    public DateTimeOffset Max
    {
      get;
      set;
    }

    public DateTimeOffset DateTimeValue
    {
      get
      {
        // Unlike the date-only variant, the parsed value is returned without trimming, so range
        // checks include the time of day.
        DateTimeOffset parsedValue = DateTimeOffset.Now;
        DateTimeHelper.TryParseFromWebAccessFormat(Value, out parsedValue);

        return parsedValue;
      }
      set
      {
        Value = DateTimeHelper.ParseToWebAccessFormat(value);
      }
    }
    #endregion

    #region Constructor
    public BaseTypeDateTimeObjProperty()
    {

    }
    #endregion

    #region Method
    public override void Initialize()
    {

    }

    public override string GetDisplay()
    {
      if (this.IsEmptyValue())
      {
        return "-";
      }
      return DateTimeHelper.ParseToDateTimeString(Value, true);
    }

    public override IComparable GetRawValue()
    {
      return Value;
    }

    public override bool CheckMinMax()
    {
      // Both bounds start as DateTimeOffset.MinValue; a caller must set Max or any later timestamp
      // fails this check.
      if (DateTimeValue < Min || DateTimeValue > Max)
      {
        return false;
      }

      return true;
    }

    public override bool IsEmptyValue()
    {
      var ret = string.IsNullOrEmpty(Value);
      if (!ret && DateTimeHelper.IsLessThan1970(Value, true))
      {
        ret = true;
      }
      return ret;
    }
    #endregion
  }
}
