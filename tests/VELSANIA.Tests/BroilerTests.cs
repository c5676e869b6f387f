using System.Globalization;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Broiler.Core;
using VELSANIA.Plugins.Broiler.Core.Controller;
using VELSANIA.Plugins.Broiler.Core.Controller.BroilerDetail;
using VELSANIA.Plugins.Broiler.Core.Controller.BroilerMain;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    [Collection("app")]
    public class BroilerTests
    {
        public BroilerTests()
        {
            TestApp.ConnectToDemoFarm();
        }

        internal static KeyInfoData GetBroilerKeyInfos(KeyInfoLevel level)
        {
            var main = new BroilerMainController();
            KeyInfoEventArgs keyInfos = null;
            main.OnBroilerKeyInfoData += (s, e) => keyInfos = e;
            main.GetAllKeyInfo(level);
            Assert.True(TestApp.WaitFor(() => keyInfos != null));
            return keyInfos.KeyInfoData;
        }

        internal static BroilerEventArgs GetBroilerData(string displayGroup, KeyInfoLevel level)
        {
            var detail = new BroilerDetailController(displayGroup) { KeyInfoLevel = level };
            BroilerEventArgs data = null;
            detail.OnBroilerData += (s, e) => data = e;
            detail.GetData(true);
            Assert.True(TestApp.WaitFor(() => data != null));
            Assert.True(data.IsSuccess);
            return data;
        }

        [Fact]
        public void BroilerDetail_HoldsTheDemoBroilerValuesOfEachHouse_PerDisplayGroup()
        {
            Assert.NotNull(CoreManager.Instance.PluginHost.GetBroilerPlugin());
            var groups = GetBroilerKeyInfos(KeyInfoLevel.Basic).Categories.Single(c => c.Name == "BroilerProdCategory").Groups;
            Assert.Equal(new[] { "Feed and water", "Production" }, groups.Select(g => g.DisplayName));

            var rows = GetBroilerData("Production", KeyInfoLevel.Full).BroilerTableData.VisibleRows.ToList();

            Assert.Equal(new[] { "House 1", "House 2", "House 3" }, rows.Select(r => r.LocationName));
            var cells = rows[2].Cells;
            Assert.Equal(new[] { "Average weight", "Birds alive", "Mortality", "Target weight" }, cells.Values.Select(c => c.KeyInfoDisplayName).OrderBy(n => n));
            var weight = cells["BroilerProdCategory/BroilerGroupWeightAsHatched"];
            Assert.Equal(new[] { "1.950", "kg", "Demo Farm 1.H2|BroilerProdCategory/BroilerGroupWeightAsHatched" }, new[] { weight.Value, weight.Unit, weight.Guid });
            Assert.False(weight.HasMinMax);
            Assert.True(cells["BroilerProdCategory/BroilerGroupMortalityAsHatched"].HasRegistrations);
            var target = cells["BroilerProdCategory/TargetWeight"];
            Assert.True(target.HasMinMax && !target.ReadOnly);
            Assert.Equal(new[] { 0.5, 4 }, new[] { target.Min, target.Max });

            // A phone set to German reads the server's numbers alike
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                target = GetBroilerData("Production", KeyInfoLevel.Full).BroilerTableData.VisibleRows.Last().Cells["BroilerProdCategory/TargetWeight"];
                Assert.Equal(new[] { 0.5, 4 }, new[] { target.Min, target.Max });
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = null;
            }
        }

        [Fact]
        public void AdvancedKeyValues_ShowOnlyAtTheFullLevel()
        {
            GetBroilerKeyInfos(KeyInfoLevel.Basic);

            var basic = GetBroilerData("Feed and water", KeyInfoLevel.Basic).BroilerTableData.VisibleRows.First().Cells.Keys;
            var full = GetBroilerData("Feed and water", KeyInfoLevel.Full).BroilerTableData.VisibleRows.First().Cells.Keys;

            Assert.Equal(new[] { "BroilerProdCategory/FeedPerBird" }, basic);
            Assert.Equal(new[] { "BroilerProdCategory/FeedPerBird", "BroilerProdCategory/WaterPerAnimalYesterday" }, full.OrderBy(k => k));
        }
    }
}
