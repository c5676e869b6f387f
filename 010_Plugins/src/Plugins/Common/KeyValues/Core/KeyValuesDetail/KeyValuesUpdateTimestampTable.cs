using System;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>
    /// When the key values of a category's display group were last loaded from the server.
    /// </summary>
    public class KeyValuesUpdateTimestampTable : KeyValuesDetailTable, IDbTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Category { get; set; }
        public string DisplayGroup { get; set; }
        public DateTimeOffset LastUpdatedTimeStamp { get; set; }
    }
}
