#pragma warning disable 1591

namespace VELSANIA {
	
	
	public partial class Resource {
		
		public partial class Id {
			
			public const int ALT = 2131427398;
			
			public const int About_Img_Logo = 2131427480;
			
			public const int AlarmAckPin_lbl_message = 2131427482;
			
			public const int AlarmAckPin_lbl_pin = 2131427484;
			
			public const int AlarmAckPin_lyt = 2131427483;
			
			public const int AlarmAckPin_txt_pin = 2131427485;
			
			public const int AlarmDetail_Btn_Acknowledge = 2131427493;
			
			public const int AlarmDetail_Img_Category = 2131427499;
			
			public const int AlarmDetail_Img_Category_Label = 2131427500;
			
			public const int AlarmDetail_Img_Type = 2131427495;
			
			public const int AlarmDetail_Img_Type_Label = 2131427496;
			
			public const int AlarmDetail_Pager = 2131427515;
			
			public const int AlarmDetail_ProgressBar = 2131427510;
			
			public const int AlarmDetail_ScrollView = 2131427492;
			
			public const int AlarmDetail_Txt_Category = 2131427501;
			
			public const int AlarmDetail_Txt_CurrentAlarmCount = 2131427513;
			
			public const int AlarmDetail_Txt_Description = 2131427505;
			
			public const int AlarmDetail_Txt_Description_Label = 2131427504;
			
			public const int AlarmDetail_Txt_Location = 2131427507;
			
			public const int AlarmDetail_Txt_Location_Label = 2131427506;
			
			public const int AlarmDetail_Txt_Name = 2131427503;
			
			public const int AlarmDetail_Txt_Name_Label = 2131427502;
			
			public const int AlarmDetail_Txt_NextAlarm = 2131427514;
			
			public const int AlarmDetail_Txt_PrevAlarm = 2131427512;
			
			public const int AlarmDetail_Txt_Time = 2131427509;
			
			public const int AlarmDetail_Txt_Time_Label = 2131427508;
			
			public const int AlarmDetail_Txt_Type = 2131427497;
			
			public const int AlarmDetail_first_row = 2131427494;
			
			public const int AlarmDetail_second_row = 2131427498;
			
			public const int AlarmMultiAckListRow_Img_Check = 2131427521;
			
			public const int AlarmMultiAckListRow_Img_Type = 2131427516;
			
			public const int AlarmMultiAckListRow_Txt_Description = 2131427520;
			
			public const int AlarmMultiAckListRow_Txt_Hyphen = 2131427519;
			
			public const int AlarmMultiAckListRow_Txt_Location = 2131427518;
			
			public const int AlarmMultiAckListRow_Txt_Name = 2131427517;
			
			public const int AlarmMultiAck_Btn_Acknowledge = 2131427524;
			
			public const int AlarmMultiAck_List = 2131427523;
			
			public const int AlarmMultiAck_ProgressBar = 2131427525;
			
			public const int AlarmMultiAck_Txt_AlarmCount = 2131427522;
			
			public const int AlarmSummaryListRow_Img_Type = 2131427526;
			
			public const int AlarmSummaryListRow_Txt_Description = 2131427530;
			
			public const int AlarmSummaryListRow_Txt_Hyphen = 2131427529;
			
			public const int AlarmSummaryListRow_Txt_Location = 2131427528;
			
			public const int AlarmSummaryListRow_Txt_Name = 2131427527;
			
			public const int AlarmSummary_Lbl_LastUpdated = 2131427533;
			
			public const int AlarmSummary_List = 2131427532;
			
			public const int AlarmSummary_ProgressBar = 2131427534;
			
			public const int AlarmSummary_Txt_AlarmCount = 2131427531;
			
			public const int BreederDetailCell_Img_Color = 2131427553;
			
			public const int BreederDetailCell_Img_Content = 2131427552;
			
			public const int BreederDetailCell_Txt_Content = 2131427554;
			
			public const int BreederDetailRow_Btn_Edit = 2131427570;
			
			public const int BreederDetailRow_EditCell = 2131427569;
			
			public const int BreederDetailRow_Img_ValueType = 2131427566;
			
			public const int BreederDetailRow_Name_Text = 2131427567;
			
			public const int BreederDetailRow_Value_Cell = 2131427568;
			
			public const int BreederDetail_Lbl_LastUpdated = 2131427573;
			
			public const int BreederDetail_List = 2131427558;
			
			public const int BreederDetail_Lyt_Header = 2131427555;
			
			public const int BreederDetail_Name_Header = 2131427556;
			
			public const int BreederDetail_Pager = 2131427572;
			
			public const int BreederDetail_PlotLayout = 2131427559;
			
			public const int BreederDetail_PlotProgressBar = 2131427565;
			
			public const int BreederDetail_PlotTracker = 2131427562;
			
			public const int BreederDetail_PlotView = 2131427561;
			
			public const int BreederDetail_ProgressBar = 2131427574;
			
			public const int BreederDetail_TitleIndicator = 2131427571;
			
			public const int BreederDetail_Txt_PlotNoData = 2131427564;
			
			public const int BreederDetail_Value_Header = 2131427557;
			
			public const int BreederMainListRow_Txt_Name = 2131427575;
			
			public const int BreederMainRightMenu_Tgl_ShowAdvanced = 2131427580;
			
			public const int BreederMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131427579;
			
			public const int BreederMain_List = 2131427576;
			
			public const int BreederMain_ProgressBar = 2131427577;
			
			public const int BroilerDetailCell_Img_Color = 2131427583;
			
			public const int BroilerDetailCell_Img_Content = 2131427582;
			
			public const int BroilerDetailCell_Txt_Content = 2131427584;
			
			public const int BroilerDetailRow_Btn_Edit = 2131427598;
			
			public const int BroilerDetailRow_EditCell = 2131427597;
			
			public const int BroilerDetailRow_Img_ValueType = 2131427594;
			
			public const int BroilerDetailRow_Name_Text = 2131427595;
			
			public const int BroilerDetailRow_Value_Cell = 2131427596;
			
			public const int BroilerDetail_Lbl_LastUpdated = 2131427601;
			
			public const int BroilerDetail_List = 2131427588;
			
			public const int BroilerDetail_Lyt_Header = 2131427585;
			
			public const int BroilerDetail_Name_Header = 2131427586;
			
			public const int BroilerDetail_Pager = 2131427600;
			
			public const int BroilerDetail_PlotLayout = 2131427589;
			
			public const int BroilerDetail_PlotProgressBar = 2131427593;
			
			public const int BroilerDetail_PlotTracker = 2131427591;
			
			public const int BroilerDetail_PlotView = 2131427590;
			
			public const int BroilerDetail_ProgressBar = 2131427602;
			
			public const int BroilerDetail_TitleIndicator = 2131427599;
			
			public const int BroilerDetail_Txt_PlotNoData = 2131427592;
			
			public const int BroilerDetail_Value_Header = 2131427587;
			
			public const int BroilerMainListRow_Txt_Name = 2131427603;
			
			public const int BroilerMainRightMenu_Tgl_ShowAdvanced = 2131427607;
			
			public const int BroilerMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131427606;
			
			public const int BroilerMain_List = 2131427604;
			
			public const int BroilerMain_ProgressBar = 2131427605;
			
			public const int CTRL = 2131427399;
			
			public const int ChangeLogDetail_ListView = 2131427609;
			
			public const int ChangeLogDetail_Pager = 2131427614;
			
			public const int ChangeLogDetail_PagerBlocker = 2131427616;
			
			public const int ChangeLogDetail_ProgressBar = 2131427617;
			
			public const int ChangeLogDetail_Txt_CurrentObjCount = 2131427612;
			
