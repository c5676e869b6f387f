/*
 * Maps a nullable integer enum value to the string Value and resolves its display text through an
 * EnumsObject looked up by EnumId. Initialize must run first: it creates the controller that
 * GetDisplay uses and loads the enum definition that decides which integers mean empty.
 */
using System;
using VELSANIA.Core.ResourcesData.Controller.Enum;

using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeEnumObjProperty<TObj> : BaseObjProperty<TObj>
  {
    #region Field
    protected EnumsObject mEnumObj;
    protected EnumDataController mEnumController;
    #endregion

    #region Constructor
    public BaseTypeEnumObjProperty()
    {

    }
    #endregion

    #region Property
    public abstract string EnumId
    {
      get;
    }

    public override string Value
    {
      get
      {
        if (IsEmptyValue())
        {
          return string.Empty;
        }
        else
        {
          return this.EnumValue.Value.ToString();
        }
      }
      set
      {
        // Empty text clears EnumValue; non-integer text is ignored and keeps the previous value.
        if (string.IsNullOrEmpty(value))
        {
          this.EnumValue = null;
        }
        else
        {
          int result = -1;
          if (int.TryParse(value, out result))
          {
            this.EnumValue = result;
          }
        }
      }
    }

    public abstract int? EnumValue
    {
      get;
      set;
    }
    #endregion

    #region Method
    public override void Initialize()
    {
      this.mEnumController = new EnumDataController();
      this.mEnumObj = this.mEnumController.GetEnum(EnumId);
    }

    public override string GetDisplay()
    {
      if (IsEmptyValue())
      {
        return "-";
      }
      return this.mEnumController.GetEnumDisplay(this.mEnumObj, EnumValue.Value);
    }

    public override IComparable GetRawValue()
    {
      return EnumValue;
    }

    /// <summary>
    /// Combinable enums treat 0 as empty; other enums treat negatives as empty. Example: EnumValue
    /// 0 reads as "" and displays "-" when Combinable, but reads as "0" otherwise. Without a loaded
    /// definition, only null is empty.
    /// </summary>
    public override bool IsEmptyValue()
    {
      if (this.mEnumObj != null)
      {
        if (this.EnumValue == null)
        {
          return true;
        }

        if (this.mEnumObj.Combinable)
        {
          return this.EnumValue.Value == 0;
        }
        else
        {
          return this.EnumValue.Value < 0;
        }
      }
      else
      {
        return this.EnumValue == null;
      }
    }
    #endregion
  }
}
