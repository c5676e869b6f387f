/*
 * Abstract base for one typed property of an object: subclasses supply the string Value, its
 * display text and a comparable raw value, and this class packs them into a grid cell and checks
 * required fields. Metadata gives the cell Id and the Required flag, so it must be set before
 * those calls.
 */
using System;
using Common.Util;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Model;
using VELSANIA.Core.Grid;
using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseObjProperty<TObj> : IObjProperty
  {
    #region Constructor
    public BaseObjProperty()
    {

    }
    #endregion

    #region Property
    public TObj Obj
    {
      get;
      set;
    }

    public ObjMetadata Metadata
    {
      get;
      protected set;
    }

    /// <summary>
    /// Defaults to Value; the numeric subclass overrides it.
    /// </summary>
    public virtual string ActualValue
    {
      get
      {
        return this.Value;
      }
      set
      {
        this.Value = value;
      }
    }

    public abstract string Value
    {
      get;
      set;
    }
    #endregion

    #region Method
    public virtual GridCellData GetGridCell()
    {
      return new GridCellData()
      {
        Id       = this.Metadata.Id,
        Value    = this.GetDisplay(),
        RawValue = this.GetRawValue()
      };
    }

    public abstract void Initialize();

    public abstract string GetDisplay();

    public abstract IComparable GetRawValue();

    public virtual bool CheckMinMax()
    {
      return true;
    }

    public virtual bool IsRequiredFieldFillIn()
    {
      // Fails only when Metadata.Required is true and the value is empty.
      return !this.Metadata.Required || !IsEmptyValue();
    }

    public virtual bool IsEmptyValue()
    {
      return string.IsNullOrEmpty(Value);
    }
    #endregion
  }
}
