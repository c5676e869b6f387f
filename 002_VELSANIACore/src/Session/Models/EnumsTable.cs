/*
 * Row type for enum definitions that holds a Combinable flag for each Id; its version-1 upgrade
 * hooks add no SQL.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.Main.Session.Model
{
    public class EnumsTable: IUpgradableTable
    {
        [PrimaryKey] public string Id { get; set; }
        public bool Combinable { get; set; }
        public EnumsTable() {}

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

        public List<string> GetOldTableNames()
        {
            var list = new List<string>();
            // Every version maps to the class name, so the list ends with the single name
            // "EnumsTable".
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
