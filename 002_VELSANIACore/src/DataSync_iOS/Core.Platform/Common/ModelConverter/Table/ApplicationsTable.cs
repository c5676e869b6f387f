/*
 * Describes the stored row linking an application to one location, plus the version hooks that the
 * upgrade process reads for it. The table is at version 1 and has empty pre- and post-upgrade
 * script lists, and its old name is always the class name.
 */
using System;
using VELSANIA.Core.Database.SQLite;
using System.Collections.Generic;
using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Session.Model
{
    public class ApplicationsTable : IUpgradableTable
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Origin { get; set; }
        public string LocationId { get; set; }
        public ApplicationsTable()
        {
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
            return this.GetType().Name;
        }

        /// <summary>
        /// Walks the versions from the current one down to 1 and keeps each distinct name.
        /// GetOldTableName ignores its argument, so version 1 gives the single entry
        /// "ApplicationsTable".
        /// </summary>
        public List<string> GetOldTableNames()
        {
            List<string> result = new List<string>();
            for (int i = GetTableVersion(); i > 0; i--)
            {
                string name = GetOldTableName(i);
                if (!result.Contains(name))
                {
                    result.Add(name);
                }
            }
            return result;
        }
    }

    public static class ApplicationsType
    {
        public static string Callmatic = "Callmatic";
        public static string CallInn = "CallInn";
        public static string EasySlider = "EasySlider";
    }
}
