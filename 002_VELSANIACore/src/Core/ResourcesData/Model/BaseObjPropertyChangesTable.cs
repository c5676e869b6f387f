/*
 * Describes one row of a change table that records a new Value for a property (PropertyId) of an
 * object (ObjId), with the ChangeId and Origin it came with, and builds the SELECT text that reads
 * such rows back. The table name comes from the concrete subclass's runtime type name. Each
 * subclass also supplies the version and upgrade-script members that IUpgradableTable requires.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using System.Runtime.Serialization;

namespace VELSANIA.Core.ResourcesData.Model
{
    public abstract class BaseObjPropertyChangesTable : IUpgradableTable
    {
        /// <summary>
        /// Marked as the table's auto-incrementing primary key, so the database assigns it on
        /// insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [DataMember]
        public int? RunningNumberId { get; set; }

        [DataMember]
        public string ChangeId { get; set; }

        [DataMember]
        public string Origin { get; set; }

        [DataMember]
        public string ObjId { get; set; }

        [DataMember]
        public string PropertyId { get; set; }

        [DataMember]
        public string Value { get; set; }

        public BaseObjPropertyChangesTable()
        {

        }

        /// <summary>
        /// Uses the runtime type name, so a subclass called T yields "... FROM T mc". The mc alias
        /// is what the WHERE clauses appended by the two filtered builders refer to.
        /// </summary>
        public string GetQueryForAll()
        {
            string sql = "SELECT mc.RunningNumberId, mc.ChangeId, mc.Origin, mc.ObjId, mc.PropertyId, mc.Value" +
                            "\n                             FROM {0} mc";

            return string.Format(sql, GetType().Name);
        }

        public string GetQueryForObjectId(string objectid)
        {
            string sql = " WHERE mc.ObjId = '{0}'";
            // Single quotes are doubled before the value is inserted, so an id of a'b becomes
            // 'a''b'. A null id formats as an empty string, which gives ObjId = ''.
            return GetQueryForAll() + string.Format(sql, EscapeSqlValue(objectid));
        }

        public string GetQueryForChangeId(string changeId)
        {
            string sql = " WHERE mc.ChangeId = '{0}'";
            return GetQueryForAll() + string.Format(sql, EscapeSqlValue(changeId));
        }

        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public abstract int GetTableVersion();
        public abstract List<string> GetPreUpgradeScript(int oldVer, int newVer);
        public abstract List<string> GetPostUpgradeScript(int oldVer, int newVer);
        public abstract string GetOldTableName(int oldVer);
        public abstract List<string> GetOldTableNames();
    }
}
