using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller.KeyValuesDetail;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Layer.Core.Controller.LayerDetail;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.Layer.Core.Resources.Strings;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The layer plugin's core on the demo farm, through the controllers the layer screens use (a value's history and
    /// its setpoint go through the same key-values and history controllers as in ClimateCoreTests).
    /// </summary>
    [Collection("app")]
    public class LayerCoreTests
    {
        public LayerCoreTests()
        {
            TestApp.ConnectToDemoFarm();
        }

        [Fact]
        public void LayerSummaryAndDetail_ListTheGroups_AndAPageForEachHouseWithItsValues()
        {
            Assert.True(CoreManager.Instance.PluginHost.Plugins[AppPlugin.LAYER_CORE] is LayerPlugin);
            var main = new KeyValuesMainController(LayerPlugin.KEYINFO_CATEGORY);
            var data = ClimateCoreTests.Wait<KeyInfoEventArgs>(done =>
            {
                main.OnKeyInfoData += (s, e) => done(e);
                main.GetAllKeyInfo(KeyInfoLevel.Advanced);
            }).KeyInfoData;
            Assert.Equal(new[] { "Eggs", "Feed" }, data.Categories.Single(c => c.Name == LayerPlugin.KEYINFO_CATEGORY).Groups.Select(g => g.DisplayName));

            var loading = false;
            var controller = new LayerDetailController("Feed");
            controller.OnLayerDataLoading += s => loading = true;
            var rows = ClimateCoreTests.Wait<LayerEventArgs>(done =>
            {
                controller.OnLayerData += (s, e) => done(e);
                controller.GetData(true);
            }).LayerTableData;

            Assert.True(loading);
            Assert.Equal(new[] { "House 1", "House 2", "House 3" }, rows.VisibleRows.Select(r => r.LocationName));
            var page = (LayerRowData)rows.VisibleRow(1);
            Assert.Equal(new[] { "Feed per day 2,270 kg None", "Feed per hen 0.115 kg Actual" },
                         page.Cells.Values.Select(c => c.KeyInfoDisplayName + " " + c.Text + " " + c.Unit + " " + c.KeyInfoValueType));
            var feed = (LayerCellData)page.Cells["LayerProdCategory/FeedPerHen"];
            Assert.True(!feed.ReadOnly && feed.HasMinMax);
            Assert.Equal(new[] { 0.08, 0.15 }, new[] { feed.Min, feed.Max });
            Assert.Equal("Value", LayerStrings.LayerDetail_Lbl_Value);
        }
    }
}
