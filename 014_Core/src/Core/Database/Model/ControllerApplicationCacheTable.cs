/*
 * Maps one application reference of a controller. Id repeats the controller's id, Index is the
 * position in that controller's applications list, and Application holds the referenced
 * application id. Rows get an auto-incremented Key, and the table is at version 1 with no upgrade
 * scripts.
 */
using System;
using System.Collections.Generic;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.ServiceAccess.Core.Model
{
    public class ControllerApplicationCacheTable : IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public Int32? Key { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// ControllersView pairs this row with the location row that has the same Index, so the
        /// application at position 0 goes with the location at position 0.
        /// </summary>
        public Int32 Index { get; set; }

        public String Application { get; set; }
        
        public int GetTableVersion()
        {
            return 1;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<String>();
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