			public const int ChangeLogDetail_Txt_LastUpdated = 2131427615;
			
			public const int ChangeLogDetail_Txt_NextObj = 2131427613;
			
			public const int ChangeLogDetail_Txt_PrevObj = 2131427611;
			
			public const int ChangeLogObjectRow_Lyt = 2131427622;
			
			public const int ChangeLogObjectRow_Txt_Content = 2131427624;
			
			public const int ChangeLogObjectRow_Txt_Title = 2131427623;
			
			public const int ChangeLogSummaryRemove_ListView = 2131427618;
			
			public const int ChangeLogSummaryRemove_ProgressBar = 2131427619;
			
			public const int ChangeLogSummary_ProgressBar = 2131427621;
			
			public const int ClimateDetailCell_Img_Color = 2131427626;
			
			public const int ClimateDetailCell_Img_Content = 2131427625;
			
			public const int ClimateDetailCell_Txt_Content = 2131427627;
			
			public const int ClimateDetailRow_Btn_Edit = 2131427641;
			
			public const int ClimateDetailRow_EditCell = 2131427640;
			
			public const int ClimateDetailRow_Img_ValueType = 2131427637;
			
			public const int ClimateDetailRow_Name_Text = 2131427638;
			
			public const int ClimateDetailRow_Value_Cell = 2131427639;
			
			public const int ClimateDetail_Lbl_LastUpdated = 2131427644;
			
			public const int ClimateDetail_List = 2131427631;
			
			public const int ClimateDetail_Lyt_Header = 2131427628;
			
			public const int ClimateDetail_Name_Header = 2131427629;
			
			public const int ClimateDetail_Pager = 2131427643;
			
			public const int ClimateDetail_PlotLayout = 2131427632;
			
			public const int ClimateDetail_PlotProgressBar = 2131427636;
			
			public const int ClimateDetail_PlotTracker = 2131427634;
			
			public const int ClimateDetail_PlotView = 2131427633;
			
			public const int ClimateDetail_ProgressBar = 2131427645;
			
			public const int ClimateDetail_TitleIndicator = 2131427642;
			
			public const int ClimateDetail_Txt_PlotNoData = 2131427635;
			
			public const int ClimateDetail_Value_Header = 2131427630;
			
			public const int ClimateMainListRow_Txt_Name = 2131427646;
			
			public const int ClimateMainRightMenu_Tgl_ShowAdvanced = 2131427650;
			
			public const int ClimateMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131427649;
			
			public const int ClimateMain_List = 2131427647;
			
			public const int ClimateMain_ProgressBar = 2131427648;
			
			public const int Dashboard_AlarmDetail_Pager = 2131427486;
			
			public const int Dashboard_AlarmDetail_ProgressBar = 2131427491;
			
			public const int Dashboard_AlarmDetail_Txt_CurrentAlarmCount = 2131427489;
			
			public const int Dashboard_AlarmDetail_Txt_NextAlarm = 2131427490;
			
			public const int Dashboard_AlarmDetail_Txt_PrevAlarm = 2131427488;
			
			public const int Detail_ListView = 2131427697;
			
			public const int Detail_ProgressBar = 2131427699;
			
			public const int Detail_Txt_Description = 2131427698;
			
			public const int Detail_Txt_LastUpdated = 2131427696;
			
			public const int EnumInputDialog_Button1 = 2131427848;
			
			public const int EnumInputDialog_Button2 = 2131427847;
			
			public const int EnumInputDialog_ButtonPanel = 2131427846;
			
			public const int EnumInputDialog_ContentPanel = 2131427843;
			
			public const int EnumInputDialog_Icon = 2131427841;
			
			public const int EnumInputDialog_InputPanel_RecyclerView = 2131427844;
			
			public const int EnumInputDialog_ProgressBar = 2131427845;
			
			public const int EnumInputDialog_Title = 2131427842;
			
			public const int EnumInputDialog_TitleTemplate = 2131427840;
			
			public const int FUNCTION = 2131427400;
			
			public const int GListHeaderCell_Icon = 2131427709;
			
			public const int GListHeaderCell_Value = 2131427710;
			
			public const int GListRow_Lyt_Row = 2131427711;
			
			public const int GListTextCell_Label = 2131427715;
			
			public const int GListTextCell_Seperator = 2131427716;
			
			public const int GListTextCell_Value = 2131427717;
			
			public const int GridCell_Img1 = 2131427756;
			
			public const int GridCell_Img2 = 2131427757;
			
			public const int GridCell_Txt_Content = 2131427755;
			
			public const int GridCell_Txt_EntityName = 2131427758;
			
			public const int GridHeader_Entity = 2131427746;
			
			public const int GridHeader_HScroll = 2131427747;
			
			public const int GridHeader_KeyValues = 2131427748;
			
			public const int GridHeader_Sort = 2131427749;
			
			public const int GridHeader_Sort_Down = 2131427760;
			
			public const int GridHeader_Sort_Up = 2131427759;
			
			public const int GridHeader_Txt_Content = 2131427750;
			
			public const int GridRow_Entity = 2131427752;
			
			public const int GridRow_HScroll = 2131427753;
			
			public const int GridRow_KeyValues = 2131427754;
			
			public const int GridRow_Lyt_Row = 2131427751;
			
			public const int Grid_EntityLayout = 2131427712;
			
			public const int Grid_HScroll = 2131427743;
			
			public const int Grid_KeyValuesLayout = 2131427713;
			
			public const int Grid_List = 2131427714;
			
			public const int Grid_List1 = 2131427723;
			
			public const int Grid_List2 = 2131427727;
			
			public const int Grid_List3 = 2131427731;
			
			public const int Grid_List4 = 2131427735;
			
			public const int Grid_List_Icon1 = 2131427720;
			
			public const int Grid_List_Icon2 = 2131427721;
			
			public const int Grid_List_Label1 = 2131427724;
			
			public const int Grid_List_Label2 = 2131427728;
			
			public const int Grid_List_Label3 = 2131427732;
			
			public const int Grid_List_Label4 = 2131427736;
			
			public const int Grid_List_Seperator1 = 2131427725;
			
			public const int Grid_List_Seperator2 = 2131427729;
			
			public const int Grid_List_Seperator3 = 2131427733;
			
			public const int Grid_List_Seperator4 = 2131427737;
			
			public const int Grid_List_Title = 2131427722;
			
			public const int Grid_List_Value1 = 2131427726;
			
			public const int Grid_List_Value2 = 2131427730;
			
			public const int Grid_List_Value3 = 2131427734;
			
			public const int Grid_List_Value4 = 2131427738;
			
			public const int Grid_Table = 2131427744;
			
			public const int Grid_TableWidth = 2131427745;
			
			public const int Grid_Txt_Entity_Header = 2131427739;
			
			public const int HistoryInterval_Pager = 2131427791;
			
			public const int HistoryInterval_TabIndicator = 2131427790;
			
			public const int HistoryPage_PlotProgressBar = 2131427764;
			
			public const int HistoryPage_PlotTracker = 2131427762;
			
			public const int HistoryPage_PlotView = 2131427761;
			
			public const int HistoryPage_Txt_PlotNoData = 2131427763;
			
			public const int HistoryRightMenuListRow_Img_Legend = 2131427794;
			
			public const int HistoryRightMenuListRow_Txt_Legend = 2131427795;
			
			public const int History_Menu_SelectInterval = 2131427345;
			
			public const int History_Menu_SelectKV = 2131427344;
			
			public const int History_Menu_ShowLegend = 2131427346;
			
			public const int History_Pager = 2131427797;
			
			public const int History_ProgressBar = 2131427798;
			
