using android.slidingmenu.lib;
using AndroidHost;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.UI;
using VELSANIA.UI;
using Xunit;
using static VELSANIA.Tests.TestPhone;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The survey screens on the phone after the demo login: the summary grid, a row's dashboard (alarm panel, widgets,
    /// search, a value's registrations), the camera dialog and the detail pager.
    /// </summary>
    [Collection("app")]
    public class SurveyUITests
    {
        static string OpenSummary(Phone phone)
        {
            DemoLogin(phone);
            return Run(phone, "menu left", "tap Survey");
        }

        [Fact]
        public void SummaryRow_OpensTheLocationsDashboard_WhoseAlarmOpensItsDetail()
        {
            using (var phone = new Phone())
            {
                var screen = OpenSummary(phone);
                Assert.Contains("#SurveyGridHeader_Txt_Content \"Birds alive\"", screen);
                Assert.Matches("#SurveyGridCell_Txt_Content \"House 1\"[\\s\\S]+#SurveyGridCell_Txt_Content \"19,850\"", screen);

                screen = Run(phone, "item Survey_List_KeyValues 0");
                Assert.Contains("{DashboardSurveyDetailFragment}", screen);
                Assert.Contains("#survey_dashboard_calendar_day \"Day 21\"", screen);
                Assert.Contains("#survey_widget_value \"1.950\"", screen);

                screen = Run(phone, "tap survey_dashboard_active_alarm", "tap Power failure");
                Assert.Contains("{AlarmDashboardDetailFragment}", screen);
                Assert.Contains("#AlarmDetail_Txt_Location \"Demo Farm 1 - House 1\"", screen);
            }
        }

        [Fact]
        public void SortValues_MovesADraggedColumn_AndTheSummaryKeepsTheOrder()
        {
            using (var phone = new Phone())
            {
                OpenSummary(phone);
                try
                {
                    var screen = Run(phone, "menu right", "tap Sort values", "drag KeyInfoReorder_ListView 0 2");
                    Assert.Contains("[2] LinearLayout\n          TextView #KeyInfoReorderListRow_Txt_Name \"Birds alive\"", screen);

                    screen = Run(phone, "back", "tap Survey");
                    Assert.Matches("\"Average weight\"\n.*\"Mortality\"\n.*\"Birds alive\"", screen);
                }
                finally
                {
                    new SurveyController().Summary.RemoveAllLocalKeyInfo();
                }
            }
        }

        [Fact]
        public void DashboardSearch_AddsAWidgetGroupToTheDashboard()
        {
            using (var phone = new Phone())
            {
                OpenSummary(phone);
                try
                {
                    var screen = Run(phone, "item Survey_List_KeyValues 0", "tap survey_dashboard_widget_add", "tap Broiler production - Production");
                    Assert.Contains("#search_available_list_row_txt_name \"Birds alive\"", screen);

                    screen = Run(phone, "tap search_available_list_row_chk_select", "back");
                    Assert.Matches("#survey_widget_extra_keyvalue \"Birds alive\"\\s+TextView #survey_widget_extra_value \"19,850\"", screen);
                }
                finally
                {
                    new DashboardController().RemoveLocalKeyInfo("BroilerProdCategory/BirdsAliveAsHatched");
                }
            }
        }

        [Fact]
        public void DashboardValueWithRegistrations_ShowsTheirSumsByAction_AndAnActionsRegistrations()
        {
            using (var phone = new Phone())
            {
                OpenSummary(phone);
                var screen = Run(phone, "item Survey_List_KeyValues 0", "tap 0.8");
                Assert.Contains("{DashboardKvRegSummaryFragment}", screen);
                Assert.Matches("#dashboard_reg_keyvalue \"Culled\"\\s+TextView #dashboard_reg_value \"2\"[\\s\\S]+#dashboard_reg_keyvalue \"Dead\"\\s+TextView #dashboard_reg_value \"12\"", screen);

                screen = Run(phone, "item dashboard_reg_recyclerview_summary 1");
                Assert.Contains("{DashboardKvRegDetailFragment}", screen);
                Assert.Matches("#dashboard_reg_detail_keyvalue \"Dead\"[\\s\\S]+#dashboard_reg_detail_value \"12\"", screen);
                Assert.DoesNotContain("\"Culled\"", screen);
            }
        }

        [Fact]
        public void CameraCell_ShowsTheLocationsCameras_WhichOpenTheirLink()
        {
            using (var phone = new Phone())
            {
                OpenSummary(phone);
                var screen = Run(phone, "tap Camera");
                Assert.Contains("== AlertDialog {SurveyCameraDialog} \"Demo Farm 1 - House 1\"", screen);
                Assert.Contains("#survey_camera_list_row_txt_name \"House camera - 1\"", screen);

                screen = Run(phone, "dialog House camera - 1");
                Assert.Contains("act=android.intent.action.VIEW cmp= dat=https://camera.demo.invalid/live", screen);
            }
        }

        [Fact]
        public void DetailPager_ShowsALocationsKeyValues()
        {
            using (var phone = new Phone())
            {
                OpenSummary(phone);
                // The summary opens it so in the BD apps only (this app opens the dashboard)
                phone.Activity.RunOnUiThread(() => AppState.Instance.CurrentActivity.SwitchContent(new SurveyDetailFragment(locationId: "Demo Farm 1.H1"), BaseSlidingActivity.EChangeFragmentType.Again));
                var screen = Run(phone, "screen");
                Assert.Matches("#SurveyDetail_TitleIndicator\\s+TextView \"House 2\"", screen);
                Assert.Matches("\\[page 1/3\\] SurveyDetailPageView[\\s\\S]+#SurveyDetailRow_Name_Text \"Mortality\"\\s+LinearLayout #SurveyDetailRow_Value_Cell\\s+(ImageView #SurveyGridCell_Img_Color\\s+)?TextView #SurveyGridCell_Txt_Content \"0.8\"", screen);
            }
        }
    }
}
