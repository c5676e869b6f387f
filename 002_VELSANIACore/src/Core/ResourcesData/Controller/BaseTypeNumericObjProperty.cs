/*
 * Holds a nullable decimal in a base unit (ActualNumericValue) and exposes it, together with Min
 * and Max, in the display unit named by Metadata.UnitId. Reads divide by the unit's FactorToBase
 * and writes multiply by it, so Initialize must load Unit before values are read or set, otherwise
 * they pass through unconverted. Value carries the converted number as invariant-culture text,
 * ActualValue the stored one, and the display adds the unit symbol.
 */
using System;
using System.Linq;
using Common.Util;
using Common.Helper;
using System.Globalization;
using VELSANIA.Core.Main.Session.Model;

using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeNumericObjProperty<TObj> : BaseObjProperty<TObj>
  {
    #region Constructor
    public BaseTypeNumericObjProperty()
    {

    }
    #endregion

    #region Property
    /// <summary>
    /// Example with FactorToBase 1000: stored 2500 reads as 2.5, and writing 2.5 stores 2500.
    /// </summary>
    public decimal? NumericValue
    {
      get
      {
        return GetConvertedValue(ActualNumericValue);
      }
      set
      {
        ActualNumericValue = GetOriginalValue(value);
      }
    }

    public UnitsTable Unit
    {
      get;
      protected set;
    }

    public override string Value
    {
      get
      {
        if (IsEmptyValue())
        {
          return string.Empty;
        }

        return this.NumericValue.Value.ToString(CultureInfo.InvariantCulture);
      }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          NumericValue = null;
          return;
        }

        decimal result = -1;

        // NumberStyles.Any with invariant culture accepts forms such as "1,234.5" or "1e3"; text
        // that still fails to parse leaves the value unchanged.
        if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
        {
          NumericValue = result;
        }
      }
    }

    public abstract decimal? ActualNumericValue
    {
      get;
      set;
    }

    /// <summary>
    /// Reads and writes the stored base-unit number directly, bypassing the unit conversion that
    /// Value uses.
    /// </summary>
    public override string ActualValue 
    {
      get
      {
        if (!ActualNumericValue.HasValue)
        {
          return string.Empty;
        }

        return ActualNumericValue.Value.ToString(CultureInfo.InvariantCulture);
      }
      set
      {
        if (string.IsNullOrEmpty(value))
        {
          ActualNumericValue = null;
          return;
        }

        decimal result = -1;

        if (decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
        {
          ActualNumericValue = result;
        }
      }
    }

    public decimal? ActualMin
    {
      get;
      set;
    }

    public virtual decimal? Min
    {
      get
      {
        return GetConvertedValue(ActualMin);
      }
      set
      {
        ActualMin = GetOriginalValue(value);
      }
    }

    public decimal? ActualMax
    {
      get;
      set;
    }

    public virtual decimal? Max
    {
      get
      {
        return GetConvertedValue(ActualMax);
      }
      set
      {
        ActualMax = GetOriginalValue(value);
      }
    }
    #endregion

    #region Method
    public override void Initialize()
    {
      InitUnit();
    }

    public string GetNumericDisplayValue()
    {
      string ret = string.Empty; ;
      if (IsEmptyValue())
      {
        return "-";
      }
      // The symbol goes before the number only when Direction is exactly "left"; any other
      // direction puts it after, with a space between them in both cases.
      if (Unit != null && !string.IsNullOrEmpty(Unit.Symbol))
      {
        ret = RawDataHelper.GetNumberDisplayValue(this.NumericValue.Value, Metadata.Precision);
        if (Unit.Direction == "left")
        {
          ret = string.Format("{0} {1}", this.Unit.Symbol, ret);
        }
        else
        {
          ret = string.Format("{0} {1}", ret, this.Unit.Symbol);
        }
      }
      else
      {
        ret = RawDataHelper.GetNumberDisplayValue(this.NumericValue.Value, Metadata.Precision);
      }
      return ret;
    }

    public void InitUnit()
    {
      if (!string.IsNullOrEmpty(this.Metadata.UnitId))
      {
        // Requires Metadata to be set; with no UnitId, Unit stays null and no conversion happens.
        this.Unit = CoreManager.Instance.ServerDb.DbAccess.Find<UnitsTable>(this.Metadata.UnitId);
      }
    }

    public override string GetDisplay()
    {
      return GetNumericDisplayValue();
    }

    public override IComparable GetRawValue()
    {
      return NumericValue;
    }

    public override bool CheckMinMax()
    {
      // Lifted comparisons with null are false, so a null bound, or a null value, passes that side
      // of the check.
      if (this.NumericValue < this.Min || this.NumericValue > this.Max)
      {
        return false;
      }
      return true;
    }

    public override bool IsEmptyValue()
    {
      return !NumericValue.HasValue;
    }

    protected virtual decimal? GetConvertedValue(decimal? value)
    {
      decimal? ret = value;
      if (value.HasValue && Unit != null)
      {
        // A FactorToBase of 0 is treated as 1, so the division cannot fail.
        ret = value.Value / (Unit.FactorToBase == 0 ? 1 : Unit.FactorToBase);
      }
      return ret;
    }

    protected virtual decimal? GetOriginalValue(decimal? convertedValue)
    {
      decimal? ret = convertedValue;
      if (convertedValue.HasValue && convertedValue != 0)
      { 
        var factorToBase = (decimal)1;
        if (Unit != null)
        {
          factorToBase = Unit.FactorToBase == 0 ? 1 : Unit.FactorToBase;
        }
        ret = convertedValue * factorToBase;
      }
      return ret;
    }
    #endregion
  }
}