			public const int History_TitleIndicator = 2131427796;
			
			public const int InputDialog_Date_Button1 = 2131427835;
			
			public const int InputDialog_Date_Button2 = 2131427834;
			
			public const int InputDialog_Date_ButtonPanel = 2131427833;
			
			public const int InputDialog_Date_ContentPanel = 2131427830;
			
			public const int InputDialog_Date_DatePickerCalendar = 2131427832;
			
			public const int InputDialog_Date_DatePickerSpinner = 2131427831;
			
			public const int InputDialog_Date_Icon = 2131427828;
			
			public const int InputDialog_Date_NextButton = 2131427839;
			
			public const int InputDialog_Date_PreviousButton = 2131427838;
			
			public const int InputDialog_Date_Title = 2131427829;
			
			public const int InputDialog_Date_TitleTemplate = 2131427827;
			
			public const int InputDialog_NumericV2_Button1 = 2131427864;
			
			public const int InputDialog_NumericV2_Button2 = 2131427863;
			
			public const int InputDialog_NumericV2_ButtonPanel = 2131427862;
			
			public const int InputDialog_NumericV2_ContentPanel = 2131427856;
			
			public const int InputDialog_NumericV2_EditText = 2131427859;
			
			public const int InputDialog_NumericV2_Error = 2131427861;
			
			public const int InputDialog_NumericV2_Icon = 2131427854;
			
			public const int InputDialog_NumericV2_PostUnit = 2131427860;
			
			public const int InputDialog_NumericV2_PreUnit = 2131427858;
			
			public const int InputDialog_NumericV2_Title = 2131427855;
			
			public const int InputDialog_NumericV2_TitleTemplate = 2131427853;
			
			public const int InputDialog_Time_Button1 = 2131427884;
			
			public const int InputDialog_Time_Button2 = 2131427883;
			
			public const int InputDialog_Time_ButtonPanel = 2131427882;
			
			public const int InputDialog_Time_ContentPanel = 2131427836;
			
			public const int InputDialog_Time_Icon = 2131427880;
			
			public const int InputDialog_Time_TimePicker = 2131427837;
			
			public const int InputDialog_Time_Title = 2131427881;
			
			public const int InputDialog_Time_TitleTemplate = 2131427879;
			
			public const int KeyInfoReorderListRow_Img = 2131427894;
			
			public const int KeyInfoReorderListRow_Txt_Name = 2131427893;
			
			public const int KeyInfoReorder_ListView = 2131427892;
			
			public const int KeyInfo_Lbl_ConnectionError = 2131427891;
			
			public const int KeyInfo_Lv_List = 2131427889;
			
			public const int KeyInfo_Menu_Reorder = 2131427352;
			
			public const int KeyInfo_Menu_ShowHideAdvanced = 2131427353;
			
			public const int KeyInfo_ProgressBar = 2131427890;
			
			public const int KeyInfosReorder_Save = 2131427366;
			
			public const int KeyInfosSelect_Save = 2131427365;
			
			public const int LayerDetailCell_Img_Color = 2131427899;
			
			public const int LayerDetailCell_Img_Content = 2131427898;
			
			public const int LayerDetailCell_Txt_Content = 2131427900;
			
			public const int LayerDetailRow_Btn_Edit = 2131427914;
			
			public const int LayerDetailRow_EditCell = 2131427913;
			
			public const int LayerDetailRow_Img_ValueType = 2131427910;
			
			public const int LayerDetailRow_Name_Text = 2131427911;
			
			public const int LayerDetailRow_Value_Cell = 2131427912;
			
			public const int LayerDetail_Lbl_LastUpdated = 2131427917;
			
			public const int LayerDetail_List = 2131427904;
			
			public const int LayerDetail_Lyt_Header = 2131427901;
			
			public const int LayerDetail_Name_Header = 2131427902;
			
			public const int LayerDetail_Pager = 2131427916;
			
			public const int LayerDetail_PlotLayout = 2131427905;
			
			public const int LayerDetail_PlotProgressBar = 2131427909;
			
			public const int LayerDetail_PlotTracker = 2131427907;
			
			public const int LayerDetail_PlotView = 2131427906;
			
			public const int LayerDetail_ProgressBar = 2131427918;
			
			public const int LayerDetail_TitleIndicator = 2131427915;
			
			public const int LayerDetail_Txt_PlotNoData = 2131427908;
			
			public const int LayerDetail_Value_Header = 2131427903;
			
			public const int LayerMainListRow_Txt_Name = 2131427919;
			
			public const int LayerMainRightMenu_Tgl_ShowAdvanced = 2131427923;
			
			public const int LayerMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131427922;
			
			public const int LayerMain_List = 2131427920;
			
			public const int LayerMain_ProgressBar = 2131427921;
			
			public const int Layermainrightmenu_lbl_showadvanced = 2131427924;
			
			public const int LeftMenu_ListView = 2131427925;
			
			public const int LeftMenu_ProgressBar = 2131427933;
			
			public const int List_Grid = 2131427719;
			
			public const int List_Header_Txt = 2131427949;
			
			public const int List_KeyValues = 2131427742;
			
			public const int Lyt_AlarmDetail_Header = 2131427511;
			
			public const int Lyt_ChangeLogDetail_Header = 2131427610;
			
			public const int Lyt_Dashboard_AlarmDetail_Header = 2131427487;
			
			public const int META = 2131427401;
			
			public const int ManureDryingDetailCell_Img_Color = 2131427979;
			
			public const int ManureDryingDetailCell_Img_Content = 2131427978;
			
			public const int ManureDryingDetailCell_Txt_Content = 2131427980;
			
			public const int ManureDryingDetailRow_Btn_Edit = 2131427994;
			
			public const int ManureDryingDetailRow_EditCell = 2131427993;
			
			public const int ManureDryingDetailRow_Img_ValueType = 2131427990;
			
			public const int ManureDryingDetailRow_Name_Text = 2131427991;
			
			public const int ManureDryingDetailRow_Value_Cell = 2131427992;
			
			public const int ManureDryingDetail_Lbl_LastUpdated = 2131427997;
			
			public const int ManureDryingDetail_List = 2131427984;
			
			public const int ManureDryingDetail_Lyt_Header = 2131427981;
			
			public const int ManureDryingDetail_Name_Header = 2131427982;
			
			public const int ManureDryingDetail_Pager = 2131427996;
			
			public const int ManureDryingDetail_PlotLayout = 2131427985;
			
			public const int ManureDryingDetail_PlotProgressBar = 2131427989;
			
			public const int ManureDryingDetail_PlotTracker = 2131427987;
			
			public const int ManureDryingDetail_PlotView = 2131427986;
			
			public const int ManureDryingDetail_ProgressBar = 2131427998;
			
			public const int ManureDryingDetail_TitleIndicator = 2131427995;
			
			public const int ManureDryingDetail_Txt_PlotNoData = 2131427988;
			
			public const int ManureDryingDetail_Value_Header = 2131427983;
			
			public const int ManureDryingMainListRow_Txt_Name = 2131427999;
			
			public const int ManureDryingMainRightMenu_Tgl_ShowAdvanced = 2131428003;
			
			public const int ManureDryingMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131428002;
			
			public const int ManureDryingMain_List = 2131428000;
			
			public const int ManureDryingMain_ProgressBar = 2131428001;
			
			public const int Menu_Cancel = 2131427368;
			
			public const int Menu_Save = 2131427367;
			
			public const int ObjectInputDialog_Button1 = 2131427874;
			
			public const int ObjectInputDialog_Button2 = 2131427873;
			
			public const int ObjectInputDialog_ButtonPanel = 2131427872;
			
