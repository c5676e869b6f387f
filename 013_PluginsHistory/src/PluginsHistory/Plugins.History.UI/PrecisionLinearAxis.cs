using System.Globalization;
using OxyPlot.Axes;

namespace OxyPlot.MOB.Axes
{
    /// <summary>
    /// A value axis whose labels show the key value's number of decimals.
    /// </summary>
    public class PrecisionLinearAxis : LinearAxis
    {
        public PrecisionLinearAxis()
        {
            Precision = -1;
        }

        public int Precision { get; set; }

        protected override string FormatValueOverride(double x)
        {
            return Precision < 0 ? base.FormatValueOverride(x) : x.ToString("F" + Precision, CultureInfo.CurrentCulture);
        }
    }
}
