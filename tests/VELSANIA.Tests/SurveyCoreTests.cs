using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Model;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The survey plugin's core on the demo farm, through the controllers the survey grid, detail pages and dashboard use.
    /// </summary>
    [Collection("app")]
    public class SurveyCoreTests
    {
        const string Weight = "BroilerProdCategory/BroilerGroupWeightAsHatched";
        const string Mortality = "BroilerProdCategory/BroilerGroupMortalityAsHatched";
        const string Camera = "CameraCategory/Camera";

        readonly SurveyController mSurvey;

        public SurveyCoreTests()
        {
            TestApp.ConnectToDemoFarm();
            mSurvey = new SurveyController();
        }

        static SurveyDataSet GetData(ISurveyController controller, bool refresh)
        {
            SurveyEventArgs data = null;
            controller.OnSurveyData += (s, e) => data = e;
            controller.GetData(forceRefresh: refresh);
            Assert.True(TestApp.WaitFor(() => data != null));
            Assert.True(data.IsSuccess);
            return data.SurveyTableData;
        }

        static void Select(ISurveyController controller, params string[] keyInfos)
        {
            controller.RemoveAllLocalKeyInfo();
            foreach (var keyInfo in keyInfos)
            {
                controller.AddLocalKeyInfo(keyInfo);
            }
        }

        static T Wait<T>(Action<Action<object, T>> subscribe, Action request) where T : class
        {
            T args = null;
            subscribe((s, e) => args = e);
            request();
            Assert.True(TestApp.WaitFor(() => args != null));
            return args;
        }

        [Fact]
        public void Summary_IsARowPerHouse_WithTheLocationAndTheDefaultKeyInfosAsColumns_AndEachHousesCamera()
        {
            Assert.IsType<SurveyPlugin>(CoreManager.Instance.PluginHost.Plugins[AppPlugin.SURVEY_CORE]);
            Select(mSurvey.Summary);

            var data = GetData(mSurvey.Summary, true);

            Assert.Equal(new[] { "Location", "Birds alive", "Average weight", "Mortality", "Target weight", "Feed per bird", "Camera", "Temperature setpoint", "Outside temperature", "Laying rate", "Feed per hen", "Feed per day" },
                         data.Columns.Select(c => c.DisplayName));
            var rows = data.VisibleRows.ToList();
            Assert.Equal(new[] { "House 1", "House 2", "House 3" }, rows.Select(r => r.Cells["Location"].Text));
            Assert.All(rows, r => Assert.Equal(new[] { "House", "Demo Farm 1", "Demo Farm 1" }, new[] { r.LocationType, r.LocationFarmName, r.Origin }));
            Assert.All(rows, r => Assert.True(r.HasAlarm));
            var weight = rows[1].Cells[Weight];
            Assert.Equal(new[] { "1.950", "kg", "None", "Demo Farm 1.H1|" + Weight }, new[] { weight.Text, weight.Unit, weight.KeyInfoValueType, weight.Guid });
            var camera = rows[1].Cells[Camera].HyperLinks.Single();
            Assert.Equal(new[] { "House camera - 2", "Camera above the feeding line", "https://camera.demo.invalid/live" }, new[] { camera.Name, camera.Description, camera.Uri });
            Assert.InRange(mSurvey.Settings.LastUpdatedSurveySummaryTimestamp, DateTimeOffset.Now.AddMinutes(-1), DateTimeOffset.Now);
        }

        [Fact]
        public void Columns_FollowTheSelectionInItsOrder_AndWithoutASelectionTheCacheShowsTheDefaults()
        {
            Select(mSurvey.Summary, Camera, Mortality);

            Assert.Equal(new[] { "Location", Camera, Mortality }, GetData(mSurvey.Summary, true).Columns.Select(c => c.Key));
            var all = Wait<KeyInfoEventArgs>(h => mSurvey.Summary.OnKeyInfo += h, () => mSurvey.Summary.GetAllKeyInfo(KeyInfoLevel.Basic, new[] { "None", "Actual" }));
            Assert.Equal(new[] { Mortality, Camera }, all.KeyInfoData.AllKeyInfos.Where(k => k.IsSelected).Select(k => k.Id));

            // Sorting saves the selection again in the new order
            Select(mSurvey.Summary, Mortality, Camera);
            var local = Wait<LocalKeyInfoEventArgs>(h => mSurvey.Summary.OnLocalKeyInfo += h, mSurvey.Summary.GetLocalKeyInfo);
            Assert.Equal(new[] { Mortality, Camera }, local.KeyInfos.Select(k => k.Id));
            Assert.Equal(new[] { "Location", Mortality, Camera }, GetData(mSurvey.Summary, false).Columns.Select(c => c.Key));

            Select(mSurvey.Summary);
            var cached = GetData(mSurvey.Summary, false);
            Assert.Equal(12, cached.Columns.Count());
            Assert.Equal("0.8", cached.VisibleRow(2).Cells[Mortality].Text);
        }

        [Fact]
        public void Detail_IsAPagePerHouse_ListingItsOwnSelection()
        {
            Select(mSurvey.Summary, Camera);
            Select(mSurvey.Detail, Weight, Mortality);

            var pages = GetData(mSurvey.Detail, true).VisibleRows.ToList();

            Assert.Equal(new[] { "Demo Farm 1.H0", "Demo Farm 1.H1", "Demo Farm 1.H2" }, pages.Select(p => p.LocationId));
            Assert.Equal(new[] { "Demo Farm 1 - House 3", "Demo Farm 1" }, new[] { pages[2].LocationFullName, pages[2].LocationFullParentName });
            var cells = pages[2].Cells.Values.ToList();
            Assert.Equal(new[] { "Average weight", "Mortality" }, cells.Select(c => c.KeyInfoDisplayName));
            Assert.Equal(new[] { "None", "Actual" }, cells.Select(c => c.KeyInfoValueType));
            Assert.True(cells[1].HasRegistrations);
            Assert.InRange(new SurveyController().Settings.LastUpdatedSurveyDetailTimestamp, DateTimeOffset.Now.AddMinutes(-1), DateTimeOffset.Now);
        }

        [Fact]
        public void AHouseWhoseAlarmsAreAcknowledged_HasNoAlarmInTheGrid()
        {
            Select(mSurvey.Summary, Weight);
            GetData(mSurvey.Summary, true);
            var alarm = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<AlarmsCacheTable>().Single(a => a.Location == "Demo Farm 1.H1");
            var alarms = new AlarmController();
            Assert.True(Wait<AcknowledgeAlarmEventArgs>(h => alarms.OnAlarmAcknowledged += (s, e) => h(s, e), () => alarms.AcknowledgeAlarm(alarm.Id)).IsSuccess);

            var rows = GetData(mSurvey.Summary, false).VisibleRows.ToList();

            Assert.Equal(new[] { true, false, true }, rows.Select(r => r.HasAlarm));
        }

        [Fact]
        public void ASummaryLoadEndingAfterALogout_ShowsTheCachedRowsWithoutAlarms()
        {
            Select(mSurvey.Summary, Weight);
            GetData(mSurvey.Summary, true);
            TestApp.Disconnect();

            var rows = GetData(mSurvey.Summary, false).VisibleRows.ToList();

            Assert.Equal(new[] { false, false, false }, rows.Select(r => r.HasAlarm));
        }

        [Fact]
        public void Dashboard_ShowsTheFixedWidgetsAndTheHeaderValue_AndTheWidgetsAddedBySearch()
        {
            var dashboard = new DashboardController { LocationId = "Demo Farm 1.H1", KeyValue = new[] { "BirdsAliveAsHatched" } };
            Func<List<KeyValueDataSet>> getData = () => Wait<DashboardEventArgs>(h => dashboard.OnKeyValueData += h, () => dashboard.GetData(true)).KeyValueData;
            Func<IEnumerable<DashboardSurveyDetailView>> widgets = () => CoreManager.Instance.ServerDb.DbAccess.GetView<DashboardSurveyDetailView>();

            var data = getData();

            Assert.Equal("House 2", dashboard.GetLocationName(dashboard.LocationId));
            Assert.Equal(new[] { "BroilerGroupWeightAsHatched", "Humidity", "FeedTotalPerDay", "WaterPerAnimalYesterday", "BroilerGroupMortalityAsHatched", "BirdsAliveAsHatched" },
                         data.Select(k => k.KeyInfoName));
            Assert.All(data, k => Assert.Equal("Demo Farm 1.H1", k.LocationGuid));
            Assert.Equal(new[] { "19,850", null }, new[] { data[5].Value, data[5].PreviousValue });
            Assert.All(widgets(), w => Assert.Equal("default", w.KeyCategory));

            var search = Wait<KeyInfoEventArgs>(h => dashboard.OnKeyInfo += h, () => dashboard.GetAllKeyInfo(KeyInfoLevel.Description, new[] { "Actual", "None" }));
            Assert.False(search.KeyInfoData.AllKeyInfos.Single(k => k.Name == "TargetWeight").IsSelected);
            dashboard.AddDashboardLocalKeyInfo("BroilerProdCategory/TargetWeight", "group 1");
            data = getData();
            Assert.Equal(new[] { "2.10", "1.950" }, new[] { data.Single(k => k.KeyInfoName == "TargetWeight").Value, data[0].PreviousValue });
            Assert.Equal("group 1", widgets().Single(w => w.Name == "TargetWeight").KeyCategoryGroup);

            dashboard.RemoveLocalKeyInfo("BroilerProdCategory/TargetWeight");
            Assert.DoesNotContain(widgets(), w => w.Name == "TargetWeight");
        }
    }
}
