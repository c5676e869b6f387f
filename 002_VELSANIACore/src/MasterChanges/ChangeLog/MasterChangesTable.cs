using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Core.ResourcesData.Model;
using System.Collections.Generic;

namespace VELSANIA.Core.Main.ChangeLog
{
    /// <summary>
    /// SQLite row for one change queued for syncing. The schema is versioned through
    /// IUpgradableTable.
    /// </summary>
    public class MasterChangesTable : IUpgradableTable
    {
        /// <summary>
        /// Primary Key (Id)
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        /// <summary>
        /// Plugin Type which originate the changes
        /// </summary>
        public string PluginType { get; set; }

        /// <summary>
        /// Plugin Type which initiate the changes
        /// <para>This one will be use for display purposes</para>
        /// <para>Examples:</para>
        /// <para>- Settings: QuotationOpticalWearerDetails</para>
        /// <para>- ChangeLog: QuotationOpticalWearer</para>
        /// </summary>
        public string UIPluginType { get; set; }

        /// <summary>
        /// Type of the origin request
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Additional info for the type
        /// </summary>
        public string SubType { get; set; }

        /// <summary>
        /// Unique change identifier
        /// </summary>
        public string ChangeId { get; set; }

        /// <summary>
        /// Object origin, which side change was made
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        /// LocationId of the object (this is useful to sort sync order)
        /// </summary>
        public string LocationId { get; set; }

        /// <summary>
        /// ObjectId to sync changes
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// Object information (for display purposes)
        /// </summary>
        public string ObjectInfo { get; set; }

        /// <summary>
        /// Retry Count
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// Changes Status
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// change created date
        /// </summary>
        public string Created { get; set; }

        /// <summary>
        /// last update date
        /// </summary>
        public string LastUpdate { get; set; }

        /// <summary>
        /// last update date with ticks to sort accurately
        /// </summary>
        public long LastUpdateSort { get; set; }

        /// <summary>
        /// Old/Current value before adjust with the new value
        /// </summary>
        public string OldValue { get; set; }

        /// <summary>
        /// new value to show the changes
        /// </summary>
        public string NewValue { get; set; }

        /// <summary>
        /// Error origin level display
        /// </summary>
        public int ErrorOrigin { get; set; }

        /// <summary>
        /// Errror Code
        /// </summary>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Error Message
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Error extra details
        /// </summary>
        public string ErrorExtra { get; set; }

        /// <summary>
        /// To store any extra information for offline changes
        /// </summary>
        public string Extra { get; set; }

        public string Extra2 { get; set; }

        public bool IsRead { get; set; }

        public bool IsEditing { get; set; }

        #region Constructor

        /// <summary>
        /// A new row starts unread with no retries. Status keeps the int default 0, and Id stays
        /// null until the insert assigns it.
        /// </summary>
        public MasterChangesTable()
        {
            IsRead = false;
            RetryCount = 0;
        }

        #endregion

        #region Get Queries with params

        /// <summary>
        /// Doubles single quotes so the value fits inside a '...' SQL literal, e.g. O'Brien becomes
        /// O''Brien. A null stays null.
        /// </summary>
        private static string EscapeValue(string value)
        {
            return value?.Replace("'", "''");
        }

        public string GetQueryForAll()
        {
            // {0} is the only placeholder. The table name comes from the class name, so renaming
            // the class changes the table queried.
            var query = @"SELECT mc.Id, mc.PluginType, mc.UIPluginType, mc.Type, mc.SubType, mc.ChangeId, mc.Origin, mc.LocationId,
                             mc.ObjectId, mc.ObjectInfo, mc.RetryCount, mc.Status, mc.Created, mc.LastUpdate, mc.LastUpdateSort,
                             mc.OldValue, mc.NewValue, mc.ErrorOrigin, mc.ErrorCode, mc.ErrorMessage, mc.ErrorExtra, mc.Extra, mc.IsRead, mc.IsEditing
                             FROM {0} mc";
            return string.Format(query, nameof(MasterChangesTable));
        }

