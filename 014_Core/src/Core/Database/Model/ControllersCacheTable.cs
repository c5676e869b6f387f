/*
 * Maps one cached controller row keyed by Id, with flags for service access and for its web-based
 * variant, plus a MAC address. The table mapping ignores Locations and Applications; the parser
 * fills them with child rows that are stored in their own tables. The table is at version 3 and
 * drops itself when upgraded from version 1.
 */
using System;
using System.Collections.Generic;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.ServiceAccess.Core.Model
{
    public class ControllersCacheTable : IUpgradableTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Name { get; set; }
        
        /// <summary>
        /// Set only when the parsed controller has a serviceaccess object. ControllersView selects
        /// only rows where this is 1.
        /// </summary>
        public Boolean ServiceAccess { get; set; }
        
        public Boolean IsServiceAccessWebBased { get; set; }

        public string MacAddress { get; set; }        

        [Ignore]
        public List<ControllerLocationCacheTable> Locations { get; set; }

        [Ignore]
        public List<ControllerApplicationCacheTable> Applications { get; set; }

        public int GetTableVersion()
        {
            return 3;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            List<string> queries = new List<string>();

            switch (oldVer)
            {
                //Current tables are broken in v2, needs to be deleted from db
                case 1:
                    queries.Add("DROP TABLE IF EXISTS ControllersCacheTable");
                    break;
            }

            // Upgrading 1 to 3 yields the DROP from step 1 and nothing from step 2. Upgrading 2 to
            // 3 yields no queries.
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
