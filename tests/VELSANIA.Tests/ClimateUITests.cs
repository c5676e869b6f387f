using AndroidHost;
using VELSANIA.Plugins.Climate.Core.Controller;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The Climate screens on the phone: the display groups, the detail pager of a group, a value's plot, a setpoint
    /// edit and the right menus.
    /// </summary>
    [Collection("app")]
    public class ClimateUITests
    {
        [Fact]
        public void Climate_ListsItsGroups_AGroupShowsAPagePerHouse_WithAPlot_AndASetpointSavedInRange()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var screen = Run(phone, "menu left", "tap Climate");
                Assert.Contains("{ClimateMainFragment}", screen);
                Assert.Contains("[0] TextView #ClimateMainListRow_Txt_Name \"Humidity and air\"", screen);
                Assert.Contains("[1] TextView #ClimateMainListRow_Txt_Name \"Temperature\"", screen);

                screen = Run(phone, "item ClimateMain_List 1", "item ClimateDetail_List 0");
                Assert.Contains("#action_bar_txt_title \"Temperature\"", screen);
                Assert.Contains("TitlePageIndicator #ClimateDetail_TitleIndicator\n        TextView \"House 1\"", screen);
                Assert.Contains("[page 0/3] ClimateDetailPageView", screen);
                Assert.Contains("TextView #ClimateDetailRow_Name_Text \"Outside temperature\"", screen);
                Assert.Contains("PlotView #ClimateDetail_PlotView \"Inside temperature (Day ", screen);
                Assert.Contains("1 series \"Inside temperature\" 100 points", screen);

                screen = Run(phone, "tap ClimateDetailRow_Btn_Edit", "type txtValue 40");
                Assert.Contains("{NumericInputFragment}", screen);
                Assert.Contains("#Save_Input \"Save\" (disabled)", screen);
                screen = Run(phone, "type txtValue 23.5", "tap Save_Input");
                Assert.Contains("{ClimateDetailFragment}", screen);
                Assert.Contains("TextView #ClimateDetailCell_Txt_Content \"23.5 °C\"", screen);
                screen = Run(phone, "menu right", "tap Refresh");
                Assert.Contains("TextView #ClimateDetailCell_Txt_Content \"23.5 °C\"", screen);

                Assert.Contains("{HistoryIntervalFragment}", Run(phone, "menu right", "tap Select History Range"));
                Run(phone, "back");

                screen = Run(phone, "menu right", "tap Demo Farm 1 - House 3");
                Assert.Contains("[page 2/3] ClimateDetailPageView", screen);
                Assert.Contains("TextView \"House 3\"", screen);
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void AdvancedValues_SwitchedOffInTheGroupsMenu_AreHiddenInTheDetail_UntilItsMenuSwitchesThemOn()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                try
                {
                    var screen = Run(phone, "menu left", "tap Climate", "menu right", "tap right_menu_row_compoundview1", "item ClimateMain_List 0");
                    Assert.Contains("\"Humidity\"", screen);
                    Assert.DoesNotContain("\"Ventilation\"", screen);

                    screen = Run(phone, "menu right", "tap right_menu_row_compoundview1");
                    Assert.Contains("TextView #ClimateDetailRow_Name_Text \"Ventilation\"", screen);
                    Assert.True(ClimateSetting.Instance.ShowAdvancedKeyInfo);
                }
                finally
                {
                    ClimateSetting.Instance.ShowAdvancedKeyInfo = true;
                    ClimateSetting.Instance.Update();
                }
            }
            TestApp.Disconnect();
        }
    }
}
