using System.Collections.Generic;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// A page of the history screen: a location and its key values that have history.
    /// </summary>
    public class HistoryLocation
    {
        public string LocationId { get; set; }
        public string LocationFullName { get; set; }
        public string LocationType { get; set; }
        public List<HistoryKeyValuesCacheTable> KeyValues { get; set; }
    }
}
