/*
 * Text property with a length range; the display falls back to "-" for empty text.
 */
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeStringObjProperty<TObj> : BaseObjProperty<TObj>
  {
    #region Constructor
    public BaseTypeStringObjProperty()
    {

    }
    #endregion

    #region Property
    public int Min
    {
      get;
      set;
    }

    public int Max
    {
      get;
      set;
    }
    #endregion

    #region Method
    public override void Initialize()
    {

    }

    public override string GetDisplay()
    {
      if (!string.IsNullOrEmpty(Value))
      {
        return Value;
      }
      else
      {
        return "-";
      }
    }

    public override System.IComparable GetRawValue()
    {
      return this.Value;
    }

    /// <summary>
    /// Empty text passes only when Min is 0; otherwise the length must lie within Min..Max. Example
    /// with Min 2 and Max 5: "abc" passes, while "a" and "" fail. Max defaults to 0, so it must be
    /// set or every non-empty string fails.
    /// </summary>
    public override bool CheckMinMax()
    {
      if (string.IsNullOrEmpty(Value))
      {
        if (Min == 0)
        {
          return true;
        }
        else
        {
          return false;
        }
      }
      else
      {
        if (Value.Length < Min || Value.Length > Max)
        {
          return false;
        }
      }

      return true;
    }
    #endregion
  }
}
