using System;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>
    /// A key value of a location, as the server last sent it for a detail screen (Climate, Layer).
    /// </summary>
    public class KeyValuesDetailCacheTable : KeyValuesDetailTable, IDbTable, IKeyValues, IRegistrationKv
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Guid { get; set; }
        public string LocationGuid { get; set; }
        public string KeyInfo { get; set; }
        public string Value { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
        public string Color { get; set; }
        public string Unit { get; set; }
        public string UnitDirection { get; set; }
        public string UnitId { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public bool HasMinMax { get; set; }
        public int Precision { get; set; }
        public bool HasRegistrations { get; set; }
    }
}
