/*
 * Key/value store for server settings at schema version 1, with no upgrade scripts and no rename
 * history. Its upgrade members are virtual so that a subclass can supply its own version, scripts
 * and old names.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Setting.Model
{
    public class ServerSettingsTable : IDbTable, ISettings, IUpgradableTable
    {
        #region ISettings Implementation

        [PrimaryKey]
        [AutoIncrement]
        public int? Id { get; set; }
        public string KeyField { get; set; }
        public string Value { get; set; }
        [Ignore]
        public object UserState { get; set; }

        #endregion;

        public ServerSettingsTable()
        {
        }

        public ServerSettingsTable(string keyField, string value, object userState, int? id = null)
        {
            Id = id;
            KeyField = keyField;
            Value = value;
            UserState = userState;
        }
        #region IUpgradableTable

        /// <summary>
        /// At version 1, GetOldTableNames makes a single pass and returns one name.
        /// </summary>
        public virtual int GetTableVersion()
        {
            return 1;
        }

        public virtual List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public virtual List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public virtual string GetOldTableName(int oldVer = -1)
        {
            // GetType returns the runtime type, so a subclass reports its own class name rather
            // than "ServerSettingsTable".
            return GetType().Name;
        }

        /// <summary>
        /// Calls the virtual version and name methods, so overriding them in a subclass also
        /// changes this list. Each name appears once, in order from newest to oldest version.
        /// </summary>
        public virtual List<string> GetOldTableNames()
        {
            List<string> tableNames = new List<string>();
            for (int v = GetTableVersion(); v > 0; v--)
            {
                var tableName = GetOldTableName(v);
                if (!tableNames.Contains(tableName))
                {
                    tableNames.Add(tableName);
                }
            }
            return tableNames;
        }
        #endregion
    }
}
