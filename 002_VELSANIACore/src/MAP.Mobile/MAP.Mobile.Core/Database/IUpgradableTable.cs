/*
 * A table reports its version, the scripts to run before and after upgrading between two versions,
 * and its old table names.
 */
using System.Collections.Generic;

namespace VELSANIA.Core.Database
{
    public interface IUpgradableTable
    {
        int GetTableVersion();

        List<string> GetPreUpgradeScript(int oldVer, int newVer);

        List<string> GetPostUpgradeScript(int oldVer, int newVer);

        string GetOldTableName(int oldVer);

        List<string> GetOldTableNames();
    }
}
