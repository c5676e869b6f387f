using System;
using System.Collections.Generic;
using System.Linq;
using Common.Plugins;
using VELSANIA.Core.DataProvider;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.ResourcesData;
using VELSANIA.Core.ResourcesData.Controller;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Notification.Model;

namespace VELSANIA.Core.Main.Notification
{
    /// <summary>
    /// Reads and removes run on the request thread, and their events come back on the respond
    /// thread. Reads and writes of the read state and the unread count run on the caller's thread.
    /// </summary>
    public class NotificationController : IRequestRespond
    {
        public event EventHandler<NotificationEventArgs> OnData;

        public event Action OnDataRemoved;

        public event Action OnLoading;

        public NotificationController()
        {
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// Request notifications
        /// </summary>
        public void GetData()
        {
            var param = new BackgroundThreadRequestParam();
            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }

        /// <summary>
        /// Request a particular notification
        /// </summary>
        /// <param name="id"></param>
        public void GetSingleData(int id)
        {
            var param = new BackgroundThreadRequestParam();
            param.Extra = id;
            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }

        /// <summary>
        /// Clear all notification and notify original requester.
        /// </summary>
        public void RemoveAll()
        {
            var param = new BackgroundThreadRequestParam();
            this.BeginInvokeOnRequestThread(RemoveAction, CancelAction, param);
        }

        /// <summary>
        /// Remove a particular notification and notify original requester.
        /// </summary>
        public void Remove(int id)
        {
            var param = new BackgroundThreadRequestParam();
            param.Extra = id;
            this.BeginInvokeOnRequestThread(RemoveAction, CancelAction, param);
        }

        /// <summary>
        /// Set the read state of a notification
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isRead"></param>
        public void UpdateIsRead(int id, bool isRead)
        {
            var notification = CoreManager.Instance.ServerDb.DbAccess.Find<NotificationsTable>(id);
            if (notification == null)
                return;
            notification.IsRead = isRead;
            CoreManager.Instance.ServerDb.DbAccess.Update(notification);

            NotifyNewNotificationCount();
        }

        /// <summary>
        /// Returns the count of unread notifications in database
        /// </summary>
        /// <returns></returns>
        public int GetUnreadNotificationCount()
        {
            WhereCondition condition = new WhereCondition();
            condition.AddWhere(MembersOf<NotificationsTable>.GetName(x => x.IsRead), WhereCondition.TypeExpression.Equal, "0" /*HACK: This property is boolean, we need to set it to 0 in order for this where statement to work*/);
            return CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<NotificationsTable>(condition);
        }

        /// <summary>
        /// Notify new notification count.
        /// </summary>
        public void NotifyNewNotificationCount()
        {
            var arg = new NotificationCountChangedEventArgs(this);
            arg.NewCount = GetUnreadNotificationCount();
            CoreManager.Instance.NotifyAlarmCountChanged(arg);
        }

        /// <summary>
        /// Add new notification to database
        /// </summary>
        /// <param name="notification"></param>
        public void AddNotification(NotificationsTable notification)
        {
            CoreManager.Instance.ServerDb.DbAccess.Insert(notification);
            NotifyNewNotificationCount();
        }

        /// <summary>
        /// OnLoading is posted before the database read, so listeners can show progress while it
        /// runs.
        /// </summary>
        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnLoading != null)
                    OnLoading();
            });

            var args = new NotificationEventArgs(this);
            if (param.Extra == null) // Return all
            {
                // false sorts before true, so unread rows come first, each group newest first.
                // Example: times 5 unread, 9 read, 7 unread give 7, 5, 9.
                args.Notifications = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<NotificationsTable>().OrderBy(i => i.IsRead).ThenByDescending(i => i.Time).ToList();
            }
            else // Search for specific 1 only
            {
                int id = (int)param.Extra;
                var notification = CoreManager.Instance.ServerDb.DbAccess.Find<NotificationsTable>(id);
                // A missing id yields an empty list, not null, so OnData still fires.
                args.Notifications = new List<NotificationsTable>();
                if (notification != null)
                    args.Notifications.Add(notification);
            }

            // Process + Add other information into parsed list
            ProcessNotifications(args.Notifications);

            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnData != null)
                    OnData(this, args);
            });
        }

        /// <summary>
        /// Fills the display fields in place on each row. When PluginHost is null, those fields are
        /// left as they came from the database.
        /// </summary>
        private void ProcessNotifications(List<NotificationsTable> notificationList)
        {
            foreach (var notification in notificationList)
            {
                if (CoreManager.Instance.PluginHost != null)
                {
                    // Add Plugin Display Name + Icon info
                    if (CoreManager.Instance.PluginHost.Plugins.ContainsKey(notification.Plugin))
                    {
                        var plugin = CoreManager.Instance.PluginHost.Plugins[notification.Plugin];
                        if (plugin is IUIPlugin) // Set proper display-name and icon name
                        {
                            IUIPlugin uiPlugin = (IUIPlugin)plugin;
                            notification.PluginDisplayName = uiPlugin.DisplayName;
                            notification.PluginIcon = uiPlugin.DisplayIconPath;
                            if (notification.TitleEnum != 0 && notification.DescriptionEnum != 0)
                                continue; // Our enum has already provided translation
                        }
                        else // Set non-translated version of plugin's name, and no icon
                        {
                            notification.PluginDisplayName = plugin.Name;
                            notification.PluginIcon = string.Empty;
                        }
                    }
                    else // Non-existing plugin, set display name & icon to empty 
                    {
                        notification.PluginDisplayName = string.Empty;
                        notification.PluginIcon = string.Empty;
                    }
                }
            }
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {

        }

        /// <summary>
        /// The count notification comes before OnDataRemoved, so the count is already updated when
        /// listeners are told of the removal.
        /// </summary>
        private void RemoveAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnLoading != null)
                    OnLoading();
            });
            if (param.Extra == null) // Remove all
            {
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<NotificationsTable>();
            }
            else // Remove specific 1 from database
            {
                int id = (int)param.Extra;
                CoreManager.Instance.ServerDb.DbAccess.Delete<NotificationsTable>(id);
            }
            NotifyNewNotificationCount();

            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnDataRemoved != null)
                    OnDataRemoved();
            });
        }
    }
}
