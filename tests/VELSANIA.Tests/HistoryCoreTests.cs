using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helper;
using VELSANIA.Core;
using VELSANIA.Plugins.History.Core;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    [Collection("app")]
    public class HistoryCoreTests
    {
        readonly HistoryController mController;

        public HistoryCoreTests()
        {
            TestApp.ConnectToDemoFarm();
            mController = new HistoryController();
        }

        HistoryEventArgs GetHistory(string name, DateTime start, DateTime end)
        {
            HistoryEventArgs history = null;
            mController.OnHistoryData += (s, e) => history = e;
            mController.GetHistoryData(true, new HistoryDataParam
            {
                LocationId = "Demo Farm 1.H0", KeyInfoCategory = "BroilerProdCategory", KeyInfoName = name,
                HistoryMode = HistoryMode.Date, HistoryStart = start, HistoryEnd = end
            });
            Assert.True(TestApp.WaitFor(() => history != null));
            Assert.True(history.IsSuccess);
            return history;
        }

        [Fact]
        public void History_OfAKeyValueOverARange_IsTheGraphOfTheDemoSamplesInThatRange()
        {
            Assert.NotNull(CoreManager.Instance.PluginHost.GetHistoryPlugin());
            var now = DateTime.Now;

            var week = GetHistory("BroilerGroupWeightAsHatched", now.AddDays(-7), now.AddMinutes(1));

            Assert.True(week.HasHistory);
            var graph = week.GraphData;
            Assert.Equal(new object[] { "Average weight", "kg", 3, "#DC3912" }, new object[] { graph.KeyInfoDisplayName, graph.KeyInfoUnit, graph.Precision, graph.Color });
            var points = graph.Series.Single().SeriesData.Cast<GraphSeriesDateTime>().ToList();
            Assert.Equal(17, points.Count);
            Assert.Equal(new[] { 1.6, 1.952 }, new[] { points.First().Y, points.Last().Y });
            Assert.InRange(points.Last().X, now.AddMinutes(-1), now.AddMinutes(1));
            Assert.Equal(new int?[] { 17, 21 }, new[] { points.First().DayNumber, points.Last().DayNumber });

            // The pages keep graphs by what they show
            var cache = new Dictionary<GraphData, GraphData> { [graph] = graph };
            var key = new GraphData { LocationId = "Demo Farm 1.H0", KeyInfoCategory = "BroilerProdCategory", KeyInfoName = "BroilerGroupWeightAsHatched",
                                      HistoryMode = HistoryMode.Date, FromDateTime = graph.FromDateTime, ToDateTime = graph.ToDateTime };
            Assert.Same(graph, cache[key]);
            key.FromDateTime = now.AddDays(-1);
            Assert.False(cache.ContainsKey(key));

            var day = GetHistory("BroilerGroupWeightAsHatched", now.AddDays(-1), now.AddMinutes(1));
            Assert.Equal(5, day.GraphData.Series.Single().SeriesData.Count);
        }

        [Fact]
        public void HistoryPages_AreTheHousesWithTheSelectedKeyValues_TheBasicHistorizedOnesWhenNoneIsSelected()
        {
            mController.RemoveAllLocalKeyInfo();
            HistoryEventArgs pages = null;
            mController.OnHistoryKeyValues += (s, e) => pages = e;

            mController.GetHistoryKeyValues(true);

            Assert.True(TestApp.WaitFor(() => pages != null));
            var locations = pages.HistoryKeyValues.Locations;
            Assert.Equal(new[] { "Demo Farm 1.H0", "Demo Farm 1.H1", "Demo Farm 1.H2" }, locations.Select(l => l.LocationId));
            Assert.Equal("House", locations[0].LocationType);
            Assert.Equal(new[] { "BroilerProdCategory/FeedTotalPerDay", "ClimateCategory/Humidity", "ClimateCategory/InsideTemperature", "LayerProdCategory/EggsPerDay" },
                         locations[1].KeyValues.Select(k => k.KeyInfoCategory + "/" + k.KeyInfoName).OrderBy(k => k));
        }

        [Fact]
        public void RangeParams_ReadTheModeAndRangeTheIntervalScreenStores()
        {
            var settings = mController.Settings;
            HistoryMode mode;
            DateTime from, to;
            var today = DateTime.Today;

            settings.HistoryMode = (int)HistoryMode.Interval;
            settings.HistoryType = (int)HistoryController.RangeType.TODAY;
            HistoryController.GetHistoryRangeParams(settings, 21, out mode, out from, out to);
            Assert.Equal(new object[] { HistoryMode.Date, DateTime.Now.RoundHourUp().AddHours(-24), DateTime.Now.RoundHourUp() }, new object[] { mode, from, to });

            settings.HistoryType = (int)HistoryController.RangeType.LAST_WEEK;
            HistoryController.GetHistoryRangeParams(settings, 21, out mode, out from, out to);
            Assert.Equal(new[] { today.AddDays(-6), today.AddDays(1) }, new[] { from, to });

            settings.HistoryMode = (int)HistoryMode.CurrentBatch;
            settings.HistoryType = (int)HistoryController.RangeType.BATCH_CUSTOM;
            HistoryController.GetHistoryRangeParams(settings, 21, out mode, out from, out to);
            Assert.Equal(new object[] { HistoryMode.Batch, today.AddDays(-21), today.AddDays(1).MaxTimeValue() }, new object[] { mode, from, to });

            // Without a running batch the whole batch becomes the last month
            HistoryController.GetHistoryRangeParams(settings, null, out mode, out from, out to);
            Assert.Equal(new object[] { HistoryMode.Date, today.AddDays(1).AddMonths(-1) }, new object[] { mode, from });

            settings.HistoryType = (int)HistoryController.RangeType.BATCH_CUSTOM_NO_SAVE;
            settings.BatchDayNumber = 19;
            settings.BatchDaysBack = 3;
            HistoryController.GetHistoryRangeParams(settings, 21, out mode, out from, out to);
            Assert.Equal(new[] { today.AddDays(-5), today.AddDays(-2).MaxTimeValue() }, new[] { from, to });
        }
    }
}
