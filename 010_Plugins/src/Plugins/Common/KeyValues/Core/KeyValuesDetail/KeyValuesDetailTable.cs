using System.Collections.Generic;
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>
    /// The table versioning shared by the key-values detail tables (all at version 1).
    /// </summary>
    public abstract class KeyValuesDetailTable : IUpgradableTable
    {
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
            return new List<string> { GetOldTableName() };
        }
    }
}
