/*
 * Property whose Value is just its display text: writes to Value are discarded and sorting uses
 * the same text, so subclasses only implement GetDisplay and Initialize.
 */
using System;

using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeNodeObjProperty<TObj> : BaseObjProperty<TObj>
  {
    #region Property
    public override string Value
    {
      get
      {
        return this.GetDisplay();
      }
      set
      {
      }
    }
    #endregion

    #region Constructor
    public BaseTypeNodeObjProperty()
    {

    }
    #endregion

    #region Method
    public override IComparable GetRawValue()
    {
      return this.GetDisplay();
    }
    #endregion
  }
}