			public const int ObjectInputDialog_ContentPanel = 2131427868;
			
			public const int ObjectInputDialog_Icon = 2131427866;
			
			public const int ObjectInputDialog_InputPanel_Lyt = 2131427869;
			
			public const int ObjectInputDialog_InputPanel_RecyclerView = 2131427870;
			
			public const int ObjectInputDialog_ProgressBar = 2131427871;
			
			public const int ObjectInputDialog_Title = 2131427867;
			
			public const int ObjectInputDialog_TitleTemplate = 2131427865;
			
			public const int PigDetailCell_Img_Color = 2131428053;
			
			public const int PigDetailCell_Img_Content = 2131428052;
			
			public const int PigDetailCell_Txt_Content = 2131428054;
			
			public const int PigDetailRow_Btn_Edit = 2131428068;
			
			public const int PigDetailRow_EditCell = 2131428067;
			
			public const int PigDetailRow_Img_ValueType = 2131428064;
			
			public const int PigDetailRow_Name_Text = 2131428065;
			
			public const int PigDetailRow_Value_Cell = 2131428066;
			
			public const int PigDetail_Lbl_LastUpdated = 2131428071;
			
			public const int PigDetail_List = 2131428058;
			
			public const int PigDetail_Lyt_Header = 2131428055;
			
			public const int PigDetail_Name_Header = 2131428056;
			
			public const int PigDetail_Pager = 2131428070;
			
			public const int PigDetail_PlotLayout = 2131428059;
			
			public const int PigDetail_PlotProgressBar = 2131428063;
			
			public const int PigDetail_PlotTracker = 2131428061;
			
			public const int PigDetail_PlotView = 2131428060;
			
			public const int PigDetail_ProgressBar = 2131428072;
			
			public const int PigDetail_TitleIndicator = 2131428069;
			
			public const int PigDetail_Txt_PlotNoData = 2131428062;
			
			public const int PigDetail_Value_Header = 2131428057;
			
			public const int PigMainListRow_Txt_Name = 2131428073;
			
			public const int PigMainRightMenu_Tgl_ShowAdvanced = 2131428077;
			
			public const int PigMainRightMenu_Tgl_ShowAdvanced_Compound_Lyt = 2131428076;
			
			public const int PigMain_List = 2131428074;
			
			public const int PigMain_ProgressBar = 2131428075;
			
			public const int PluginVersionRow_Lyt = 2131428079;
			
			public const int PluginVersionRow_Txt_Content = 2131428081;
			
			public const int PluginVersionRow_Txt_Title = 2131428080;
			
			public const int PluginVersion_ListView = 2131428082;
			
			public const int PolicyLanguageRow_Txt_Title = 2131428083;
			
			public const int PolicyLanguage_ListView = 2131428084;
			
			public const int PolicyLanguage_WebView = 2131428085;
			
			public const int ProfileEditor_Lyt_Scroll = 2131428086;
			
			public const int ProfileEditor_Menu_Save = 2131427355;
			
			public const int ProfileSelector_Menu_Add = 2131427354;
			
			public const int ProgressBar = 2131427551;
			
			public const int PropertyDetailRow_Icon = 2131428120;
			
			public const int PropertyDetailRow_Icon_Required = 2131428118;
			
			public const int PropertyErrorRow_Txt = 2131428117;
			
			public const int PropertyRow_Lyt = 2131428119;
			
			public const int PropertyRow_Txt_Content = 2131428122;
			
			public const int PropertyRow_Txt_Title = 2131428121;
			
			public const int RegistrationAddEdit_Add_Btn_DateTime = 2131428131;
			
			public const int RegistrationAddEdit_Add_Btn_Registration = 2131428129;
			
			public const int RegistrationAddEdit_Add_EdtLbl_DateTime = 2131428137;
			
			public const int RegistrationAddEdit_Add_EdtLbl_Registration = 2131428135;
			
			public const int RegistrationAddEdit_Add_EdtLbl_Value = 2131428139;
			
			public const int RegistrationAddEdit_Add_Lbl_DateTime = 2131428130;
			
			public const int RegistrationAddEdit_Add_Lbl_EdtDateTime = 2131428138;
			
			public const int RegistrationAddEdit_Add_Lbl_EdtRegistration = 2131428136;
			
			public const int RegistrationAddEdit_Add_Lbl_EdtValue = 2131428140;
			
			public const int RegistrationAddEdit_Add_Lbl_Registration = 2131428128;
			
			public const int RegistrationAddEdit_Add_Lbl_Value = 2131428132;
			
			public const int RegistrationAddEdit_Add_Txt_Value = 2131428133;
			
			public const int RegistrationAddEdit_Add_Txt_Warning = 2131428134;
			
			public const int RegistrationAddEdit_Subtitle = 2131428127;
			
			public const int RegistrationInfo_BottomInfoSection = 2131428143;
			
			public const int RegistrationInfo_BottomInfo_List = 2131428144;
			
			public const int RegistrationInfo_Key = 2131428145;
			
			public const int RegistrationInfo_TopInfoSection = 2131428141;
			
			public const int RegistrationInfo_TopInfo_List = 2131428142;
			
			public const int RegistrationInfo_Value = 2131428146;
			
			public const int Registration_Date = 2131428149;
			
			public const int Registration_List = 2131428152;
			
			public const int Registration_MainText = 2131428148;
			
			public const int Registration_Menu_AddNew = 2131427348;
			
			public const int Registration_Menu_Save = 2131427349;
			
			public const int Registration_Menu_ShowInfo = 2131427347;
			
			public const int Registration_ProgressBar = 2131428154;
			
			public const int Registration_Subtitle = 2131428151;
			
			public const int Registration_Txt_NoHistory = 2131428153;
			
			public const int Registration_Value = 2131428150;
			
			public const int ReorderKeyInfoListRow_Img = 2131428124;
			
			public const int ReorderKeyInfoListRow_Txt_Name = 2131428123;
			
			public const int Reset_Zoom_Button = 2131427563;
			
			public const int RichedObjErrorRow_Txt = 2131428157;
			
			public const int RichedObjRow_Lyt = 2131428159;
			
			public const int RichedObjRow_Txt_Content = 2131428162;
			
			public const int RichedObjRow_Txt_Title = 2131428161;
			
			public const int RichedObjectDetailRow_Icon = 2131428160;
			
			public const int RichedObjectDetailRow_Icon_Required = 2131428158;
			
			public const int RightMenuListRow_Img_Expand = 2131428170;
			
			public const int RightMenuListRow_Img_Location = 2131428169;
			
			public const int RightMenuListRow_Lyt = 2131428168;
			
			public const int RightMenuListRow_Txt_Location = 2131428171;
			
			public const int RightMenu_ListView = 2131428163;
			
			public const int RightMenu_MultipleList_Header = 2131428164;
			
			public const int SGH_GridHeader = 2131427741;
			
			public const int SHIFT = 2131427402;
			
			public const int SYM = 2131427403;
			
			public const int Save_Input = 2131427364;
			
			public const int ScrollView = 2131427857;
			
			public const int ServiceAccessRemote_Layout = 2131428182;
			
			public const int ServiceAccessRemote_ProgressBar = 2131428185;
			
			public const int ServiceAccessRemote_RemoteView = 2131428183;
			
			public const int ServiceAccessRemote_Txt_NoImage = 2131428184;
			
			public const int ServiceAccessRemote_WebView = 2131428190;
			
			public const int ServiceAccessRemote_lbl_message = 2131428178;
			
			public const int ServiceAccessRemote_lbl_password = 2131428180;
			
			public const int ServiceAccessRemote_lyt = 2131428179;
			
