using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Notification.Model
{
    /// <summary>
    /// Stored notification row. Version 1 with empty upgrade scripts, so upgrading this table runs
    /// nothing.
    /// </summary>
    public class NotificationsTable : IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Plugin { get; set; } // Plugin.Name

        /// <summary> Type of notification, can be alarm, message... defined by plugin </summary>
        public int Type { get; set; }

        public string Title { get; set; }

        /// <summary> Notification message displayed to user </summary>
        public string Description { get; set; }

        public bool IsRead { get; set; } // Indicate if user already read this notification

        public long Time {get; set;}

        /// <summary>
        /// 0 means no enum. ProcessNotifications treats a row with both enums nonzero as already
        /// translated.
        /// </summary>
        public int TitleEnum { get; set; }
        public string TitleParam { get; set; }

        public int DescriptionEnum { get; set; }
        public string DescriptionParam { get; set; }

        /// <summary> Serialzied string of extra parameter, defined by plugin </summary>
        public string Extra { get; set; }

        /// <summary>
        /// Not stored in the database. Filled at read time by the controller from the plugin host.
        /// </summary>
        [Ignore]
        public string PluginDisplayName { get; set; }

        [Ignore]
        public string PluginIcon { get; set; } // Should know which icon of plugin

        public NotificationsTable()
        {
            IsRead = false;
            TitleEnum = 0;
            DescriptionEnum = 0;
        }

        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        /// <summary>
        /// Goes from the current version down to 1 and drops duplicates. GetOldTableName ignores
        /// the version, so the list always holds one entry: the runtime class name.
        /// </summary>
        public List<string> GetOldTableNames()
        {
            List<string> ret = new List<string>();

            for (int i = GetTableVersion(); i > 0; i--)
            {
                string tableName = GetOldTableName(i);
                if (!ret.Contains(tableName))
                    ret.Add(tableName);
            }

            return ret;
        }
    }
}
