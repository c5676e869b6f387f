/*
 * Defines the shared column set for key-info rows: every property is a serialized data member, and
 * Id is the table's primary key. The class implements IKeyInfo, so
 * RichedObjectDataParser.ParseKeyInfoToken can fill an instance of a derived type straight from
 * JSON. It also implements IUpgradableTable, but leaves the version and upgrade-script members
 * abstract for each concrete table to supply.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Core.ResourcesData.Model
{
    [DataContract]
    public abstract class BaseKeyInfosTable : IKeyInfo, IUpgradableTable
    {
        /// <summary>
        /// Id is the only primary-key column, and ParseKeyInfoToken copies it unchanged from the
        /// JSON id, so two entries with the same id give the same key.
        /// </summary>
        [PrimaryKey, DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Category { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Group { get; set; }

        [DataMember]
        public string DisplayCategory { get; set; }
        [DataMember]
        public string DisplayGroup { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string KeyIcon { get; set; }
        [DataMember]
        public string GroupIcon { get; set; }
        [DataMember]
        public string CategoryIcon { get; set; }

        [DataMember]
        public string ValueType { get; set; }
        [DataMember]
        public string KeyValueType { get; set; }
        /// <summary>
        /// ParseKeyInfoToken reads this with a default of true, so a JSON entry that omits readonly
        /// becomes read-only.
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; set; }
        [DataMember]
        public string DefaultValue { get; set; }
        [DataMember]
        public decimal StepPoint { get; set; }
        
        [DataMember]
        public bool Required { get; set; }
        [DataMember]
        public bool Advanced { get; set; }
        [DataMember]
        public int KeyOrder { get; set; }

        [DataMember]
        public string LineType { get; set; }
        [DataMember]
        public string LineStyle { get; set; }
        [DataMember]
        public string LineColor { get; set; }

        [DataMember]
        public string Parent { get; set; }
        [DataMember]
        public bool MultiLine { get; set; }

        /// <summary>
        /// A derived table returns its current version here; the upgrade members take old and new
        /// version numbers and return lists of script strings to run before and after the upgrade.
        /// </summary>
        public abstract int GetTableVersion();
        public abstract List<string> GetPreUpgradeScript(int oldVer, int newVer);
        public abstract List<string> GetPostUpgradeScript(int oldVer, int newVer);
        public abstract string GetOldTableName(int oldVer);
        public abstract List<string> GetOldTableNames();
    }
}
