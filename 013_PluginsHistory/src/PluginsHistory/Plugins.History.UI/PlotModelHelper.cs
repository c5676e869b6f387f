/*
 * Builds OxyPlot models for history graphs. GetEmptyModel creates the model and its bottom axes
 * according to mode and date span. AddSeriesToPlot adds a line series, reuses or creates a left Y
 * axis keyed by unit or display name, widens that axis to fit the data, links the series to the
 * "datetime" and any "batch" axis, and edits the title. It then updates the model and fixes each
 * axis's absolute limits to its current range. The axis keys "datetime" and "batch" are what
 * connect the two steps, so a model built elsewhere must use the same keys. GeneratePlotModel
 * chains both steps for a single series.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content.Res;
using Android.Runtime;
using Common.Util;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.MOB.Axes;
using OxyPlot.Series;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Model;

namespace VELSANIA.Plugins.History.UI
{
    public static class PlotModelHelper
    {
        public static PlotModel GetEmptyModel(HistoryMode graphMode, string title, Orientation orientation, DateTime fromDateTime, DateTime toDateTime)
        {
            var plotModel = new PlotModel {
                Title = title,
                PlotAreaBorderColor = OxyColor.FromRgb(73, 89, 126),
                IsLegendVisible = false,
                TitleFontSize = 22,
                Background = OxyColors.Transparent,
            };

            // NaN margins leave each side to be sized automatically.
            plotModel.PlotMargins = new OxyThickness(double.NaN, double.NaN, double.NaN, double.NaN);

            // Computed once and used as the major step for the batch axis and the multi-day date
            // axis.
            var xAxisInterval = CalculateMajorStep(fromDateTime, toDateTime);

            // Batch mode adds only the "batch" bottom axis.
            if (graphMode == HistoryMode.Batch)
            {
                var batchAxis = new BatchDayAxis {
                    Position = OxyPlot.Axes.AxisPosition.Bottom,
                    TextColor = OxyColors.Black,
                    FontSize = 18,
                    TicklineColor = OxyColor.FromRgb(73, 89, 126),
                    MaximumPadding = 0.01,
                    MajorStep = xAxisInterval, //인터벌 간격
                    Key = "batch",
                    FirstDayOfWeek = DayOfWeek.Monday
                };
                plotModel.Axes.Add(batchAxis);

                batchAxis.IntervalLength = 25;
            }
            else
            {
                // For spans over one day, a batch axis is added, and the date axis below sits on
                // tier 2 beneath it.
                if (!IsSingleDate(fromDateTime, toDateTime)) {
                    var batchAxis = new BatchDayAxis {
                        Position = AxisPosition.Bottom,
                        TextColor = OxyColors.Black,
                        FontSize = 18,
                        TicklineColor = OxyColor.FromRgb(73, 89, 126),
                        MinimumPadding = 0.01,
                        MaximumPadding = 0.01,
                        MajorStep = xAxisInterval, //인터벌 간격
                        Key = "batch",
                        FirstDayOfWeek = DayOfWeek.Monday
                    };
                    plotModel.Axes.Add(batchAxis);
                }

                var xAxis = new DateTimeAxis {
                    Position = OxyPlot.Axes.AxisPosition.Bottom,
                    FontSize = 18,
                    TickStyle =  !IsSingleDate(fromDateTime, toDateTime) ? TickStyle.None :  TickStyle.Outside,
                    MinimumPadding = 0.01,
                    MaximumPadding = 0.01,
                    PositionTier = 2,
                    Key = "datetime",
                    FirstDayOfWeek = DayOfWeek.Monday
                };
                plotModel.Axes.Add(xAxis);

                // DateTimeAxis values are in days, so a step of about 1/6 puts an hour label every
                // 4 hours.
                if (IsSingleDate(fromDateTime, toDateTime))
                {
                    xAxis.StringFormat = "H:mm";
                    xAxis.IntervalLength = orientation == Orientation.Landscape ? 40 : 30;
                    xAxis.MajorStep = 0.166666667;
                }
                else
                {
                    xAxis.StringFormat = "d/MMM";
                    xAxis.MajorStep = xAxisInterval;
                    xAxis.IntervalLength = orientation == Orientation.Portrait ? 50 : 50;
                }
            }

            return plotModel;
        }

        /// <summary>
        /// The series reads its points from the properties named X and Y, and its colour from a hex
        /// string.
        /// </summary>
        static HorizontalLineSeries DefineLineSeries(GraphData data)
        {
            var lineSeries = new HorizontalLineSeries {
                Color = StringToOxyColor(data.Color),
                MarkerType = MarkerType.None,
                FontSize = 18,
                StrokeThickness = 0.8,
                DataFieldX = "X",
                DataFieldY = "Y",
                Title = data.KeyInfoDisplayName,
                Precision = data.Precision,
            };

            return lineSeries;
        }

        /// <summary>
        /// Only tier 1 gets visible grid lines. With several series, a known unit replaces the
        /// display name as the axis title.
        /// </summary>
        private static PrecisionLinearAxis DefineYaxis(GraphData data, double absoluteMinValue, double absoluteMaxValue, int positionTier, bool hasMultipleSeries, string key)
        {
            return new PrecisionLinearAxis
            {
                Position = AxisPosition.Left,
                MaximumPadding = 0.1,
                MinimumPadding = 0.1,
                AbsoluteMinimum = absoluteMinValue,
                AbsoluteMaximum = absoluteMaxValue,
                AxisTitleDistance = 10,
                TextColor = OxyColors.Black,
                FontSize = 18,
                MajorGridlineColor = positionTier == 1 ? OxyColor.FromRgb(230, 233, 240) : new OxyColor(),
                MajorGridlineStyle = LineStyle.LongDash,
                TicklineColor = OxyColor.FromRgb(73, 89, 126),
                IntervalLength = 15,
                Title = (hasMultipleSeries == true && !string.IsNullOrEmpty(data.KeyInfoUnit)) ? null : data.KeyInfoDisplayName,
                Key = key,
                Unit = !string.IsNullOrEmpty(data.KeyInfoUnit) ? data.KeyInfoUnit : null,
                PositionTier = positionTier,
                Precision = data.Precision
            };
        }

        public static void AddSeriesToPlot(PlotModel model, GraphData data, HistoryMode graphMode, bool showLegend, bool addTitleToModel, bool hasMultipleSeries)
        {
            var lineSeries = DefineLineSeries(data);
            model.Series.Add(lineSeries);
            // Series that share a unit share one axis. Without a unit, the display name becomes
            // the key.
            var key = !string.IsNullOrEmpty(data.KeyInfoUnit) ? data.KeyInfoUnit : data.KeyInfoDisplayName;
            var yAxis = (LinearAxis)model.Axes.FirstOrDefault(a => a is LinearAxis && a.Position == AxisPosition.Left && a.Key == key);

            // Only the first entry of data.Series is plotted, and every point must be a
            // GraphSeriesDateTime.
            var series = data.Series.First().SeriesData.Select(s => (GraphSeriesDateTime)s);
            // Pads the data range by 1 on each side, so values 10 to 20 give 9 to 21. An empty
            // series makes Min throw.
            var minValue = series.ToList().Min(p => p.Y) - 1;
            var maxValue = series.ToList().Max(p => p.Y) + 1;

            if (yAxis == null)
            {
                // Each new left axis goes one tier further out, so the first gets tier 1 and the
                // second gets tier 2.
                var positionTier = model.Axes.Count(a => a.Position == AxisPosition.Left) + 1;

                if (maxValue == minValue)
                    maxValue++;

                yAxis = DefineYaxis(data, minValue, maxValue, positionTier, hasMultipleSeries, key);
                model.Axes.Add(yAxis);
            }

            lineSeries.YAxisKey = yAxis.Key;
            lineSeries.XAxisKey = "datetime";

            // A new axis has NaN limits. Limits only ever widen, to include HasMinMax bounds and
            // the padded data. For example, an existing axis at 0 to 50 with data at 9 to 21 stays
            // 0 to 50.
            var yAxisMinimum = yAxis.Minimum;
            var yAxisMaximum = yAxis.Maximum;

            if (data.HasMinMax)
            {
                if (double.IsNaN(yAxisMinimum) || data.YaxisMinimum < yAxisMinimum) yAxisMinimum = data.YaxisMinimum;
                if (double.IsNaN(yAxisMaximum) || data.YaxisMaximum > yAxisMaximum) yAxisMaximum = data.YaxisMaximum;
            }

            if (!double.IsNaN(yAxisMinimum))
            {
                yAxis.Minimum = yAxisMinimum < minValue ? yAxisMinimum : minValue;
            }
            else {

                yAxis.Minimum = minValue;
            }

            if (!double.IsNaN(yAxisMaximum))
            {
                yAxis.Maximum = yAxisMaximum > maxValue ? yAxisMaximum : maxValue;
            }
            else {

                yAxis.Maximum = maxValue;
            }

            if (graphMode == HistoryMode.Batch)
            {
                lineSeries.TrackerKey = "BatchTracker";
            }
            else {

                lineSeries.TrackerKey = "DateTimeTracker";
            }

            lineSeries.ItemsSource = series;

            // The batch axis exists only when GetEmptyModel created it. Each added series replaces
            // its ItemsSource, mapping X to DayNumber.
            var xAxis = (BatchDayAxis)model.Axes.FirstOrDefault(a => a is BatchDayAxis && a.Key == "batch");
            if (xAxis != null)
            {
                lineSeries.XAxis2Key = "batch";
                xAxis.ItemsSource = series;
                xAxis.DateField = "X";
                xAxis.BatchField = "DayNumber";
            }

            if (addTitleToModel)
            {
                var title = model.Title;
                title += (!string.IsNullOrEmpty(title) ? ", " : string.Empty) + data.KeyInfoDisplayName;
                model.Title = title;
            }

            if (IsSingleDate(data.FromDateTime, data.ToDateTime))
            {
                var title = model.Title;
                //기존 Day xx 제거
                string pattern = " \\(([^)]+)\\)";
                title = Regex.Replace(title, pattern, string.Empty);

                title += string.Format(" (Day {0})", series.First().DayNumber);
                model.Title = title;
            }
            ((IPlotModel)model).Update(true);

            foreach (var axis in model.Axes)
            {
                if (axis.ActualMaximum != axis.ActualMinimum)
                {
                    axis.AbsoluteMaximum = axis.ActualMaximum;
                    axis.AbsoluteMinimum = axis.ActualMinimum;
                }
            }
        }

        public static PlotModel GeneratePlotModel(GraphData data, HistoryMode graphMode, Orientation orientation, DateTime fromDateTime, DateTime toDateTime)
        {
            var title = data.KeyInfoDisplayName;

            var model = GetEmptyModel(graphMode, title, orientation, fromDateTime, toDateTime);
            // With a single series, the axis title stays the display name and the model title is
            // not extended.
            AddSeriesToPlot(model, data, graphMode, false, false, false);
            return model;
        }

        /// <summary>
        /// Picks from 1, 2, 5, 10 and 20 the step nearest to span/7 days, stopping as soon as the
        /// distance grows. For 30 days, span/7 is about 4.29, which gives 1, then 2, then 5, and
        /// stops at 10, so the result is 5.
        /// </summary>
        static double CalculateMajorStep(DateTime fromDateTime, DateTime toDateTime)
        {
            int[] xAxisIntervals = { 1, 2, 5, 10, 20 };
            var totalDay = toDateTime.Subtract(fromDateTime).TotalDays;
            const int wantTick = 7;
            var diff = totalDay / wantTick;
            var xAxisIntervalsSelected = xAxisIntervals[0];

            //가장 가까운 값을 선택
            for (int i = 1; i < xAxisIntervals.Length; i++)
            {
                if (Math.Abs(xAxisIntervalsSelected - diff) < Math.Abs(xAxisIntervals[i] - diff))
                    break;

                xAxisIntervalsSelected = xAxisIntervals[i];
            }

            return xAxisIntervalsSelected;
        }

        /// <summary>
        /// "#FF8000" parses to 255, 128, 0, while blank input gives black. Non-hex text makes
        /// byte.Parse throw.
        /// </summary>
        static OxyColor StringToOxyColor(string value)
        {
            if (string.IsNullOrEmpty(value) || string.IsNullOrEmpty(value.Trim()))
                return OxyColors.Black;

            var str = value.Replace("#", string.Empty);
            D.Assert(str.Length == 6);

            byte r = byte.Parse(str.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(str.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(str.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

            return OxyColor.FromRgb(r, g, b);
        }

        /// <summary>
        /// A span of exactly 24 hours still counts as a single date.
        /// </summary>
        static bool IsSingleDate(DateTime fromDateTime, DateTime toDateTime)
        {
            return toDateTime.Subtract(fromDateTime).TotalDays <= 1.0;
        }
    }
}
