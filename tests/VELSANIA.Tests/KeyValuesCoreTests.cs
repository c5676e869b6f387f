using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Controller;
using Xunit;

namespace VELSANIA.Tests
{
    [Collection("app")]
    public class KeyValuesCoreTests
    {
        const string Mortality = "Demo Farm 1.H1|BroilerProdCategory/BroilerGroupMortalityAsHatched";

        public KeyValuesCoreTests()
        {
            TestApp.ConnectToDemoFarm();
        }

        static List<KeyInfoItem> GetLocalKeyInfos(IKeyInfoController controller)
        {
            LocalKeyInfoEventArgs local = null;
            controller.OnLocalKeyInfo += (s, e) => local = e;
            controller.GetLocalKeyInfo();
            Assert.True(TestApp.WaitFor(() => local != null));
            return local.KeyInfos.ToList();
        }

        static List<RegistrationsCacheTable> GetRegistrations(KeyValuesController controller)
        {
            KeyValueRegistrationsEventArgs registrations = null;
            controller.OnKeyValuesRegistrationData += (s, e) => registrations = e;
            controller.GetKeyValueRegistrations(Mortality, true);
            Assert.True(TestApp.WaitFor(() => registrations != null));
            Assert.True(registrations.IsSuccess);
            return registrations.Registrations.ToList();
        }

        static void Save(KeyValuesController controller, Action<KeyValuesController> save)
        {
            KeyValuesActualEventArgs saved = null;
            controller.OnSaveKeyValuesRegistration += (s, e) => saved = e;
            controller.OnSaveKeyValuesActual += (s, e) => saved = e;
            save(controller);
            Assert.True(TestApp.WaitFor(() => saved != null));
            Assert.True(saved.IsSuccess);
        }

        [Fact]
        public void KeyInfoList_ShowsTheDemoKeyInfosByCategoryAndGroup_WithTheSelectionInItsOrder()
        {
            IKeyInfoController controller = new HistoryController();
            GetLocalKeyInfos(controller);
            controller.RemoveAllLocalKeyInfo();
            controller.AddLocalKeyInfo("LayerProdCategory/EggsPerDay");
            controller.AddLocalKeyInfo("BroilerProdCategory/BroilerGroupWeightAsHatched");

            KeyInfoEventArgs all = null;
            controller.OnKeyInfo += (s, e) => all = e;
            controller.GetAllKeyInfo(KeyInfoLevel.I, new[] { "None", "Historized" });
            Assert.True(TestApp.WaitFor(() => all != null));

            var categories = all.KeyInfoData.Categories;
            Assert.Equal(new[] { "Broiler production", "Cameras", "Climate", "Layer production" }, categories.Select(c => c.DisplayName));
            var broiler = categories[0].Groups;
            Assert.Equal(new[] { "Feed and water", "Production" }, broiler.Select(g => g.DisplayName));
            Assert.Equal(new[] { "Feed per bird", "Feed per day" }, broiler[0].KeyInfos.Select(k => k.DisplayName));
            Assert.Equal(new[] { "Average weight", "Birds alive" }, broiler[1].KeyInfos.Select(k => k.DisplayName));
            Assert.Equal("Average weight", categories[0].GetSelectedSummary());

            // Reordering saves the selection again in the new order
            controller.RemoveAllLocalKeyInfo();
            controller.AddLocalKeyInfo("BroilerProdCategory/BroilerGroupWeightAsHatched");
            controller.AddLocalKeyInfo("LayerProdCategory/EggsPerDay");
            Assert.Equal(new[] { "Average weight", "Eggs per day" }, GetLocalKeyInfos(controller).Select(k => k.DisplayName));
        }

        [Fact]
        public void Registrations_ListTheDemoOnes_AndAnAddedOrDeletedOneShowsInTheNextList()
        {
            var controller = new KeyValuesController();
            var registrations = GetRegistrations(controller);

            Assert.Equal(new[] { "Culled 2", "Dead 12" }, registrations.Select(r => r.Action + " " + r.Value));
            var setting = controller.GetRegistrationSetting(Mortality);
            Assert.True(setting.HasInfoSection && setting.HasActionValue);
            Assert.Equal(new[] { "Mortality", "Totals", "Yesterday", "Batch" }, new[] { setting.Caption, setting.InfoHeadline, setting.TopInfoSection, setting.BottomInfoSection });
            Assert.Equal(new[] { "Top Dead and culled 14 birds", "Bottom Dead and culled 160 birds" },
                         controller.GetRegistrationInfos(Mortality).Select(i => i.Section + " " + i.DisplayName + " " + i.Value + " " + i.DisplayUnit));
            Assert.Equal(new[] { "Dead 1-500", "Culled 1-500" }, controller.GetRegistrationActions(Mortality).Select(a => a.Action + " " + a.MinValue + "-" + a.MaxValue));

            var time = DateTime.Today.AddHours(9);
            Save(controller, c => c.SetNewRegistration(new RegistrationsCacheTable { KeyValueGuid = Mortality, Action = "Dead", Value = 3, Time = time }));
            registrations = GetRegistrations(controller);
            Assert.Contains(registrations, r => r.Action == "Dead" && r.Value == 3 && r.Time == time && r.CanDelete);

            var culled = registrations.Single(r => r.Action == "Culled");
            Assert.Equal(2, controller.GetSelectedRegistration(culled.Id.Value).Value);
            Save(controller, c => c.DeleteRegistration(culled));
            Assert.Equal(new[] { "Dead 3", "Dead 12" }, GetRegistrations(controller).Select(r => r.Action + " " + r.Value));
        }

        [Fact]
        public void SetKeyValue_TheNewValueShowsInTheNextData()
        {
            BroilerTests.GetBroilerKeyInfos(KeyInfoLevel.Basic);
            var controller = new KeyValuesController();

            Save(controller, c => c.SetKeyValuesActual(new KeyValuesActualData
            {
                Id = "Demo Farm 1.H0|BroilerProdCategory/TargetWeight", Display = "2.35", Value = "2.35", Unit = "units/Kilogram", Precision = 2
            }));

            var rows = BroilerTests.GetBroilerData("Production", KeyInfoLevel.Basic).BroilerTableData.VisibleRows.ToList();
            Assert.Equal(new[] { "2.35", "2.10", "2.10" }, rows.Select(r => r.Cells["BroilerProdCategory/TargetWeight"].Value));
        }

        [Fact]
        public void Batches_TheLatestBatchOfALocationIsItsCurrentOne_AlsoForItsSubLocations()
        {
            BroilerTests.GetBroilerKeyInfos(KeyInfoLevel.Basic);
            var controller = new HistoryController();

            var batch = controller.GetCurrentBatch("Demo Farm 1.H1");
            Assert.Equal(new object[] { "Batch 2026-5", 21, "Demo Farm 1.H1" }, new object[] { batch.Name, batch.DayNo, batch.Location });
            Assert.Equal("Demo Farm 1.H1", controller.GetCurrentBatch("Demo Farm 1.H1.S0").Location);
            Assert.Null(controller.GetCurrentBatch("Demo Farm 1"));
        }
    }
}
