/*
 * References another master-data item by id: Value holds the id string, and listing, lookup and
 * display text are delegated to an IMasterdataObjPropertyHelper. Nothing here assigns
 * mMasterdataHelper, so a subclass has to set it before Initialize or any delegating method runs.
 * A value counts as empty when it is null, empty or equal to Guid.Empty.ToString().
 */
using System;
using VELSANIA.Core.Resources.Strings;
using VELSANIA.Core.ResourcesData.Controller.ObjectSetpoint;

using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller
{
  public abstract class BaseTypeObjectObjProperty<TObj> : BaseObjProperty<TObj>, ITypeObjectObjProperty
  {
    #region Field
    protected IMasterdataObjPropertyHelper mMasterdataHelper;
    #endregion

    #region Constructor
    public BaseTypeObjectObjProperty()
    {

    }
    #endregion

    #region Method
    public override void Initialize()
    {
      this.mMasterdataHelper.Initialize();
    }

    protected string GetDataDisplay(string dataId)
    {
      return this.mMasterdataHelper.GetDataDisplay(dataId);
    }

    public string GetDataValueByIndex(int index)
    {
      return this.mMasterdataHelper.GetDataValueByIndex(index);
    }

    public string GetDataDisplayByIndex(int index)
    {
      return this.mMasterdataHelper.GetDataDisplayByIndex(index);
    }

    public int GetIndexOfData(string dataId)
    {
      return this.mMasterdataHelper.GetIndexOfData(dataId);
    }

    public int GetDataCount()
    {
      return this.mMasterdataHelper.GetDataCount();
    }

    public string GetCaption(int index)
    {
      return this.mMasterdataHelper.GetCaption(index);
    }

    public string GetSubCaption(int index)
    {
      return this.mMasterdataHelper.GetSubCaption(index);
    }

    public override string GetDisplay()
    {
      if (IsEmptyValue())
      {
        return "-";
      }

      return GetDataDisplay(Value);
    }

    public override IComparable GetRawValue()
    {
      // Sorting uses the id string, not the display text, so grid order follows ids.
      return Value;
    }

    public override bool IsEmptyValue()
    {
      var ret = string.IsNullOrEmpty(Value);
      if (!ret)
      {
        // The comparison is exact string equality, so only the lowercase hyphenated form produced
        // by Guid.ToString() matches.
        if (Value == Guid.Empty.ToString())
        {
          ret = true;
        }
      }
      return ret;
    }

    public abstract IObjectSetpointController GetObjectSetpointController();
    #endregion
  }
}
