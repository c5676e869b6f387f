/*
 * Adapts a nullable bool to the string-based property: Value round-trips through bool text, a null
 * BoolValue reads as an empty string and therefore counts as empty, and the display shows
 * localized True/False or "-".
 */
using System;
using VELSANIA.Core.Resources.Strings;

using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeBooleanObjProperty<TObj> : BaseObjProperty<TObj>
  {
    #region Property
    public override string Value
    {
      get
      {
        return this.BoolValue.ToString();
      }
      set
      {
        // Only text that bool.TryParse accepts, such as "true" or "False", changes BoolValue;
        // empty or other text leaves it as it was.
        bool result = false;
        if (bool.TryParse(value, out result))
        {
          this.BoolValue = result;
        }
      }
    }

    public abstract bool? BoolValue
    {
      get;
      set;
    }
    #endregion

    #region Constructor
    public BaseTypeBooleanObjProperty()
    {

    }
    #endregion

    #region Method
    public override void Initialize()
    {

    }

    public override string GetDisplay()
    {
      if (BoolValue.HasValue)
      {
        return BoolValue.Value == true ? Strings.True : Strings.False;
      }
      else
      {
        return "-";
      }
    }

    public override IComparable GetRawValue()
    {
      return BoolValue;
    }
    #endregion
  }
}
