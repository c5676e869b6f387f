/*
 * Row type for enum values, each tied to an enum through Type, with a helper that builds a select
 * statement by type. Its upgrade hooks return empty script lists at version 1.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.Main.Session.Model
{
    public class EnumValuesTable : IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Type { get; set; }
        public int Value { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        
        public EnumValuesTable()
        {
        }
        public string GetQueryForType(string type)
        {
            // {0} takes the table name and {1} takes the type inside single quotes. Each quote in
            // the type is doubled so that it stays inside the literal; for example, type a'b
            // becomes 'a''b'.
            var Query = @"SELECT * FROM {0} ev WHERE ev.Type = '{1}'";
            return string.Format(Query, nameof(EnumValuesTable), type?.Replace("'", "''"));      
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

        public List<string> GetOldTableNames()
        {
            var list = new List<string>();
            // At version 1 this returns only "EnumValuesTable".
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
