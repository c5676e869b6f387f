using System;
using System.Collections;
using System.Linq;
using OxyPlot.Axes;

namespace OxyPlot.MOB.Axes
{
    /// <summary>
    /// A date axis that labels its ticks with the batch day number of that date, read from the items of the plotted series.
    /// </summary>
    public class BatchDayAxis : DateTimeAxis
    {
        public IEnumerable ItemsSource { get; set; }

        public string DateField { get; set; }

        public string BatchField { get; set; }

        protected override string FormatValueOverride(double x)
        {
            if (ItemsSource == null || DateField == null || BatchField == null)
            {
                return string.Empty;
            }

            var date = ToDateTime(x).Date;
            foreach (var item in ItemsSource.Cast<object>())
            {
                var type = item.GetType();
                var itemDate = (DateTime)type.GetProperty(DateField).GetValue(item);
                if (itemDate.Date == date)
                {
                    return Convert.ToString(type.GetProperty(BatchField).GetValue(item));
                }
            }

            return string.Empty;
        }
    }
}
