/*
 * Scheduler exposing its tasks in a string-keyed dictionary; Bind attaches it to a namespace and
 * Unbind releases it.
 */
using System.Collections.Generic;

namespace VELSANIA.Core.Main.TaskScheduler
{
    public interface ITaskScheduler
    {
        #region Properties

        Dictionary<string, ITask> Tasks { get; }

        #endregion Properties

        void Bind(string nameSpace);

        void Unbind();

        void ResetExpiry();
    }
}
