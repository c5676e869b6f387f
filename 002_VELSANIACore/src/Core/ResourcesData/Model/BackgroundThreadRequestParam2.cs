/*
 * Carries the API commands of one background request plus loose extra values, and summarizes their
 * results as a state, the first error and an error flag.
 */
using Common.Data;
using System.Collections.Generic;
using VELSANIA.Core.Error;

namespace VELSANIA.Core.ResourcesData.Model
{
  public class BackgroundThreadRequestParam2
  {
    #region Property
    public List<APICommand> Commands
    {
      get;
      set;
    }

    public object Extra
    {
      get;
      set;
    }

    public object Extra2
    {
      get;
      set;
    }

    public object Extra3
    {
      get;
      set;
    }

    public object UserState
    {
      get;
      set;
    }
    #endregion

    #region Constructor
    public BackgroundThreadRequestParam2()
    {
      this.Commands = new List<APICommand>();
    }
    #endregion

    #region Method
    /// <summary>
    /// A cancelled command wins and stops the scan; otherwise any error gives Failed, and an empty
    /// list gives Succeed. Example: [error, cancelled] is Cancelled, while [ok, error] is Failed.
    /// </summary>
    public ResultState GetState()
    {
      ResultState ret = ResultState.Succeed;
      foreach (var c in this.Commands)
      {
        if (c.Result.IsCancelled)
        {
          ret = ResultState.Cancelled;
          break;
        }
        else if (c.Result.HasError)
        {
          ret = ResultState.Failed;
        }
      }
      return ret;
    }

    /// <summary>
    /// Returns the ErrData of the first command with an error, or null if none has one.
    /// </summary>
    public ErrorData GetErrorData()
    {
      foreach (APICommand c in this.Commands)
      {
        if (c.Result.HasError)
        {
          return c.ErrData;
        }
      }
      return null;
    }

    public bool HasError()
    {
      foreach (var c in this.Commands)
      {
        if (c.Result.HasError)
        {
          return true;
        }
      }
      return false;
    }
    #endregion
  }
}