			public const int ServiceAccessRemote_txt_password = 2131428181;
			
			public const int ServiceAccessWebViewLayout = 2131428189;
			
			public const int ServiceAccess_ControllerName = 2131428177;
			
			public const int ServiceAccess_List = 2131428186;
			
			public const int ServiceAccess_ProgressBar = 2131428188;
			
			public const int ServiceAccess_Txt_NoController = 2131428187;
			
			public const int SetInput_Compound_Lyt = 2131427548;
			
			public const int Setting_AlarmTone = 2131427359;
			
			public const int Setting_AutoLogout = 2131427362;
			
			public const int Setting_Bluetooth = 2131427363;
			
			public const int Setting_Language = 2131427357;
			
			public const int Setting_List = 2131428194;
			
			public const int Setting_PingRate = 2131427360;
			
			public const int Setting_RefreshRate = 2131427358;
			
			public const int Setting_ResponseTimeout = 2131427361;
			
			public const int SowMultiEditDetail_ListView = 2131428007;
			
			public const int SowMultiEditDetail_ProgressBar = 2131428009;
			
			public const int SowMultiEditDetail_Txt_Description = 2131428008;
			
			public const int SurveyDetailRow_Btn_Edit = 2131428242;
			
			public const int SurveyDetailRow_EditCell = 2131428241;
			
			public const int SurveyDetailRow_Img_ValueType = 2131428238;
			
			public const int SurveyDetailRow_Name_Text = 2131428239;
			
			public const int SurveyDetailRow_Value_Cell = 2131428240;
			
			public const int SurveyDetail_Lbl_LastUpdated = 2131428251;
			
			public const int SurveyDetail_List = 2131428232;
			
			public const int SurveyDetail_Lyt_Header = 2131428229;
			
			public const int SurveyDetail_Menu_SelectKV = 2131427351;
			
			public const int SurveyDetail_Name_Header = 2131428230;
			
			public const int SurveyDetail_Pager = 2131428250;
			
			public const int SurveyDetail_PlotLayout = 2131428233;
			
			public const int SurveyDetail_PlotProgressBar = 2131428237;
			
			public const int SurveyDetail_PlotTracker = 2131428235;
			
			public const int SurveyDetail_PlotView = 2131428234;
			
			public const int SurveyDetail_ProgressBar = 2131428252;
			
			public const int SurveyDetail_TitleIndicator = 2131428249;
			
			public const int SurveyDetail_Txt_PlotNoData = 2131428236;
			
			public const int SurveyDetail_Value_Header = 2131428231;
			
			public const int SurveyGridCell_Img_Alarm = 2131428281;
			
			public const int SurveyGridCell_Img_Color = 2131428206;
			
			public const int SurveyGridCell_Img_Content = 2131428205;
			
			public const int SurveyGridCell_Img_Location = 2131428280;
			
			public const int SurveyGridCell_Txt_Content = 2131428207;
			
			public const int SurveyGridCell_Txt_LocationParent = 2131428282;
			
			public const int SurveyGridHeader_HScroll = 2131428277;
			
			public const int SurveyGridHeader_KeyValues = 2131428278;
			
			public const int SurveyGridHeader_Location = 2131428276;
			
			public const int SurveyGridHeader_Lyt = 2131428275;
			
			public const int SurveyGridHeader_Txt_Content = 2131428279;
			
			public const int SurveyGridRow_HScroll = 2131428287;
			
			public const int SurveyGridRow_KeyValues = 2131428288;
			
			public const int SurveyGridRow_Location = 2131428286;
			
			public const int SurveyGridRow_Lyt_Header = 2131428283;
			
			public const int SurveyGridRow_Lyt_Row = 2131428285;
			
			public const int SurveyGridRow_Txt_Header = 2131428284;
			
			public const int SurveyGrid_HScroll = 2131428272;
			
			public const int SurveyGrid_Table = 2131428273;
			
			public const int SurveyGrid_TableWidth = 2131428274;
			
			public const int SurveySummary_Menu_SelectKV = 2131427350;
			
			public const int Survey_Grid = 2131428296;
			
			public const int Survey_Grid_Txt_Location_Header = 2131428269;
			
			public const int Survey_Lbl_LastUpdated = 2131428297;
			
			public const int Survey_List_KeyValues = 2131428271;
			
			public const int Survey_ProgressBar = 2131428298;
			
			public const int Survey_SGH_GridHeader = 2131428270;
			
			public const int Text = 2131428147;
			
			public const int Txt_FarmName = 2131427356;
			
			public const int aboutImageCopy = 2131427475;
			
			public const int aboutLayout = 2131427472;
			
			public const int aboutQrcodeDescription = 2131427477;
			
			public const int aboutRecyclerView = 2131427481;
			
			public const int aboutheader = 2131427473;
			
			public const int aboutvalue = 2131427474;
			
			public const int action0 = 2131428018;
			
			public const int action_bar = 2131427457;
			
			public const int action_bar_activity_content = 2131427329;
			
			public const int action_bar_back_image = 2131427537;
			
			public const int action_bar_button_group = 2131427540;
			
			public const int action_bar_container = 2131427456;
			
			public const int action_bar_control_group = 2131427543;
			
			public const int action_bar_icon = 2131427538;
			
			public const int action_bar_icon_group = 2131427535;
			
			public const int action_bar_indicator_image = 2131427536;
			
			public const int action_bar_right_indicator_image = 2131427544;
			
			public const int action_bar_root = 2131427452;
			
			public const int action_bar_spinner = 2131427330;
			
			public const int action_bar_subtitle = 2131427424;
			
			public const int action_bar_title = 2131427423;
			
			public const int action_bar_title_group = 2131427539;
			
			public const int action_bar_txt_edit = 2131427542;
			
			public const int action_bar_txt_title = 2131427541;
			
			public const int action_container = 2131428015;
			
			public const int action_context_bar = 2131427458;
			
			public const int action_divider = 2131428022;
			
			public const int action_image = 2131428016;
			
			public const int action_menu_divider = 2131427331;
			
			public const int action_menu_presenter = 2131427332;
			
			public const int action_mode_bar = 2131427454;
			
			public const int action_mode_bar_stub = 2131427453;
			
			public const int action_mode_close_button = 2131427425;
			
			public const int action_text = 2131428017;
			
			public const int actions = 2131428031;
			
			public const int activity_chooser_view_content = 2131427426;
			
			public const int @add = 2131427392;
			
			public const int adjust_height = 2131427369;
			
			public const int adjust_width = 2131427370;
			
			public const int alertTitle = 2131427445;
			
			public const int always = 2131427404;
			
			public const int @async = 2131427411;
			
			public const int auto = 2131427375;
			
			public const int beginning = 2131427395;
			
			public const int blocking = 2131427412;
			
			public const int bottom = 2131427409;
			
			public const int breedermainrightmenu_lbl_showadvanced = 2131427581;
			
			public const int broilermainrightmenu_lbl_showadvanced = 2131427608;
			
			public const int btnDate = 2131427672;
			
			public const int btnDateFrom = 2131427687;
			
			public const int btnDateTo = 2131427690;
			
			public const int btnLess = 2131428034;
			
			public const int btnMore = 2131428039;
			
			public const int btnTime = 2131427673;
			
			public const int btnTimeFrom = 2131427688;
			
			public const int btnTimeTo = 2131427691;
			
			public const int btnTimeZone = 2131427675;
			
			public const int btnToggle = 2131427549;
			
			public const int buttonPanel = 2131427432;
			
			public const int button_add_response = 2131427812;
			
			public const int button_attachment = 2131427807;
			
			public const int button_login = 2131427817;
			
			public const int button_refresh = 2131427813;
			
