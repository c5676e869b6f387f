using VELSANIA.Core.Database.SQLite;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// A key value of a location that has history, with its value range.
    /// </summary>
    public class HistoryKeyValuesCacheTable : BaseHistoryTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }
        public string Guid { get; set; }
        public string LocationId { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoName { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public bool HasMinMax { get; set; }
    }
}
