/*
 * Named scheduled job: Action delegates to run it and to cancel it, plus a repeat interval.
 */
using System;

namespace VELSANIA.Core.Main.TaskScheduler
{
    public interface ITask
    {
        #region Properties

        string Name { get; }

        Action Task { get; }

        Action CancelTask { get; }

        int RepeatInterval { get; }

        #endregion Properties
    }
}