			public const int button_send = 2131427808;
			
			public const int button_update = 2131427821;
			
			public const int camerasurface = 2131428100;
			
			public const int cancel_action = 2131428019;
			
			public const int caption = 2131427954;
			
			public const int checkbox = 2131427448;
			
			public const int chk = 2131427953;
			
			public const int chronometer = 2131428027;
			
			public const int climatemainrightmenu_lbl_showadvanced = 2131427651;
			
			public const int collapseActionView = 2131427405;
			
			public const int contentPanel = 2131427435;
			
			public const int content_frame = 2131427653;
			
			public const int custom = 2131427442;
			
			public const int customPanel = 2131427441;
			
			public const int dark = 2131427376;
			
			public const int dashboard_reg_detail_date = 2131427658;
			
			public const int dashboard_reg_detail_delete = 2131427661;
			
			public const int dashboard_reg_detail_keyvalue = 2131427657;
			
			public const int dashboard_reg_detail_keyvalue_container = 2131427656;
			
			public const int dashboard_reg_detail_value = 2131427660;
			
			public const int dashboard_reg_detail_value_container = 2131427659;
			
			public const int dashboard_reg_keyvalue = 2131427664;
			
			public const int dashboard_reg_listview_detail = 2131427662;
			
			public const int dashboard_reg_recyclerview_summary = 2131427669;
			
			public const int dashboard_reg_sum_next = 2131427667;
			
			public const int dashboard_reg_sum_value_container = 2131427665;
			
			public const int dashboard_reg_summary_keyvalue = 2131427668;
			
			public const int dashboard_reg_summary_value = 2131427663;
			
			public const int dashboard_reg_value = 2131427666;
			
			public const int dashboard_scrollview = 2131428216;
			
			public const int decor_content_parent = 2131427455;
			
			public const int default_activity_button = 2131427429;
			
			public const int description = 2131428046;
			
			public const int descriptionContainer = 2131427951;
			
			public const int dialog_permission_button1 = 2131427707;
			
			public const int dialog_permission_button2 = 2131427706;
			
			public const int dialog_permission_button_panel = 2131427705;
			
			public const int dialog_permission_content_panel = 2131427703;
			
			public const int dialog_permission_icon = 2131427701;
			
			public const int dialog_permission_title = 2131427702;
			
			public const int dialog_permission_title_template = 2131427700;
			
			public const int dialog_permission_txt_description = 2131427704;
			
			public const int disableHome = 2131427381;
			
			public const int edit_query = 2131427459;
			
			public const int end = 2131427396;
			
			public const int end_padder = 2131428033;
			
			public const int expand_activities_button = 2131427427;
			
			public const int expanded_menu = 2131427447;
			
			public const int forever = 2131427413;
			
			public const int fullscreen = 2131427417;
			
			public const int grid = 2131427620;
			
			public const int history_interval_batch_entirebatch = 2131427775;
			
			public const int history_interval_batch_last2weeks = 2131427773;
			
			public const int history_interval_batch_lastweek = 2131427771;
			
			public const int history_interval_batch_selectedrange = 2131427767;
			
			public const int history_interval_batch_today = 2131427769;
			
			public const int history_interval_customdates_label = 2131427789;
			
			public const int history_interval_date_customdates = 2131427788;
			
			public const int history_interval_date_last2weeks = 2131427785;
			
			public const int history_interval_date_lastmonth = 2131427786;
			
			public const int history_interval_date_lastweek = 2131427784;
			
			public const int history_interval_date_selectedrange = 2131427782;
			
			public const int history_interval_date_today = 2131427783;
			
			public const int history_interval_daynumber_label = 2131427778;
			
			public const int history_interval_daysback_label = 2131427780;
			
			public const int history_interval_entirebatch_label = 2131427776;
			
			public const int history_interval_last2weeks_label = 2131427774;
			
			public const int history_interval_lastmonth_label = 2131427787;
			
			public const int history_interval_lastweek_label = 2131427772;
			
			public const int history_interval_lbl_range_label = 2131427766;
			
			public const int history_interval_section_custom_label = 2131427777;
			
			public const int history_interval_section_presets_label = 2131427768;
			
			public const int history_interval_section_selection_label = 2131427765;
			
			public const int history_interval_today_label = 2131427770;
			
			public const int history_interval_txt_batch_daynumber = 2131427779;
			
			public const int history_interval_txt_batch_daysback = 2131427781;
			
			public const int history_legend_color = 2131427792;
			
			public const int history_legend_text = 2131427793;
			
			public const int home = 2131427333;
			
			public const int homeAsUp = 2131427382;
			
			public const int horizontal = 2131427419;
			
			public const int horizontalRule = 2131427683;
			
			public const int icon = 2131427431;
			
			public const int icon_group = 2131428032;
			
			public const int icon_only = 2131427372;
			
			public const int ifRoom = 2131427406;
			
			public const int image = 2131427428;
			
			public const int imgLayout = 2131428125;
			
			public const int imgQrCode = 2131427476;
			
			public const int info = 2131428028;
			
			public const int infoContainer = 2131427950;
			
			public const int input_email = 2131427803;
			
			public const int input_message = 2131427805;
			
			public const int input_name = 2131427802;
			
			public const int input_password = 2131427816;
			
			public const int input_subject = 2131427804;
			
			public const int inputdialog_enum_row_caption = 2131427851;
			
			public const int inputdialog_enum_row_layout = 2131427849;
			
			public const int inputdialog_enum_row_subcaption = 2131427852;
			
			public const int inputdialog_enum_row_tick = 2131427850;
			
			public const int inputdialog_object_row_caption = 2131427877;
			
			public const int inputdialog_object_row_layout = 2131427875;
			
			public const int inputdialog_object_row_subcaption = 2131427878;
			
			public const int inputdialog_object_row_tick = 2131427876;
			
			public const int italic = 2131427414;
			
			public const int item_touch_helper_previous_elevation = 2131427328;
			
			public const int key_info_list_overflow_menu_chk_select = 2131427885;
			
			public const int key_info_list_row_chk_select = 2131427886;
			
			public const int key_info_list_row_txt_description = 2131427888;
			
			public const int key_info_list_row_txt_name = 2131427887;
			
			public const int key_info_right_menu_chk_select = 2131427895;
			
			public const int key_info_right_menu_txt_show_advanced = 2131427896;
			
			public const int keyinfos_select_overflow_menu_chk_select = 2131427897;
			
			public const int label = 2131427952;
			
			public const int label_author = 2131427823;
			
			public const int label_date = 2131427824;
			
			public const int label_last_updated = 2131427810;
			
			public const int label_message = 2131427799;
			
			public const int label_text = 2131427825;
			
			public const int label_title = 2131427819;
			
			public const int label_version = 2131427820;
			
			public const int left = 2131427415;
			
			public const int leftSpacer = 2131428048;
			
			public const int left_menu_counter_container = 2131427928;
			
			public const int left_menu_counter_text = 2131427929;
			
			public const int left_menu_icon = 2131427926;
			
			public const int left_menu_img_farm_icon = 2131427930;
			
			public const int left_menu_text = 2131427927;
			
			public const int left_menu_txt_connection_state = 2131427932;
			
			public const int left_menu_txt_farm_name = 2131427931;
			
			public const int light = 2131427377;
			
			public const int line1 = 2131427338;
			
			public const int line3 = 2131427339;
			
			public const int linearLayout1 = 2131427578;
			
			public const int linearLayout2 = 2131428108;
			
			public const int list = 2131427708;
			
			public const int listMode = 2131427378;
			
			public const int list_attachments = 2131427826;
			
			public const int list_edit_row_boolean_desc = 2131427936;
			
