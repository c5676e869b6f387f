using System;
using System.Linq;
using AndroidHost;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.MOB.Axes;
using OxyPlot.Series;
using OxyPlot.Xamarin.Android;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Model;
using VELSANIA.Plugins.History.UI;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The History screen (Trending) on the phone: the graph of the selected key values per location, the interval screen
    /// and the right menu; the plot model the graphs are drawn from.
    /// </summary>
    [Collection("app")]
    public class HistoryUITests
    {
        // The interval the app starts with: today (the last 24 hours)
        static readonly string[] Today = { "menu right", "tap Select History Range", "item HistoryInterval_Pager 0", "tap history_interval_batch_today", "tap Save_Input" };

        public HistoryUITests()
        {
            // No key value selected: the history shows the basic historized ones
            TestApp.ConnectToDemoFarm();
            new HistoryController().RemoveAllLocalKeyInfo();
        }

        /// <summary>
        /// Logs in to the demo farm and opens the History screen from the left menu.
        /// </summary>
        internal static string OpenHistory(Phone phone)
        {
            DemoLogin(phone);
            return Run(phone, "menu left", "tap Trending");
        }

        static PlotModel ShownPlot(Phone phone)
        {
            return phone.Activity.FindViewById<PlotView>(Resource.Id.HistoryPage_PlotView).Model;
        }

        static double DaysShown(Phone phone)
        {
            var dates = ShownPlot(phone).Axes.Single(a => a.Key == "datetime");
            return dates.ActualMaximum - dates.ActualMinimum;
        }

        [Fact]
        public void History_GraphsTheSelectedKeyValuesOfALocation_OverTheIntervalChosen_AndTheRightMenuJumpsToALocation()
        {
            using (var phone = new Phone())
            {
                var screen = OpenHistory(phone);
                try
                {
                    Assert.Contains("{HistoryFragment}", screen);
                    Assert.Contains("TextView \"Demo Farm 1 - House 1\"", screen);
                    Assert.Contains("2 series \"Eggs per day\" 100 points \"Feed per day\" 100 points", screen);

                    screen = Run(phone, Today);
                    Assert.Contains("PlotView #HistoryPage_PlotView \"Eggs per day, Feed per day (Day ", screen);
                    Assert.InRange(DaysShown(phone), 1, 1.1);

                    screen = Run(phone, "menu right", "tap Select History Range", "item HistoryInterval_Pager 1", "tap Last week", "tap Save_Input");
                    Assert.Contains("{HistoryFragment}", screen);
                    Assert.Contains("PlotView #HistoryPage_PlotView \"Eggs per day, Feed per day\" 2 series", screen);
                    Assert.InRange(DaysShown(phone), 6, 7.2);

                    screen = Run(phone, "menu right", "tap Demo Farm 1 - House 2");
                    Assert.Contains("TextView \"Demo Farm 1 - House 2\"", screen);
                    Assert.Contains("[page 1/3]", screen);
                    Assert.Contains("\"Eggs per day, Feed per day\" 2 series", screen);
                }
                finally
                {
                    Run(phone, Today);
                }
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void SinceLastBatch_PlotsOverTheDaysOfTheBatch()
        {
            using (var phone = new Phone())
            {
                OpenHistory(phone);
                try
                {
                    Run(phone, "menu right", "tap Select History Range", "item HistoryInterval_Pager 0", "tap history_interval_batch_entirebatch", "tap Save_Input");

                    var plot = ShownPlot(phone);
                    var today = new HistoryController().GetCurrentBatch("Demo Farm 1.H0").DayNo;
                    var days = Assert.IsType<BatchDayAxis>(plot.Axes.Single(a => a.Position == AxisPosition.Bottom));
                    Assert.Equal(2, plot.Series.Count);
                    Assert.All(plot.Series.Cast<XYAxisSeries>(), s => Assert.Same(days, s.XAxis));
                    Assert.InRange(days.ActualMaximum - days.ActualMinimum, today, today + 3);
                    Assert.Equal(today.ToString(), days.FormatValue(DateTimeAxis.ToDouble(DateTime.Now)));
                    Assert.Equal((today - 1).ToString(), days.FormatValue(DateTimeAxis.ToDouble(DateTime.Now.AddDays(-1))));
                }
                finally
                {
                    Run(phone, Today);
                }
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void PlotModel_OfKnownGraphs_PutsTheBatchDaysUnderTheDates_AndAValueAxisPerUnitWithItsDecimals()
        {
            var today = DateTime.Today;
            GraphData Graph(string name, string unit, int precision, params double[] values)
            {
                var series = new GraphSeries();
                for (int i = 0; i < values.Length; i++)
                {
                    series.SeriesData.Add(new GraphSeriesDateTime(today.AddDays(i - values.Length + 1), values[i]) { DayNumber = 18 + i });
                }
                var graph = new GraphData { KeyInfoDisplayName = name, KeyInfoUnit = unit, Precision = precision, FromDateTime = today.AddDays(-3), ToDateTime = today };
                graph.Series.Add(series);
                return graph;
            }

            var model = PlotModelHelper.GetEmptyModel(HistoryMode.Date, string.Empty, Android.Content.Res.Orientation.Portrait, today.AddDays(-3), today);
            PlotModelHelper.AddSeriesToPlot(model, Graph("Weight", "kg", 3, 1.6, 1.7, 1.8, 1.9), HistoryMode.Date, false, true, true);
            PlotModelHelper.AddSeriesToPlot(model, Graph("Feed", "", 0, 2300, 2400, 2500, 2600), HistoryMode.Date, false, true, true);

            Assert.Equal("Weight, Feed", model.Title);
            var dates = model.Axes.Single(a => a.Key == "datetime");
            var days = model.Axes.Single(a => a.Key == "batch");
            Assert.Equal(new[] { dates.ActualMinimum, dates.ActualMaximum }, new[] { days.ActualMinimum, days.ActualMaximum });
            Assert.Equal("20", days.FormatValue(DateTimeAxis.ToDouble(today.AddDays(-1))));

            var values = model.Axes.Where(a => a.Position == AxisPosition.Left).ToList();
            Assert.Equal(new[] { "kg", "Feed" }, values.Select(a => a.Key));
            Assert.Equal(new[] { 1.7.ToString("F3"), "2400" }, new[] { values[0].FormatValue(1.7), values[1].FormatValue(2400) });
            Assert.Equal(new[] { "kg", "Feed" }, model.Series.Cast<LineSeries>().Select(s => s.YAxisKey));
        }
    }
}
