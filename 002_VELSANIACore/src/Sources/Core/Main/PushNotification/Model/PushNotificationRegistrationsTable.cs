using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.Main.Profile.Model;

namespace VELSANIA.Core.Main.PushNotification.Model
{
    /// <summary>
    /// One row per server URI, written after a successful registration and deleted after a
    /// successful unregistration.
    /// </summary>
    public class PushNotificationRegistrationsTable : IUpgradableTable
    {
        /// <summary>
        /// Uri is the key, so InsertOrReplace keeps a single row per server.
        /// </summary>
        [PrimaryKey]
        public string Uri { get; set; }

        public string ServerName { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Holds the API major version at registration time.
        /// </summary>
        public int Version { get; set; }

        #region IUpgradableTable Members

        public int GetTableVersion()
        {
            // Schema version. Raise it together with the upgrade scripts and old table names.
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            /* Nothing to do */
            return new List<string>();
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            /* Nothing to do */
            return new List<string>();
        }

        public string GetOldTableName(int oldVer = -1)
        {
            /* If need to upgrade, change this function */
            /* Return old table name for a specific table. The old table name is used for dumping data.
             * No need to implement if dumping is not required */
            return this.GetType().Name;
        }
        /// <summary>
        /// Return old table names
        /// </summary>
        /// <returns></returns>
        public List<string> GetOldTableNames()
        {
            List<string> oldTableNames = new List<string>();
            // Walks from the current version down to 1 and skips repeated names. Because
            // GetOldTableName always returns the class name, the list holds one entry.
            for (int ver = this.GetTableVersion(); ver > 0; ver--)
            {
                string oldTableName = this.GetOldTableName(ver);
                if (!oldTableNames.Contains(oldTableName))
                {
                    oldTableNames.Add(oldTableName);
                }
            }
            return oldTableNames;
        }
        #endregion

    }
}
