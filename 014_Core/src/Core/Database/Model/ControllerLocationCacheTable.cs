/*
 * Maps one location reference of a controller. Id holds the controller's id, Index is the position
 * in the locations list, and Location is a location guid matched against LocationsCacheTable. The
 * table is at version 4 and drops itself when upgraded past version 3.
 */
using System;
using System.Collections.Generic;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.ServiceAccess.Core.Model
{
    public class ControllerLocationCacheTable : IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public Int32? Key { get; set; }

        public string Id { get; set; }

        public Int32 Index { get; set; }

        public String Location { get; set; }

        public int GetTableVersion()
        {
            return 4;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            List<string> queries = new List<string>();

            switch (oldVer)
            {
                //Current table broke in v4, needs to be deleted from db
                case 3:
                    queries.Add("DROP TABLE IF EXISTS ControllerLocationCacheTable;");
                    break;
            }

            // The recursion visits each step from oldVer up to newVer - 1, and only the step from
            // 3 has a script. Upgrading 1 to 4 visits 1, 2 and 3 and yields one DROP; upgrading 4
            // to 4 yields none.
            if (oldVer + 1 < newVer)
            {
                queries.AddRange(this.GetPreUpgradeScript(oldVer + 1, newVer));
            }

            return queries;
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<String>();
        }

        public string GetOldTableName(int oldVer)
        {
            return this.GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> allTables = new List<string>();

            for (int i = GetTableVersion(); i > 0; i--)
            {
                string oldTableName = this.GetOldTableName(i);
                if (!allTables.Contains(oldTableName))
                    allTables.Add(oldTableName);
            }

            return allTables;
        }
    }
}
