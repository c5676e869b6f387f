/*
 * Base for flat object records stored in SQLite and exchanged as JSON, with SQL builders for
 * location-filtered and sorted reads. `GetQueryByLocation` joins each row to LocationsCacheTable
 * through LocationId and delegates the WHERE clause to `DbQueryHelper.GetLocationTypeCondition`.
 * Derived tables supply the upgrade members of `IUpgradableTable`.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using System.Runtime.Serialization;

namespace VELSANIA.Core.ResourcesData.Model
{
    [DataContract]
    public abstract class BaseFlatObjectTable : IFlatObject, IUpgradableTable
    {
        /// <summary>
        /// Primary key in the database, named "id" in JSON.
        /// </summary>
        [PrimaryKey]
        [DataMember]
        [JsonProperty("id")]
        public string ObjId { get; set; }

        [DataMember]
        [JsonProperty("origin")]
        public string ObjOrigin { get; set; }

        [DataMember]
        [JsonProperty("location")]
        public string LocationId { get; set; }

        /// <summary>
        /// Marked Ignore, so it has no database column, but it is still serialized, as "valid" in
        /// JSON.
        /// </summary>
        [DataMember]
        [Ignore]
        [JsonProperty("valid")]
        public bool Valid { get; set; }

        [DataMember]
        public string LastUpdatedTime { get; set; }

        public BaseFlatObjectTable()
        {

        }

        public string GetQueryByLocation(string tableName, string type, string locationId)
        {
            var query = @"SELECT * FROM {0} objTbl
                             LEFT JOIN LocationsCacheTable locTbl ON objTbl.LocationId = locTbl.Guid";
            var typeCondition = DbQueryHelper.GetLocationTypeCondition(type, locationId);
            // The condition is appended before formatting, so the `{0}` in the FROM clause is the
            // only placeholder that gets filled.
            query = query + typeCondition;

            return string.Format(query, tableName);
        }

        /// <summary>
        /// Sorts by sortColumn and falls back to mainColumn for ties. For example, main "Name",
        /// sort "Date", descending gives "ORDER BY Date DESC, Name", while sorting by "Name"
        /// ascending gives "ORDER BY Name".
        /// </summary>
        public string GetQueryBySortColumn(string mainColumn, string sortColumn, bool isAscending)
        {
            var query = @"SELECT *
                             FROM {0}
                             ORDER BY {1}";
            var orderClause = sortColumn;
            if(!isAscending)
            {
                orderClause += " DESC";
            }
            if(!sortColumn.Equals(mainColumn))
            {
                orderClause += ", ";
                orderClause += mainColumn;
            }


            // The table name is the runtime class name of the derived table, not a parameter.
            return string.Format(query, GetType().Name, orderClause);
        }

        public abstract int GetTableVersion();

        public abstract List<string> GetPreUpgradeScript(int oldVer, int newVer);

        public abstract List<string> GetPostUpgradeScript(int oldVer, int newVer);

        public abstract string GetOldTableName(int oldVer);

        public abstract List<string> GetOldTableNames();
    }
}
