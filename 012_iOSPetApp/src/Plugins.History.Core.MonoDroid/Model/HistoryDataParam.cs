using System;
using VELSANIA.Plugins.History.Core.Controller;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// Which history to get: a key value of a location over a range.
    /// </summary>
    public class HistoryDataParam
    {
        public string Guid { get; set; }
        public string LocationId { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoName { get; set; }
        public DateTime HistoryStart { get; set; }
        public DateTime HistoryEnd { get; set; }
        public HistoryMode HistoryMode { get; set; }
    }
}
