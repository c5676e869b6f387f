using System;
using System.Collections.Generic;
using VELSANIA.Plugins.History.Core.Controller;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// The graph of a key value of a location over a range. Graphs are cached by what they show: location, key info,
    /// mode and range (Equals/GetHashCode).
    /// </summary>
    public class GraphData
    {
        public DateTime FromDateTime { get; set; }
        public DateTime ToDateTime { get; set; }
        public HistoryMode HistoryMode { get; set; }
        public string LocationId { get; set; }
        public string KeyInfoCategory { get; set; }
        public string KeyInfoName { get; set; }
        public string KeyInfoDisplayName { get; set; }
        public string KeyInfoUnit { get; set; }
        public string Color { get; set; }
        public int Precision { get; set; }
        public bool HasMinMax { get; set; }
        public double YaxisMinimum { get; set; }
        public double YaxisMaximum { get; set; }
        public List<GraphSeries> Series { get; private set; }

        public GraphData()
        {
            Series = new List<GraphSeries>();
        }

        public override bool Equals(object obj)
        {
            var other = obj as GraphData;
            return other != null && other.LocationId == LocationId && other.KeyInfoCategory == KeyInfoCategory
                && other.KeyInfoName == KeyInfoName && other.HistoryMode == HistoryMode
                && other.FromDateTime == FromDateTime && other.ToDateTime == ToDateTime;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(LocationId, KeyInfoCategory, KeyInfoName, HistoryMode, FromDateTime, ToDateTime);
        }
    }
}
