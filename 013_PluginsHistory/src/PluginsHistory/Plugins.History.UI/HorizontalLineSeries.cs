using System.Globalization;
using System.Linq;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace OxyPlot.MOB.Axes
{
    /// <summary>
    /// The line of a key value's history: it spans a second horizontal axis too (the batch days under the dates), and its
    /// tracker shows the value with the key value's number of decimals.
    /// </summary>
    public class HorizontalLineSeries : LineSeries
    {
        public HorizontalLineSeries()
        {
            Precision = -1;
        }

        public int Precision { get; set; }

        public string XAxis2Key { get; set; }

        public Axis XAxis2 { get; private set; }

        protected override void EnsureAxes()
        {
            // A key that names no axis of the plot means the default axis (a batch plot has no date axis)
            if (XAxisKey != null && PlotModel.Axes.All(a => a.Key != XAxisKey))
            {
                XAxisKey = null;
            }
            base.EnsureAxes();
            XAxis2 = XAxis2Key != null ? PlotModel.Axes.FirstOrDefault(a => a.Key == XAxis2Key) : null;
        }

        protected override void UpdateAxisMaxMin()
        {
            base.UpdateAxisMaxMin();
            if (XAxis2 != null && XAxis2 != XAxis)
            {
                XAxis2.Include(MinX);
                XAxis2.Include(MaxX);
            }
        }

        public override TrackerHitResult GetNearestPoint(ScreenPoint point, bool interpolate)
        {
            var result = base.GetNearestPoint(point, interpolate);
            if (result != null && Precision >= 0)
            {
                result.Text = string.Format("{0}\n{1}: {2}", Title, XAxis.FormatValue(result.DataPoint.X), result.DataPoint.Y.ToString("F" + Precision, CultureInfo.CurrentCulture));
            }
            return result;
        }
    }
}
