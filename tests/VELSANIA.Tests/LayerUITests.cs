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

        [Fact]
        public void EggsPerDay_OpensItsRegistrations_WithTheirTotals_AndAnAddedRegistrationCanBeDeleted()
        {
            using (var phone = new Phone())
            {
                DemoLogin(phone);
                var screen = Run(phone, "menu left", "tap Layer", "item LayerMain_List 0", "tap LayerDetailRow_Btn_Edit");
                Assert.Contains("{KeyValueRegistrationListFragment}", screen);
                Assert.Contains("#Registration_Value \"140\"", screen);
                Assert.Contains("#Registration_Value \"17910\"", screen);

                screen = Run(phone, "tap Registration_Menu_ShowInfo");
                Assert.Contains("#RegistrationInfo_TopInfoSection \"Today\"", screen);
                Assert.Contains("#RegistrationInfo_Key \"Collected\"\n          TextView #RegistrationInfo_Value \"1209350 eggs\"", screen);

                screen = Run(phone, "back", "tap Registration_Menu_AddNew", "tap RegistrationAddEdit_Add_Btn_Registration", "dialog Rejected", "dialog OK",
                             "type RegistrationAddEdit_Add_Txt_Value 25", "tap Registration_Menu_Save");
                Assert.Contains("#Registration_Value \"25\"", screen);

                screen = Run(phone, "item Registration_List 0");
                Assert.Contains("#RegistrationAddEdit_Add_Lbl_EdtRegistration \"Rejected\"", screen);
                Assert.Contains("#RegistrationAddEdit_Add_Lbl_EdtValue \"25\"", screen);
                screen = Run(phone, "tap Registration_Menu_Save");
                Assert.Contains("{KeyValueRegistrationListFragment}", screen);
                Assert.DoesNotContain("\"25\"", screen);
            }
            TestApp.Disconnect();
        }
    }
}
