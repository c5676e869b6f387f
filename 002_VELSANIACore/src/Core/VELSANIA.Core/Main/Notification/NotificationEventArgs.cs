/*
 * Carries the notification rows handed to OnData listeners; only this assembly can assign the
 * list, and handlers just read it.
 */
using System.Collections.Generic;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Main.Notification.Model;

namespace VELSANIA.Core.Main.Notification
{
    /// <summary>
    /// Provides data for the event.
    /// </summary>
    public class NotificationEventArgs : BaseEventArgs
    {
        public List<NotificationsTable> Notifications {get; internal set;}

        public NotificationEventArgs(object userState) : base(userState)
        {
        }
    }
}
