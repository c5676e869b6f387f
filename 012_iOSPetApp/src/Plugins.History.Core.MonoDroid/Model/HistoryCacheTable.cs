using System;
using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// One history sample of a key value.
    /// </summary>
    public class HistoryCacheTable : BaseHistoryTable, IHistory
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string LocationId { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoName { get; set; }
        public string Value { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Color { get; set; }
        public string Unit { get; set; }
        public int Precision { get; set; }
        public string LineType { get; set; }

        public HistoryCacheTable()
        {
        }

        public HistoryCacheTable(string locationId, string keyInfoCategory, string keyInfoName, string value, DateTime timeStamp,
                                 string color, string unit, int precision, int? id, string lineType)
        {
            Id = id;
            LocationId = locationId;
            KeyInfoCategory = keyInfoCategory;
            KeyInfoName = keyInfoName;
            Value = value;
            TimeStamp = timeStamp;
            Color = color;
            Unit = unit;
            Precision = precision;
            LineType = lineType;
        }

        /// <summary>
        /// The number of decimals the value is written with.
        /// </summary>
        public int GetPrecision(char[] decimalSeparators)
        {
            int index = Value.IndexOfAny(decimalSeparators);
            return index < 0 ? 0 : Value.Length - index - 1;
        }
    }
}
