using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Security.Model
{
    /// <summary>
    /// Holds the access right text received from the server. GetSecurityAccessCommand keeps it to
    /// one row.
    /// </summary>
    public class SecurityTable : IUpgradableTable
    {
        /// <summary>
        /// Nullable so that a null id on insert lets the database assign the next value.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// user access right from server
        /// </summary>
        public string AccessRight { get; set; }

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
            // Walks from the current version down to 1 and skips repeated names. With a constant
            // old name, the list holds one entry.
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
