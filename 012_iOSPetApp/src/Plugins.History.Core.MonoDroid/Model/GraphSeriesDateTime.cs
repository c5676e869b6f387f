using System;

namespace VELSANIA.Plugins.History.Core.Model
{
    /// <summary>
    /// A point of a graph: time, value and the batch day of that time.
    /// </summary>
    public class GraphSeriesDateTime : IGraphSeriesData
    {
        public DateTime X { get; set; }
        public double Y { get; set; }
        public int? DayNumber { get; set; }

        public GraphSeriesDateTime(DateTime x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
