/*
 * Queues responder actions on a second static WorkQueue, separate from the request queue, wrapping
 * each action in a WorkItem whose handlers detach once it closes.
 */
using System;
using Common.System;

namespace VELSANIA.Core.Helpers
{
    public static class RespondExtension
    {
        static WorkQueue sRespondQueue = new WorkQueue(1, "Respond Thread");

        public static void BeginInvokeOnRespondThread(this IRequestRespond responder, Action action)
        {
            WorkItem<IRequestRespond> work = new WorkItem<IRequestRespond>(responder);
            Action<WorkItem, IRequestRespond> actionHandler = null;
            actionHandler = (arg1, arg2) =>
            {
                action();
            };
            EventHandler closedHandler = null;
            closedHandler = (sender, args) =>
            {
                work.ClosedHandler -= closedHandler;
                work.ActionEvent -= actionHandler;
            };
            work.ActionEvent += actionHandler;
            work.ClosedHandler += closedHandler;
            // No ID map is kept, so nothing here can cancel queued respond items per responder.
            sRespondQueue.AddWorkItem(work);
        }
    }
}
