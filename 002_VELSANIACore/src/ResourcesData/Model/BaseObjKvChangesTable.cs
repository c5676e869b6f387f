/*
 * Abstract base for tables that log key-value changes. Each entry gets its own auto-increment
 * RunningNumberId as primary key, so the same key-value Id can appear in many rows, and ChangeId
 * groups or tags a change. UnitSymbol, UnitAlignment and Status are marked Ignore, so they have no
 * database columns but are still data members. Derived tables supply the version and upgrade
 * scripts through `IUpgradableTable`.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using System.Runtime.Serialization;

namespace VELSANIA.Core.ResourcesData.Model
{
    public abstract class BaseObjKvChangesTable: IObjKeyValue, IUpgradableTable
    {
        /// <summary>
        /// Nullable so a new entry can leave the key unset for the auto-increment column.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [DataMember] public int? RunningNumberId { get; set; }

        [DataMember] public string ChangeId { get; set; }

        [DataMember] public string Id { get; set; }

        [DataMember] public string ObjId { get; set; }

        [DataMember] public string KeyInfoId { get; set; }

        [DataMember] public string Display { get; set; }

        [DataMember] public string Value { get; set; }

        [DataMember] public int Precision { get; set; }

        [DataMember] public string TypeDescriptor { get; set; }

        [DataMember] public string UnitId { get; set; }

        [Ignore][DataMember] public string UnitSymbol { get; set; }

        [Ignore][DataMember] public string UnitAlignment { get; set; }

        [DataMember] public string TimeStamp { get; set; }

        [DataMember] public string Description { get; set; }

        [DataMember] public string Icon { get; set; }

        [DataMember] public string Color { get; set; }

        [DataMember]public string Min { get; set; }

        [DataMember]public string Max { get; set; }

        [DataMember]public string NodeType { get; set; }

        [DataMember]public string NodeParent { get; set; }

        [DataMember]public int ReadOnlyFlag { get; set; }

        [Ignore][DataMember] public KeyValueStatus Status { get; set; }

        public BaseObjKvChangesTable()
        {

        }

        /// <summary>
        /// Copies the `IObjKeyValue` members from the source value but does not set RunningNumberId
        /// or ChangeId, so both remain null until assigned.
        /// </summary>
        public BaseObjKvChangesTable(IObjKeyValue objKv)
        {
            Id = objKv.Id;
            ObjId = objKv.ObjId;
            KeyInfoId = objKv.KeyInfoId;
            Display = objKv.Display;
            Value = objKv.Value;
            Precision = objKv.Precision;
            TypeDescriptor = objKv.TypeDescriptor;
            UnitId = objKv.UnitId;
            UnitSymbol = objKv.UnitSymbol;
            UnitAlignment = objKv.UnitAlignment;
            TimeStamp = objKv.TimeStamp;
            Description = objKv.Description;
            Icon = objKv.Icon;
            Color = objKv.Color;
            Min = objKv.Min;
            Max = objKv.Max;
            NodeType = objKv.NodeType;
            NodeParent = objKv.NodeParent;
            ReadOnlyFlag = objKv.ReadOnlyFlag;
            Status = objKv.Status;
        }

        /// <summary>
        /// Derived tables report their schema version and provide the SQL to run before and after
        /// moving from oldVer to newVer, along with earlier table names.
        /// </summary>
        public abstract int GetTableVersion();

        public abstract List<string> GetPreUpgradeScript(int oldVer, int newVer);

        public abstract List<string> GetPostUpgradeScript(int oldVer, int newVer);

        public abstract string GetOldTableName(int oldVer);

        public abstract List<string> GetOldTableNames();
    }
}
