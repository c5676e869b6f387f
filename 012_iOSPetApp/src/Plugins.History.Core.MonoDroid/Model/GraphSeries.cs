using System.Collections.Generic;

namespace VELSANIA.Plugins.History.Core.Model
{
    public class GraphSeries
    {
        public List<IGraphSeriesData> SeriesData { get; private set; }

        public GraphSeries()
        {
            SeriesData = new List<IGraphSeriesData>();
        }
    }
}
