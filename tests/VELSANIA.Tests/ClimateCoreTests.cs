using System;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Climate.Core;
using VELSANIA.Plugins.Climate.Core.Controller;
using VELSANIA.Plugins.Climate.Core.Controller.ClimateDetail;
using VELSANIA.Plugins.Climate.Core.Model;
using VELSANIA.Plugins.Climate.Core.Resources.Strings;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.History.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The climate plugin's core on the demo farm, through the controllers the climate screens use.
    /// </summary>
    [Collection("app")]
    public class ClimateCoreTests
    {
        const string Setpoint = "ClimateCategory/TemperatureSetpoint";

        public ClimateCoreTests()
        {
            TestApp.ConnectToDemoFarm();
        }

        internal static T Wait<T>(Action<Action<T>> request) where T : BaseEventArgs
        {
            T args = null;
            request(e => args = e);
            Assert.True(TestApp.WaitFor(() => args != null));
            Assert.True(args.IsSuccess);
            return args;
        }

        static ClimateDataSet GetData(ClimateDetailController controller, bool refresh)
        {
            return Wait<ClimateEventArgs>(done =>
            {
                controller.OnClimateData += (s, e) => done(e);
                controller.GetData(refresh);
            }).ClimateTableData;
        }

        [Fact]
        public void ClimateSummary_ListsTheDisplayGroupsOfTheClimateKeyInfos()
        {
            Assert.True(CoreManager.Instance.PluginHost.Plugins[AppPlugin.CLIMATE_CORE] is ClimatePlugin);
            var main = new KeyValuesMainController(ClimatePlugin.KEYINFO_CATEGORY);

            var data = Wait<KeyInfoEventArgs>(done =>
            {
                main.OnKeyInfoData += (s, e) => done(e);
                main.GetAllKeyInfo(KeyInfoLevel.Basic);
            }).KeyInfoData;

            var groups = data.Categories.Single(c => c.Name == ClimatePlugin.KEYINFO_CATEGORY).Groups;
            Assert.Equal(new[] { "Humidity and air", "Temperature" }, groups.Select(g => g.DisplayName));
            Assert.Equal(new[] { "Humidity" }, groups[0].KeyInfos.Select(k => k.DisplayName));
        }

        [Fact]
        public void ClimateDetail_IsAPageForEachHouse_WithTheValuesOfTheGroup()
        {
            var controller = new ClimateDetailController("Temperature");
            var loading = false;
            controller.OnClimateDataLoading += s => loading = true;

            var data = GetData(controller, true);

            Assert.True(loading);
            Assert.Equal(3, data.RowCount);
            var page = (ClimateRowData)data.VisibleRow(2);
            Assert.Equal(new[] { "Demo Farm 1.H2", "House 3", "House", "Demo Farm 1" }, new[] { page.LocationId, page.LocationName, page.LocationType, page.LocationFullParentName });
            Assert.Equal(new[] { "Inside temperature 21.4 °C Historized", "Outside temperature 4.2 °C None", "Temperature setpoint 21.0 °C Actual" },
                         page.Cells.Values.Select(c => c.KeyInfoDisplayName + " " + c.Text + " " + c.Unit + " " + c.KeyInfoValueType));
            var setpoint = (ClimateCellData)page.Cells[Setpoint];
            Assert.Equal("Demo Farm 1.H2|" + Setpoint, setpoint.Guid);
            Assert.True(!setpoint.ReadOnly && setpoint.HasMinMax && page.Cells.Values.Count(c => c.ReadOnly) == 2);
            Assert.Equal(new[] { 15.0, 35.0 }, new[] { setpoint.Min, setpoint.Max });
            Assert.InRange(controller.GetLastUpdatedTimestamp(), DateTimeOffset.Now.AddMinutes(-1), DateTimeOffset.Now);
            Assert.Equal("Unable to connect to the server.", ClimateStrings.Climate_UnableToConnect_Text);
        }

        [Fact]
        public void HistorizedValue_ShowsItsHistory()
        {
            var cell = GetData(new ClimateDetailController("Temperature"), true).VisibleRow(0).Cells["ClimateCategory/InsideTemperature"];
            var history = new HistoryController();
            HistoryMode mode;
            DateTime from, to;
            var batch = history.GetCurrentBatch("Demo Farm 1.H0");
            HistoryController.GetHistoryRangeParams(history.Settings, batch == null ? 0 : batch.DayNo, out mode, out from, out to);

            var graph = Wait<HistoryEventArgs>(done =>
            {
                history.OnHistoryData += (s, e) => done(e);
                history.GetHistoryData(true, new HistoryDataParam
                {
                    Guid = cell.Guid, HistoryMode = mode, HistoryStart = from, HistoryEnd = to, LocationId = "Demo Farm 1.H0",
                    KeyInfoCategory = cell.KeyInfoCategory, KeyInfoName = cell.KeyInfoName
                });
            }).GraphData;

            Assert.Equal(new[] { "Inside temperature", "°C" }, new[] { graph.KeyInfoDisplayName, graph.KeyInfoUnit });
            var points = graph.Series.Single().SeriesData.Cast<GraphSeriesDateTime>().ToList();
            Assert.NotEmpty(points);
            Assert.All(points, p => Assert.InRange(p.Y, 20, 23));
        }

        [Fact]
        public void Setpoint_SavedThroughTheKeyValues_ShowsInTheNextData()
        {
            var controller = new ClimateDetailController("Temperature");
            var setpoint = GetData(controller, true).VisibleRow(0).Cells[Setpoint];

            Wait<KeyValuesActualEventArgs>(done =>
            {
                var keyValues = new KeyValuesController();
                keyValues.OnSaveKeyValuesActual += (s, e) => done(e);
                keyValues.SetKeyValuesActual(new KeyValuesActualData
                {
                    Id = setpoint.Guid, Display = "22.5", Value = "22.5", Unit = setpoint.UnitId, Precision = setpoint.Precision
                });
            });

            var rows = GetData(controller, true).VisibleRows;
            Assert.Equal(new[] { "22.5", "21.0", "21.0" }, rows.Select(r => r.Cells[Setpoint].Text));
        }

        [Fact]
        public void AdvancedValues_ShowOnlyWhileTheSettingIsOn_AndTheCacheServesBeforeTheFirstLoad()
        {
            var settings = ClimateSetting.Instance;
            Assert.Equal(DateTimeOffset.MinValue, new ClimateDetailController("Humidity and air").GetLastUpdatedTimestamp());
            try
            {
                settings.ShowAdvancedKeyInfo = false;
                settings.Update();
                var basic = new ClimateDetailController("Humidity and air");
                Assert.Empty(GetData(basic, false).VisibleRows);
                Assert.Equal(new[] { "ClimateCategory/Humidity" }, GetData(basic, true).VisibleRow(0).Cells.Keys);

                settings.ShowAdvancedKeyInfo = true;
                settings.Update();
                var full = new ClimateDetailController("Humidity and air");
                Assert.Equal(KeyInfoLevel.Advanced, full.KeyInfoLevel);
                Assert.Equal(new[] { "ClimateCategory/Humidity", "ClimateCategory/VentilationLevel" },
                             GetData(full, false).VisibleRow(0).Cells.Keys.OrderBy(k => k));
            }
            finally
            {
                settings.ShowAdvancedKeyInfo = true;
                settings.Update();
            }
        }
    }
}
