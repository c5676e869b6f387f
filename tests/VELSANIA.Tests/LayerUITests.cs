using AndroidHost;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The Layer screens on the phone (the same screens as Climate's, for the layer houses' production values).
    /// </summary>
    [Collection("app")]
    public class LayerUITests
    {
        [Fact]
        public void Layer_ListsItsGroups_AGroupShowsAPagePerHouse_WithAPlot_ASetpointSavedInRange_AndTheLocationsMenuJumps()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var screen = Run(phone, "menu left", "tap Layer");
                Assert.Contains("[0] TextView #LayerMainListRow_Txt_Name \"Eggs\"", screen);
                Assert.Contains("[1] TextView #LayerMainListRow_Txt_Name \"Feed\"", screen);

                screen = Run(phone, "item LayerMain_List 1", "item LayerDetail_List 0");
                Assert.Contains("[page 0/3] LayerDetailPageView", screen);
                Assert.Contains("TextView #LayerDetailCell_Txt_Content \"2,270\"", screen);
                Assert.Contains("PlotView #LayerDetail_PlotView \"Feed per day (Day ", screen);

                screen = Run(phone, "tap LayerDetailRow_Btn_Edit", "type txtValue 0.2");
                Assert.Contains("#Save_Input \"Save\" (disabled)", screen);
                screen = Run(phone, "type txtValue 0.12", "tap Save_Input");
                Assert.Contains("TextView #LayerDetailCell_Txt_Content \"0.120 kg\"", screen);

                screen = Run(phone, "menu right", "tap Demo Farm 1 - House 2");
                Assert.Contains("[page 1/3] LayerDetailPageView", screen);
                Assert.Contains("TextView \"House 2\"", screen);
            }
            TestApp.Disconnect();
        }
    }
}