        public string GetQueryForChangeId(string changeId)
        {
            var query = GetQueryForAll();
            query += " WHERE mc.ChangeId = '{0}'";

            // Each builder formats its own placeholders before returning. That is why callers can
            // append clauses that reuse {0} and {1}.
            return string.Format(query, EscapeValue(changeId));
        }
        public string GetQueryForPluginType(string pluginType)
        {
            var query = GetQueryForAll();
            query += " WHERE mc.PluginType = '{0}'";

            return string.Format(query, EscapeValue(pluginType));
        }
        /// <summary>
        /// Builds on the PluginType filter, whose {0} is already filled, then fills the new {0}
        /// with the type number.
        /// </summary>
        public string GetQueryForType(string pluginType, int type)
        {
            var query = GetQueryForPluginType(pluginType);
            query += " AND mc.Type = '{0}'";

            return string.Format(query, type);
        }
        public string GetQueryForTypeOfAnObject(string pluginType, int type, string origin, string objectId)
        {
            var query = GetQueryForType(pluginType, type);
            query += " AND mc.Origin = '{0}'";
            query += " AND mc.ObjectId = '{1}'";

            return string.Format(query, EscapeValue(origin), EscapeValue(objectId));
        }
        public string GetQueryForAnObject(string origin, string objectId)
        {
            var query = GetQueryForAll();
            query += " WHERE mc.Origin = '{0}'";
            query += " AND mc.ObjectId = '{1}'";

            return string.Format(query, EscapeValue(origin), EscapeValue(objectId));
        }
        /// <summary>
        /// Every status argument goes into the IN (...) list built by DbQueryHelper.BuildArguments.
        /// </summary>
        public string GetQueryForAnObjectWithStatus(string origin, string objectId, params object[] status)
        {
            var query = GetQueryForAnObject(origin, objectId);
            query += " AND mc.Status IN ({0})";

            string criteria = DbQueryHelper.BuildArguments(status);
            return string.Format(query, criteria);
        }
        public string GetQueryByLocation(string type, string locationId)
        {
            var query = GetQueryForAll();
            // The LEFT JOIN keeps changes without a cached location unless the location condition
            // excludes them.
            query += ConstructByLocationQuery(type, locationId);

            return query;
        }
        public string GetQueryByLocationWithStatus(string type, string locationId, params object[] status)
        {
            var query = GetQueryByLocation(type, locationId);
            // " AND" is appended here, so the location condition must already have opened a WHERE
            // clause.
            query += " AND mc.Status IN ({0})";

            string criteria = DbQueryHelper.BuildArguments(status);
            return string.Format(query, criteria);
        }
        private string ConstructByLocationQuery(string type, string locationId)
        {
            var query = " LEFT JOIN LocationsCacheTable locTbl ON mc.LocationId = locTbl.Guid";
            query += DbQueryHelper.GetLocationTypeCondition(type, locationId);

            return query;
        }
        /// <summary>
        /// Ordered by LastUpdateSort ticks, oldest first by default. Passing false gives newest
        /// first.
        /// </summary>
        public string GetQueryForStatus(ChangesStatus status, bool sortAscending = true)
        {
            var query = GetQueryForAll();
            query += " WHERE mc.Status = '{0}' ORDER BY mc.LastUpdateSort";
            if (!sortAscending)
            {
                query += " DESC";
            }

            return string.Format(query, ((int)status).ToString());
        }
        #endregion

        #region Script Upgrade
        /// <summary>
        /// When this version changes, GetPostUpgradeScript and GetOldTableName must cover the new
        /// version.
        /// </summary>
        public int GetTableVersion()
        {
            return 3;
        }

        public List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        /// <summary>
        /// Scripts chain one version at a time. From 1 to 3, the case for 1 runs, then the call for
        /// 2 adds nothing and stops because 2 + 1 is not below 3.
        /// </summary>
        public List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            var script = new List<string>();
            switch (oldVer)
            {
                case 1:
                    {
                        //Create new OfflineChangesTable, copy the old data and delete.
                        //Reason: In lates version we had to add an extra field (LocationId) and we can directly update the latest table. The old table doesn't 
                        //        have the field so when we do a copy, fields does not matching
                        script.Add($@"CREATE TABLE IF NOT EXISTS 'OfflineChangesTable'
                                  ('PluginType' varchar, 'Type' integer, 'SubType' varchar,
                                   'ChangeId' varchar, 'Origin' varchar, 'LocationId' varchar,
                                   'ObjectId' varchar, 'RetryCount' integer);");
                        // The old table has no Status column, so every copied row gets Status 1.
                        script.Add($@"INSERT INTO MasterChangesTable (PluginType, Type, SubType, ChangeId, Origin, LocationId, ObjectId, RetryCount, Status)
                                SELECT PluginType, Type, SubType, ChangeId, Origin, LocationId, ObjectId, RetryCount, 1
                                FROM OfflineChangesTable;");
                        // The drop runs only after the copy above, in the same script list.
                        script.Add($@"DROP TABLE OfflineChangesTable;");
                    }
                    break;
            }

            // Recurses until oldVer + 1 reaches newVer, so an upgrade that is already current adds
            // only its own case.
            if (oldVer + 1 < newVer)
            {
                script.AddRange(GetPostUpgradeScript(oldVer + 1, newVer));
            }

            return script;
        }

        /// <summary>
        /// Version 1 stored rows in OfflineChangesTable. Every other version, including the default
        /// -1, uses this class name.
        /// </summary>
        public string GetOldTableName(int oldVer = -1)
        {
            if (oldVer == 1)
            {
                return "OfflineChangesTable";
            }

            return GetType().Name;
        }

        /// <summary>
        /// Lists distinct table names from the current version down to 1. For version 3 this gives
        /// MasterChangesTable, then OfflineChangesTable.
        /// </summary>
        public List<string> GetOldTableNames()
        {
            var oldTableNames = new List<string>();

            //Add the old tables from history
            for (int i = GetTableVersion(); i > 0; i--)
            {
                var tableName = GetOldTableName(i);
                if (!oldTableNames.Contains(tableName))
                {
                    oldTableNames.Add(tableName);
                }
            }

            return oldTableNames;
        }

        #endregion
    }
}
