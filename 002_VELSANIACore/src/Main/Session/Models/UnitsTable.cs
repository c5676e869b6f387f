/*
 * Row type for units at table version 2 that declares no migration scripts. The version number
 * does not change the table name, so GetOldTableNames returns a single entry.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Session.Model
{
    public class UnitsTable : IUpgradableTable
    {
        [PrimaryKey] public string Id { get; set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string System { get; set; }
        public string Direction { get; set; }
        public string Symbol { get; set; }
        public decimal FactorToBase { get; set; }
        public UnitsTable () { }

        public int GetTableVersion()
        {
            return 2;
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

        public List<string> GetOldTableNames()
        {
            var list = new List<string>();
            // Versions 2 and 1 both map to "UnitsTable"; the Contains check keeps the second from
            // being added again, so the result has one item.
            for (int ver = GetTableVersion(); ver > 0; ver--)
            {
                var tbName = GetOldTableName(ver);
                if (list.Contains(tbName) == false)
                {
                    list.Add(tbName);
                }
            }
            return list;
        }
    }
}