			public const int list_edit_row_boolean_status = 2131427934;
			
			public const int list_edit_row_boolean_switch = 2131427937;
			
			public const int list_edit_row_boolean_title = 2131427935;
			
			public const int list_edit_row_default_Lyt = 2131427939;
			
			public const int list_edit_row_default_imgright = 2131427940;
			
			public const int list_edit_row_default_maintext = 2131427942;
			
			public const int list_edit_row_default_status = 2131427938;
			
			public const int list_edit_row_default_title = 2131427941;
			
			public const int list_edit_row_string_imgright = 2131427948;
			
			public const int list_edit_row_string_lyt = 2131427944;
			
			public const int list_edit_row_string_status = 2131427943;
			
			public const int list_edit_row_string_text = 2131427946;
			
			public const int list_edit_row_string_text_display = 2131427947;
			
			public const int list_edit_row_string_title = 2131427945;
			
			public const int list_feedback_messages = 2131427814;
			
			public const int list_item = 2131427430;
			
			public const int location_tree_progressbar = 2131427957;
			
			public const int location_tree_recycler = 2131427956;
			
			public const int location_tree_selection_row_Img_Expand = 2131427960;
			
			public const int location_tree_selection_row_img_expand = 2131427962;
			
			public const int location_tree_selection_row_img_location = 2131427959;
			
			public const int location_tree_selection_row_lyt = 2131427958;
			
			public const int location_tree_selection_row_txt_location = 2131427961;
			
			public const int login_bg_top_panel = 2131427967;
			
			public const int login_btn_login = 2131427975;
			
			public const int login_img_logo = 2131427968;
			
			public const int login_lbl_error = 2131427976;
			
			public const int login_lbl_eula1 = 2131427963;
			
			public const int login_lbl_eula2 = 2131427964;
			
			public const int login_lbl_eula3 = 2131427965;
			
			public const int login_lbl_password = 2131427973;
			
			public const int login_lbl_server = 2131427969;
			
			public const int login_lbl_username = 2131427971;
			
			public const int login_lbl_version = 2131427977;
			
			public const int login_lyt_form = 2131427966;
			
			public const int login_txt_password = 2131427974;
			
			public const int login_txt_server = 2131427970;
			
			public const int login_txt_username = 2131427972;
			
			public const int logoLayout = 2131427479;
			
			public const int manuredryingmainrightmenu_lbl_showadvanced = 2131428004;
			
			public const int margin = 2131427418;
			
			public const int maxInfoContainer = 2131427680;
			
			public const int maxMinContainer = 2131428040;
			
			public const int media_actions = 2131428021;
			
			public const int menu_frame_left = 2131428005;
			
			public const int menu_frame_right = 2131428006;
			
			public const int message = 2131428299;
			
			public const int middle = 2131427397;
			
			public const int minInfoContainer = 2131427677;
			
			public const int more = 2131428126;
			
			public const int multieditdetail_btn_setforall = 2131428010;
			
			public const int multieditdetail_img_edit = 2131428013;
			
			public const int multieditdetail_img_setforall = 2131428011;
			
			public const int multieditdetail_listview = 2131428014;
			
			public const int multieditdetail_txt_setforall = 2131428012;
			
			public const int multiply = 2131427387;
			
			public const int never = 2131427407;
			
			public const int none = 2131427371;
			
			public const int normal = 2131427379;
			
			public const int notification_background = 2131428030;
			
			public const int notification_main_column = 2131428024;
			
			public const int notification_main_column_container = 2131428023;
			
			public const int offlineContainer = 2131427545;
			
			public const int parentPanel = 2131427434;
			
			public const int password_input_btn_cancel = 2131428049;
			
			public const int password_input_btn_ok = 2131428050;
			
			public const int password_input_txt_password = 2131428047;
			
			public const int pigmainrightmenu_lbl_showadvanced = 2131428078;
			
			public const int profile_editor_chk_saveauthentication = 2131428093;
			
			public const int profile_editor_lbl_displayname = 2131428088;
			
			public const int profile_editor_lbl_option = 2131428092;
			
			public const int profile_editor_lbl_password = 2131428097;
			
			public const int profile_editor_lbl_profile = 2131428087;
			
			public const int profile_editor_lbl_server = 2131428090;
			
			public const int profile_editor_lbl_username = 2131428095;
			
			public const int profile_editor_lyt_credentials = 2131428094;
			
			public const int profile_editor_txt_displayname = 2131428089;
			
			public const int profile_editor_txt_password = 2131428098;
			
			public const int profile_editor_txt_server = 2131428091;
			
			public const int profile_editor_txt_username = 2131428096;
			
			public const int profile_selector_btn_delete = 2131428112;
			
			public const int profile_selector_btn_edit = 2131428114;
			
			public const int profile_selector_lbl_noprofiles = 2131428102;
			
			public const int profile_selector_line_1 = 2131428113;
			
			public const int profile_selector_line_2 = 2131428115;
			
			public const int profile_selector_list = 2131428101;
			
			public const int profile_selector_radio_selection = 2131428116;
			
			public const int progress_circular = 2131427334;
			
			public const int progress_horizontal = 2131427335;
			
			public const int progressbar = 2131427655;
			
			public const int qrFrameLayout = 2131428099;
			
			public const int radio = 2131427450;
			
			public const int recycler_view = 2131427652;
			
			public const int richedobjectactivity_progressbar = 2131428156;
			
			public const int richedobjectactivity_recyclerview = 2131428155;
			
			public const int right = 2131427416;
			
			public const int rightSpacer = 2131428051;
			
			public const int right_icon = 2131428029;
			
			public const int right_menu_options_icon = 2131428172;
			
			public const int right_menu_row_compoundview1 = 2131428176;
			
			public const int right_menu_row_compoundview_lyt = 2131428175;
			
			public const int right_menu_row_icon = 2131428174;
			
			public const int right_menu_row_left_icon = 2131428165;
			
			public const int right_menu_row_right_icon = 2131428167;
			
			public const int right_menu_row_text = 2131428166;
			
			public const int right_menu_text = 2131428173;
			
			public const int right_side = 2131428025;
			
			public const int screen = 2131427388;
			
			public const int scrollIndicatorDown = 2131427440;
			
			public const int scrollIndicatorUp = 2131427436;
			
			public const int scrollView = 2131427437;
			
			public const int search_available_header_text = 2131428291;
			
			public const int search_available_list_layout = 2131428292;
			
			public const int search_available_list_panel = 2131428293;
			
			public const int search_available_list_row_chk_select = 2131428290;
			
			public const int search_available_list_row_txt_name = 2131428289;
			
			public const int search_badge = 2131427461;
			
			public const int search_bar = 2131427460;
			
			public const int search_button = 2131427462;
			
			public const int search_close_btn = 2131427467;
			
			public const int search_edit_frame = 2131427463;
			
			public const int search_go_btn = 2131427469;
			
			public const int search_mag_icon = 2131427464;
			
			public const int search_plate = 2131427465;
			
			public const int search_selected_close_button = 2131428295;
			
			public const int search_selected_keyvalue_name = 2131428294;
			
			public const int search_src_text = 2131427466;
			
			public const int search_voice_btn = 2131427470;
			
			public const int select_dialog_listview = 2131427471;
			
			public const int selected_view = 2131427343;
			
			public const int separatorLine = 2131427478;
			
			public const int setting_row_compoundview1 = 2131428193;
			
			public const int setting_row_text1 = 2131428191;
			
			public const int setting_row_text2 = 2131428192;
			
			public const int shortcut = 2131427449;
			
			public const int showCustom = 2131427383;
			
			public const int showHome = 2131427384;
			
