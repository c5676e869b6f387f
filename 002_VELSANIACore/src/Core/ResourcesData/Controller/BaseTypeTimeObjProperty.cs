/*
 * Keeps a time of day as "hh:mm:ss" text in Value and parses it back to a TimeSpan for range
 * checks.
 */
using System;
using Common.Helper;

using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeTimeObjProperty<TObj> : BaseObjProperty<TObj>
  {
    #region Property
    public TimeSpan Min
    {
      get;
      set;
    }

    public TimeSpan Max
    {
      get;
      set;
    }

    public TimeSpan TimeValue
    {
      get
      {
        var parsedValue = new TimeSpan(0, 0, 0);
        // On failure TimeSpan.TryParse sets the result to TimeSpan.Zero, so unparsable text
        // compares as 00:00:00.
        TimeSpan.TryParse(Value, out parsedValue);

        return parsedValue;
      }
      set
      {
        // The custom format drops days and sign: 1 day 2 hours is stored as "02:00:00".
        this.Value = value.ToString("hh\\:mm\\:ss");
      }
    }
    #endregion

    #region Constructor
    public BaseTypeTimeObjProperty()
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
      // Max defaults to TimeSpan.Zero, so it must be set or any later time fails.
      if (TimeValue < Min || TimeValue > Max)
      {
        return false;
      }

      return true;
    }
    #endregion
  }
}
