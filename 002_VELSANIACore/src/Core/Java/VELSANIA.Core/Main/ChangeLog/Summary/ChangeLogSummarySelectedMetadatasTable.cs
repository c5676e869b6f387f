/*
 * Stores the summary's column selection as an upgradable database table at version 1, whose
 * upgrade scripts are empty.
 */
using VELSANIA.Core.Database;
using VELSANIA.Core.ResourcesData.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Core.Main.ChangeLog.Summary
{
    public class ChangeLogSummarySelectedMetadatasTable : BaseSelectedMetadatasTable, IUpgradableTable
    {
        public ChangeLogSummarySelectedMetadatasTable()
            : base()
        {
        }

        #region IUpgradableTable interface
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
            // Ignores the version, so every version maps to the class name.
            return this.GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            List<string> result = new List<string>();
            // Walks from the current version down to 1 and skips repeated names; because each name
            // is the class name, the result holds one entry.
            for (int i = this.GetTableVersion(); i > 0; i--)
            {
                string name = this.GetOldTableName(i);
                if (!result.Contains(name))
                {
                    result.Add(name);
                }
            }
            return result;
        }
        #endregion
    }
}
