/*
 * Adds a helper that starts a task only if it has not been started yet, without awaiting it, and a
 * shared task that is already complete.
 */
using System;
using System.Threading.Tasks;

namespace System.Threading.Tasks
{
    public static class TaskExtensions
    {
        public static void Forget(this Task task)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task", "task is null.");
            }

            if (task.Status == TaskStatus.Created)
            {
                task.Start();
            }
        }
    }

    public static class MobTaskExtensions
    {
        /// <summary>
        /// FromResult(false) is already completed, so awaiting it returns at once.
        /// </summary>
        public static readonly Task CompletedTask = System.Threading.Tasks.Task.FromResult(false);
    }
}
