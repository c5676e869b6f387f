/*
 * Stored cache row for one location in a parent-linked hierarchy, together with query builders and
 * the upgrade rules for its table. Each row points to its parent by holding the parent's Guid in
 * Parent; the parent query and LocationTreeSelectionController both rely on this link. The table
 * is at version 6. Its upgrade methods recurse one version step at a time from the old version
 * toward the new one, collecting SQL for each step. GetOldTableName maps version 1 to the earlier
 * table name that the post-upgrade script copies from.
 */
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.ResourcesData.Model;
using System.Runtime.Serialization;

namespace VELSANIA.Core.Main.Session.Model
{
    [DataContract]
    public class LocationsCacheTable : IDbTable, ILocations, IUpgradableTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string Guid { get; set; }
        public string Origin { get; set; }
        public string DisplayName { get; set; }
        public string Type { get; set; }
        public string Parent { get; set; }
        public string FarmName { get; set; }

        public string FullName { get; set; }
        public string HouseId { get; set; }
        public string HouseName { get; set; }
        public string SectionId { get; set; }
        public string SectionName { get; set; }

        public int? MaxAnimalsCount { get; set; }

        [Ignore]
        public string FullNameWithoutFarm
        {
            get
            {
                // Joins the non-empty parts with " - " and leaves out the farm name. Example:
                // HouseName "H1", SectionName null and DisplayName "Pen 3" give "H1 - Pen 3".
                List<string> Parts = new List<string> { HouseName, SectionName, DisplayName };
                var Condition = Parts.Where(x => !string.IsNullOrEmpty(x));
                return string.Join(" - ", Condition);
            }
        }

        /// <summary>
        /// Not stored; it is filled after loading from LocationProductionTypeTable rows.
        /// </summary>
        [Ignore]
        public List<LocationProductionTypeTable> ProductionTypes{ get; set; }

        public LocationsCacheTable()
        {
            // Starts as an empty list, so a location with no production types reads as empty
            // rather than null.
            ProductionTypes = new List<LocationProductionTypeTable>();
        }

        /// <summary>
        /// Return SQL Query string with selected location Ids
        /// </summary>
        /// <param name="args">Id list</param>
        /// <returns>sql query string</returns>
        public string GetQueryWithLocationIds(params object[] args)
        {
            // Selects the stored columns except MaxAnimalsCount, for rows whose Guid is in the
            // given list.
            var query = @"SELECT loc.Id, loc.Guid, loc.Origin, loc.DisplayName, loc.Type, loc.Parent, loc.FarmName,
                             loc.FullName, loc.HouseId, loc.HouseName, loc.SectionId, loc.SectionName
                             FROM {0} loc
                             WHERE loc.Guid IN ({1})";

            string guids = DbQueryHelper.BuildArguments(args);
            return string.Format(query, nameof(LocationsCacheTable), guids);
        }

        /// <summary>
        /// Return SQL Query string with selected location Parent
        /// </summary>
        /// <param name="args">Parent list</param>
        /// <returns>sql query string</returns>
        public string GetQueryWithLocationParentIds(params object[] args)
        {
            // Returns the same columns as GetQueryWithLocationIds but matches on Parent, so it
            // yields the children of the given locations.
            var query = @"SELECT loc.Id, loc.Guid, loc.Origin, loc.DisplayName, loc.Type, loc.Parent, loc.FarmName,
                             loc.FullName, loc.HouseId, loc.HouseName, loc.SectionId, loc.SectionName
                             FROM {0} loc
                             WHERE loc.Parent IN ({1})";

            string guids = DbQueryHelper.BuildArguments(args);
            return string.Format(query, nameof(LocationsCacheTable), guids);
        }

        public int GetTableVersion()
        {
            return 6;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            // Handles one version step and then recurses for the next, so each step from oldVer to
            // newVer - 1 is visited. Example: upgrading 4 to 6 visits 4, which adds nothing, and
            // 5, which adds the DROP.
            var ret = new List<string>();

            // Upgrade from 5
            if (oldVer == 5)
            {
                // Step 5 drops the table outright, and no script here carries its rows forward.
                ret.Add("DROP TABLE IF EXISTS LocationsCacheTable;");
            }

            if (oldVer + 1 < newVer)
                ret.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));

            return ret;
        }

        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            // Uses the same step-by-step recursion as the pre-upgrade script, over the same range.
            var ret = new List<string>();

            // Upgrade from 1
            if (oldVer == 1)
            {
                // Created if missing so that the copy and drop below still run when the legacy
                // table is absent.
                ret.Add(@"CREATE TABLE IF NOT EXISTS 'LocationCache'
                                  ('Guid' varchar, 'DisplayName' varchar, 'Type' varchar, 'Parent' varchar, 'FullName' varchar);");
                // Copies the five columns the version-1 table had into the current table.
                ret.Add(@"INSERT INTO LocationsCacheTable (Guid, DisplayName, Type, Parent, FullName)
                                  SELECT Guid, DisplayName, Type, Parent, FullName
                                  FROM LocationCache;");
                ret.Add("DROP TABLE LocationCache;");
            }

            if (oldVer + 1 < newVer)
                ret.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));

            return ret;
        }

        public string GetOldTableName(int oldVer = -1)
        {
            // Version 1 kept its rows under a different table name.
            if (oldVer == 1)
                return "LocationCache";

            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            var list = new List<string>();
            // Versions 6 down to 2 give "LocationsCacheTable" and version 1 gives "LocationCache",
            // so the list holds those two names in that order.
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