			public const int showTitle = 2131427385;
			
			public const int sliderContainer = 2131428041;
			
			public const int sliderValue = 2131428042;
			
			public const int spacer = 2131427433;
			
			public const int split_action_bar = 2131427336;
			
			public const int splitter = 2131427718;
			
			public const int src_atop = 2131427389;
			
			public const int src_in = 2131427390;
			
			public const int src_over = 2131427391;
			
			public const int standard = 2131427373;
			
			public const int status_bar_latest_event_content = 2131428020;
			
			public const int subcaption = 2131427955;
			
			public const int submenuarrow = 2131427451;
			
			public const int submit_area = 2131427468;
			
			public const int survey_camera_list_row_txt_description = 2131428196;
			
			public const int survey_camera_list_row_txt_name = 2131428195;
			
			public const int survey_dashboard_active_alarm = 2131428202;
			
			public const int survey_dashboard_active_alarm_icon = 2131428201;
			
			public const int survey_dashboard_alarm_panel = 2131428200;
			
			public const int survey_dashboard_alarm_recyclerview = 2131428204;
			
			public const int survey_dashboard_alarm_recyclerview_panel = 2131428203;
			
			public const int survey_dashboard_batch = 2131428212;
			
			public const int survey_dashboard_batchtag_icon = 2131428211;
			
			public const int survey_dashboard_bird_icon = 2131428213;
			
			public const int survey_dashboard_calendar_day = 2131428210;
			
			public const int survey_dashboard_calendar_icon = 2131428209;
			
			public const int survey_dashboard_header_panel = 2131428208;
			
			public const int survey_dashboard_number_birds = 2131428214;
			
			public const int survey_dashboard_search_autotext = 2131428245;
			
			public const int survey_dashboard_search_available_panel = 2131428248;
			
			public const int survey_dashboard_search_panel = 2131428244;
			
			public const int survey_dashboard_search_scrollview = 2131428243;
			
			public const int survey_dashboard_search_selected_layout = 2131428246;
			
			public const int survey_dashboard_search_selected_panel = 2131428247;
			
			public const int survey_dashboard_widget_add = 2131428228;
			
			public const int survey_dashboard_widget_add_panel = 2131428226;
			
			public const int survey_dashboard_widget_card_panel = 2131428227;
			
			public const int survey_dashboard_widget_layout_left1 = 2131428218;
			
			public const int survey_dashboard_widget_layout_left2 = 2131428220;
			
			public const int survey_dashboard_widget_layout_left3 = 2131428222;
			
			public const int survey_dashboard_widget_layout_left4 = 2131428224;
			
			public const int survey_dashboard_widget_layout_right1 = 2131428219;
			
			public const int survey_dashboard_widget_layout_right2 = 2131428221;
			
			public const int survey_dashboard_widget_layout_right3 = 2131428223;
			
			public const int survey_dashboard_widget_layout_right4 = 2131428225;
			
			public const int survey_dashboard_widget_panel = 2131428217;
			
			public const int survey_detail_alarm_img_type = 2131428198;
			
			public const int survey_detail_alarm_txt_name = 2131428199;
			
			public const int survey_detail_card_layout = 2131428197;
			
			public const int survey_sub_panel = 2131428215;
			
			public const int survey_widget_close_button = 2131428266;
			
			public const int survey_widget_close_layout = 2131428254;
			
			public const int survey_widget_down = 2131428262;
			
			public const int survey_widget_down_layout = 2131428261;
			
			public const int survey_widget_extra_group_close_layout = 2131428265;
			
			public const int survey_widget_extra_group_layout = 2131428267;
			
			public const int survey_widget_extra_keyvalue = 2131428263;
			
			public const int survey_widget_extra_value = 2131428264;
			
			public const int survey_widget_icon = 2131428256;
			
			public const int survey_widget_icon1 = 2131428268;
			
			public const int survey_widget_icon_layout = 2131428255;
			
			public const int survey_widget_layout = 2131428253;
			
			public const int survey_widget_up = 2131428258;
			
			public const int survey_widget_up_layout = 2131428257;
			
			public const int survey_widget_value = 2131428260;
			
			public const int survey_widget_value_layout = 2131428259;
			
			public const int tabMode = 2131427380;
			
			public const int test = 2131427560;
			
			public const int test_lyt = 2131427740;
			
			public const int text = 2131427340;
			
			public const int text1 = 2131427654;
			
			public const int text2 = 2131427341;
			
			public const int textSpacerNoButtons = 2131427439;
			
			public const int textSpacerNoTitle = 2131427438;
			
			public const int textView1 = 2131428103;
			
			public const int textView2 = 2131428104;
			
			public const int textView3 = 2131428105;
			
			public const int textView4 = 2131428106;
			
			public const int textView5 = 2131428109;
			
			public const int textView6 = 2131428111;
			
			public const int textView7 = 2131428107;
			
			public const int textView8 = 2131428110;
			
			public const int text_headline = 2131427815;
			
			public const int time = 2131428026;
			
			public const int timeZoneContainer = 2131427674;
			
			public const int timeZoneDiffContainer = 2131427670;
			
			public const int title = 2131427342;
			
			public const int titleDividerNoCustom = 2131427446;
			
			public const int title_template = 2131427444;
			
			public const int toast_left_icon = 2131428300;
			
			public const int toast_text = 2131428301;
			
			public const int top = 2131427410;
			
			public const int topPanel = 2131427443;
			
			public const int triangle = 2131427421;
			
			public const int txtCurrentValue = 2131427685;
			
			public const int txtCurrentValueFrom = 2131427693;
			
			public const int txtCurrentValueTo = 2131427695;
			
			public const int txtDefaultValue = 2131428045;
			
			public const int txtDescription = 2131427550;
			
			public const int txtEnd = 2131427694;
			
			public const int txtEntryValue = 2131427684;
			
			public const int txtLabel = 2131427547;
			
			public const int txtLabelFrom = 2131427686;
			
			public const int txtLabelTo = 2131427689;
			
			public const int txtMax = 2131427681;
			
			public const int txtMaxInfo = 2131427682;
			
			public const int txtMaxInfoContainerMax = 2131428044;
			
			public const int txtMin = 2131427678;
			
			public const int txtMinInfo = 2131427679;
			
			public const int txtMinInfoContainerMin = 2131428043;
			
			public const int txtOffline = 2131427546;
			
			public const int txtPostUnit = 2131428038;
			
			public const int txtPreUnit = 2131428036;
			
			public const int txtStart = 2131427692;
			
			public const int txtTimeZone = 2131427671;
			
			public const int txtValue = 2131428037;
			
			public const int txtValueContainer = 2131428035;
			
			public const int txtWarning = 2131427676;
			
			public const int underline = 2131427422;
			
			public const int uniform = 2131427393;
			
			public const int up = 2131427337;
			
			public const int useLogo = 2131427386;
			
			public const int vertical = 2131427420;
			
			public const int view_header = 2131427818;
			
			public const int web_update_details = 2131427822;
			
			public const int wide = 2131427374;
			
			public const int withText = 2131427408;
			
			public const int wizard_btn_next = 2131428305;
			
			public const int wizard_btn_previous = 2131428304;
			
			public const int wizard_footer = 2131428302;
			
			public const int wizard_progress = 2131428303;
			
			public const int wrap_content = 2131427394;
			
			public const int wrapper_attachments = 2131427806;
			
			public const int wrapper_feedback = 2131427801;
			
			public const int wrapper_feedback_scroll = 2131427800;
			
			public const int wrapper_messages = 2131427809;
			
			public const int wrapper_messages_buttons = 2131427811;
		}
	}
}
#pragma warning restore 1591
