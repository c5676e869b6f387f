using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Common.Util;

namespace VELSANIA.Core.Main.TaskScheduler
{
    /// <summary>
    /// The purpose of the Task Scheduler is to redirect time
    /// based events to their handlers. 
    /// </summary>
    public class TaskScheduler : ITaskScheduler
    {
        public Dictionary<string, ITask> Tasks { get; private set; }

        class TaskItem
        {
            public ITask Handler;
            public DateTime SignalExpiry;
        }

        List<TaskItem> mTaskItems = new List<TaskItem>();
        ManualResetEvent mStopEvent = new ManualResetEvent(false);
        object mStartStopLock = new object();
        Thread mThread;

        public TaskScheduler()
        {
        }
            
        public void Initialize()
        {
        }

        internal ITask GetTaskHandler(string name)
        {
            return mTaskItems.Where(t => t.Handler.Name == name).Select(t => t.Handler).FirstOrDefault();
        }

        /// <summary>
        /// Iterate through assemblies finding all tasks in the given namespace.
        /// </summary>
        public void Bind(string nameSpace)
        {
            lock (mStartStopLock)
            {
                if (mThread != null)
                {
                    // Already running
                    return;
                }

                //
                // Find and construct all classes of Task type.
                //

                Assembly[] assembliesInNamespace = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly item in assembliesInNamespace)
                {
                    try
                    {
                        Type[] types = item.GetTypes().Where(t => t.Namespace != null && t.Namespace.Length >= nameSpace.Length && string.Equals(t.Namespace.Substring(0, nameSpace.Length), nameSpace, StringComparison.OrdinalIgnoreCase) && t.GetInterface("ITask") != null).ToArray();

                        if (types.Count() > 0)
                        {
                            foreach (Type type in types)
                            {
                                // Construct an instance of the task
                                var handler = (ITask)Activator.CreateInstance(type);
                                TaskItem taskItem = new TaskItem
                                {
                                    SignalExpiry = DateTime.Now,
                                    Handler = handler
                                };

                                mTaskItems.Add(taskItem);
                            }
                        }
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        D.LogW("Relection type load exception - " + e);
                    }
                    catch (Exception e)
                    {
                        D.LogW("Exception when binding - " + e);
                    }
                }

                Tasks = mTaskItems.ToDictionary(n => n.Handler.Name, t => t.Handler);

                //
                // Start the poll thread
                //

                D.Assert(mThread == null);
                mThread = new Thread(ThreadFunc);
                mStopEvent.Reset();
                mThread.Start();
            }
        }

        public void Unbind()
        {
            lock (mStartStopLock)
            {
                if (mThread == null)
                {
                    return;
                }

                D.Assert(mThread != null);

                mStopEvent.Set();
                mThread.Join();
                mThread = null;


                //
                // Clear the task list and call CancelTask on the Task
                // Handlers.
                //

                lock (mTaskItems)
                {
                    foreach (TaskItem item in mTaskItems)
                    {
                        if (item.Handler.CancelTask != null)
                        {
                            item.Handler.CancelTask();
                        }
                    }

                    mTaskItems.Clear();
                }
            }
        }

        public void ResetExpiry()
        {
            DateTime now = DateTime.Now;

            foreach (TaskItem item in mTaskItems)
            {
                if (item.Handler.RepeatInterval != 0)
                {
                    item.SignalExpiry = now.AddMilliseconds(item.Handler.RepeatInterval);
                }
                else
                {
                    item.SignalExpiry = DateTime.MaxValue;
                }
            }
        }

        /// <summary>
        /// Thread function.
        /// </summary>
        void ThreadFunc()
        {
            do
            {
                DateTime now = DateTime.Now;

                //
                // Iterate through our task items and see if any have 
                // expired. If they have send them a signal then
                // reset the expiration time.
                //

                lock (mTaskItems)
                {
                    foreach (TaskItem item in mTaskItems)
                    {
                        // Have we passed expiry time?
                        if (now > item.SignalExpiry)
                        {
                            item.Handler.Task();
                            if (mStopEvent.WaitOne(0))
                            {
                                // Thread shutting down
                                return;
                            }
                            // Reset expiry to never as we don't know what
                            // the task function will do with the data member
                            // "repeatInterval".

                                item.SignalExpiry = DateTime.MaxValue;
                        }
                    }

                    //
                    // We call DateTime.Now twice here just incase we 
                    // Task function took several minutes to run, if we used the
                    // existing now value the next trigger would execute
                    // immediately.
                    //

                    DateTime now2 = DateTime.Now;
                    foreach (TaskItem item in mTaskItems)
                    {
                        // If we handled the expiration and the it's a
                        // repeating interval we can reset the expiry.
                        if ((item.SignalExpiry == DateTime.MaxValue) &&
                            (item.Handler.RepeatInterval != 0))
                        { 
                            item.SignalExpiry = now2.AddMilliseconds(item.Handler.RepeatInterval);
                        }
                    }
                }
                // Wait 1000 milliseconds and check for for thread shutdown
                // signal.
            } while (!mStopEvent.WaitOne(1000));
        }
    }
}
