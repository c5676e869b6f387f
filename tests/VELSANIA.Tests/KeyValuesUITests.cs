using AndroidHost;
using VELSANIA.Plugins.History.Core.Controller;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The key-value screens on the phone, from the History screen's right menu: the key-info list (category, group,
    /// key values to select) and its right menu.
    /// </summary>
    [Collection("app")]
    public class KeyValuesUITests
    {
        public KeyValuesUITests()
        {
            // No key value selected: the history shows the basic historized ones
            TestApp.ConnectToDemoFarm();
            new HistoryController().RemoveAllLocalKeyInfo();
        }

        [Fact]
        public void KeyInfoList_SelectsTheKeyValuesTheHistoryGraphShows()
        {
            using (var phone = new Phone())
            {
                HistoryUITests.OpenHistory(phone);
                try
                {
                    var screen = Run(phone, "menu right", "tap Select values");
                    Assert.Contains("{KeyInfoListFragment}", screen);
                    Assert.Contains("\"Broiler production\"\n          TextView #key_info_list_row_txt_description \"Feed per day\"", screen);

                    screen = Run(phone, "item KeyInfo_Lv_List 0", "item KeyInfo_Lv_List 1");
                    Assert.Contains("#action_bar_txt_title \"Production\"", screen);
                    Assert.Contains("\"Average weight\"\n          TextView #key_info_list_row_txt_description \"Average bird weight\"\n          CheckBox #key_info_list_row_chk_select [ ]", screen);

                    screen = Run(phone, "item KeyInfo_Lv_List 0", "back", "back");
                    Assert.Contains("\"Broiler production\"\n          TextView #key_info_list_row_txt_description \"Feed per day,Average weight\"", screen);

                    screen = Run(phone, "back");
                    Assert.Contains("3 series \"Eggs per day\" 100 points \"Average weight\" ", screen);
                }
                finally
                {
                    new HistoryController().RemoveLocalKeyInfo("BroilerProdCategory/BroilerGroupWeightAsHatched");
                }
            }
            TestApp.Disconnect();
        }

        [Fact]
        public void KeyInfoRightMenu_ShowsAndHidesTheAdvancedKeyValues()
        {
            using (var phone = new Phone())
            {
                HistoryUITests.OpenHistory(phone);
                var screen = Run(phone, "menu right", "tap Select values", "item KeyInfo_Lv_List 0", "item KeyInfo_Lv_List 0");
                Assert.Contains("#action_bar_txt_title \"Feed and water\"", screen);
                Assert.DoesNotContain("\"Water per bird\"", screen);

                screen = Run(phone, "tap action_bar_right_indicator_image");
                Assert.Contains("{KeyInfoRightMenuFragment}", screen);
                Assert.Contains("TextView #key_info_right_menu_txt_show_advanced \"Show advanced\"\n        CheckBox #key_info_right_menu_chk_select [ ]", screen);

                screen = Run(phone, "tap key_info_right_menu_chk_select", "menu right");
                Assert.Contains("\"Water per bird\"", screen);

                screen = Run(phone, "tap action_bar_right_indicator_image", "tap key_info_right_menu_chk_select", "menu right");
                Assert.DoesNotContain("\"Water per bird\"", screen);
            }
            TestApp.Disconnect();
        }
    }
}
