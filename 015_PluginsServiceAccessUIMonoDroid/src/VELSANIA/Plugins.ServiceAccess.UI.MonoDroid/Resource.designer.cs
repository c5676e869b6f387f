#pragma warning disable 1591

    namespace VELSANIA.Plugins.ServiceAccess.UI {
        public partial class Resource {
            
            public partial class Id {
                
                static Id() {
                    ALT = 2131427392;
                    About_Img_Logo = 2131427474;
                    CTRL = 2131427393;
                    ChangeLogDetail_ListView = 2131427493;
                    ChangeLogDetail_Pager = 2131427498;
                    ChangeLogDetail_PagerBlocker = 2131427500;
                    ChangeLogDetail_ProgressBar = 2131427501;
                    ChangeLogDetail_Txt_CurrentObjCount = 2131427496;
                    ChangeLogDetail_Txt_LastUpdated = 2131427499;
                    ChangeLogDetail_Txt_NextObj = 2131427497;
                    ChangeLogDetail_Txt_PrevObj = 2131427495;
                    ChangeLogObjectRow_Lyt = 2131427506;
                    ChangeLogObjectRow_Txt_Content = 2131427508;
                    ChangeLogObjectRow_Txt_Title = 2131427507;
                    ChangeLogSummaryRemove_ListView = 2131427502;
                    ChangeLogSummaryRemove_ProgressBar = 2131427503;
                    ChangeLogSummary_ProgressBar = 2131427505;
                    Detail_ListView = 2131427540;
                    Detail_ProgressBar = 2131427542;
                    Detail_Txt_Description = 2131427541;
                    Detail_Txt_LastUpdated = 2131427539;
                    EnumInputDialog_Button1 = 2131427625;
                    EnumInputDialog_Button2 = 2131427624;
                    EnumInputDialog_ButtonPanel = 2131427623;
                    EnumInputDialog_ContentPanel = 2131427620;
                    EnumInputDialog_Icon = 2131427618;
                    EnumInputDialog_InputPanel_RecyclerView = 2131427621;
                    EnumInputDialog_ProgressBar = 2131427622;
                    EnumInputDialog_Title = 2131427619;
                    EnumInputDialog_TitleTemplate = 2131427617;
                    FUNCTION = 2131427394;
                    GListHeaderCell_Icon = 2131427552;
                    GListHeaderCell_Value = 2131427553;
                    GListRow_Lyt_Row = 2131427554;
                    GListTextCell_Label = 2131427558;
                    GListTextCell_Seperator = 2131427559;
                    GListTextCell_Value = 2131427560;
                    GridCell_Img1 = 2131427599;
                    GridCell_Img2 = 2131427600;
                    GridCell_Txt_Content = 2131427598;
                    GridCell_Txt_EntityName = 2131427601;
                    GridHeader_Entity = 2131427589;
                    GridHeader_HScroll = 2131427590;
                    GridHeader_KeyValues = 2131427591;
                    GridHeader_Sort = 2131427592;
                    GridHeader_Sort_Down = 2131427603;
                    GridHeader_Sort_Up = 2131427602;
                    GridHeader_Txt_Content = 2131427593;
                    GridRow_Entity = 2131427595;
                    GridRow_HScroll = 2131427596;
                    GridRow_KeyValues = 2131427597;
                    GridRow_Lyt_Row = 2131427594;
                    Grid_EntityLayout = 2131427555;
                    Grid_HScroll = 2131427586;
                    Grid_KeyValuesLayout = 2131427556;
                    Grid_List = 2131427557;
                    Grid_List1 = 2131427566;
                    Grid_List2 = 2131427570;
                    Grid_List3 = 2131427574;
                    Grid_List4 = 2131427578;
                    Grid_List_Icon1 = 2131427563;
                    Grid_List_Icon2 = 2131427564;
                    Grid_List_Label1 = 2131427567;
                    Grid_List_Label2 = 2131427571;
                    Grid_List_Label3 = 2131427575;
                    Grid_List_Label4 = 2131427579;
                    Grid_List_Seperator1 = 2131427568;
                    Grid_List_Seperator2 = 2131427572;
                    Grid_List_Seperator3 = 2131427576;
                    Grid_List_Seperator4 = 2131427580;
                    Grid_List_Title = 2131427565;
                    Grid_List_Value1 = 2131427569;
                    Grid_List_Value2 = 2131427573;
                    Grid_List_Value3 = 2131427577;
                    Grid_List_Value4 = 2131427581;
                    Grid_Table = 2131427587;
                    Grid_TableWidth = 2131427588;
                    Grid_Txt_Entity_Header = 2131427582;
                    InputDialog_Date_Button1 = 2131427612;
                    InputDialog_Date_Button2 = 2131427611;
                    InputDialog_Date_ButtonPanel = 2131427610;
                    InputDialog_Date_ContentPanel = 2131427607;
                    InputDialog_Date_DatePickerCalendar = 2131427609;
                    InputDialog_Date_DatePickerSpinner = 2131427608;
                    InputDialog_Date_Icon = 2131427605;
                    InputDialog_Date_NextButton = 2131427616;
                    InputDialog_Date_PreviousButton = 2131427615;
                    InputDialog_Date_Title = 2131427606;
                    InputDialog_Date_TitleTemplate = 2131427604;
                    InputDialog_NumericV2_Button1 = 2131427641;
                    InputDialog_NumericV2_Button2 = 2131427640;
                    InputDialog_NumericV2_ButtonPanel = 2131427639;
                    InputDialog_NumericV2_ContentPanel = 2131427633;
                    InputDialog_NumericV2_EditText = 2131427636;
                    InputDialog_NumericV2_Error = 2131427638;
                    InputDialog_NumericV2_Icon = 2131427631;
                    InputDialog_NumericV2_PostUnit = 2131427637;
                    InputDialog_NumericV2_PreUnit = 2131427635;
                    InputDialog_NumericV2_Title = 2131427632;
                    InputDialog_NumericV2_TitleTemplate = 2131427630;
                    InputDialog_Time_Button1 = 2131427661;
                    InputDialog_Time_Button2 = 2131427660;
                    InputDialog_Time_ButtonPanel = 2131427659;
                    InputDialog_Time_ContentPanel = 2131427613;
                    InputDialog_Time_Icon = 2131427657;
                    InputDialog_Time_TimePicker = 2131427614;
                    InputDialog_Time_Title = 2131427658;
                    InputDialog_Time_TitleTemplate = 2131427656;
                    KeyInfoReorder_ListView = 2131427808;
                    KeyInfo_Menu_Reorder = 2131427346;
                    KeyInfo_Menu_ShowHideAdvanced = 2131427347;
                    KeyInfosReorder_Save = 2131427360;
                    KeyInfosSelect_Save = 2131427359;
                    LeftMenu_ListView = 2131427663;
                    LeftMenu_ProgressBar = 2131427671;
                    List_Grid = 2131427562;
                    List_Header_Txt = 2131427687;
                    List_KeyValues = 2131427585;
                    Lyt_ChangeLogDetail_Header = 2131427494;
                    META = 2131427395;
                    Menu_Cancel = 2131427362;
                    Menu_Save = 2131427361;
                    ObjectInputDialog_Button1 = 2131427651;
                    ObjectInputDialog_Button2 = 2131427650;
                    ObjectInputDialog_ButtonPanel = 2131427649;
                    ObjectInputDialog_ContentPanel = 2131427645;
                    ObjectInputDialog_Icon = 2131427643;
                    ObjectInputDialog_InputPanel_Lyt = 2131427646;
                    ObjectInputDialog_InputPanel_RecyclerView = 2131427647;
                    ObjectInputDialog_ProgressBar = 2131427648;
                    ObjectInputDialog_Title = 2131427644;
                    ObjectInputDialog_TitleTemplate = 2131427642;
                    PluginVersionRow_Lyt = 2131427763;
                    PluginVersionRow_Txt_Content = 2131427765;
                    PluginVersionRow_Txt_Title = 2131427764;
                    PluginVersion_ListView = 2131427766;
                    PolicyLanguageRow_Txt_Title = 2131427767;
                    PolicyLanguage_ListView = 2131427768;
                    PolicyLanguage_WebView = 2131427769;
                    ProfileEditor_Lyt_Scroll = 2131427770;
                    ProfileEditor_Menu_Save = 2131427349;
                    ProfileSelector_Menu_Add = 2131427348;
                    ProgressBar = 2131427492;
                    PropertyDetailRow_Icon = 2131427805;
                    PropertyDetailRow_Icon_Required = 2131427803;
                    PropertyErrorRow_Txt = 2131427802;
                    PropertyRow_Lyt = 2131427804;
                    PropertyRow_Txt_Content = 2131427807;
                    PropertyRow_Txt_Title = 2131427806;
                    ReorderKeyInfoListRow_Img = 2131427810;
                    ReorderKeyInfoListRow_Txt_Name = 2131427809;
                    RichedObjErrorRow_Txt = 2131427815;
                    RichedObjRow_Lyt = 2131427817;
                    RichedObjRow_Txt_Content = 2131427820;
                    RichedObjRow_Txt_Title = 2131427819;
                    RichedObjectDetailRow_Icon = 2131427818;
                    RichedObjectDetailRow_Icon_Required = 2131427816;
                    RightMenuListRow_Img_Expand = 2131427828;
                    RightMenuListRow_Img_Location = 2131427827;
                    RightMenuListRow_Lyt = 2131427826;
                    RightMenuListRow_Txt_Location = 2131427829;
                    RightMenu_ListView = 2131427821;
                    RightMenu_MultipleList_Header = 2131427822;
                    SGH_GridHeader = 2131427584;
                    SHIFT = 2131427396;
                    SYM = 2131427397;
                    Save_Input = 2131427358;
                    ScrollView = 2131427634;
                    ServiceAccessRemote_Layout = 2131427840;
                    ServiceAccessRemote_ProgressBar = 2131427843;
                    ServiceAccessRemote_RemoteView = 2131427841;
                    ServiceAccessRemote_Txt_NoImage = 2131427842;
                    ServiceAccessRemote_WebView = 2131427848;
                    ServiceAccessRemote_lbl_message = 2131427836;
                    ServiceAccessRemote_lbl_password = 2131427838;
                    ServiceAccessRemote_lyt = 2131427837;
                    ServiceAccessRemote_txt_password = 2131427839;
                    ServiceAccessWebViewLayout = 2131427847;
                    ServiceAccess_ControllerName = 2131427835;
                    ServiceAccess_List = 2131427844;
                    ServiceAccess_ProgressBar = 2131427846;
                    ServiceAccess_Txt_NoController = 2131427845;
                    SetInput_Compound_Lyt = 2131427489;
                    Setting_AlarmTone = 2131427353;
                    Setting_AutoLogout = 2131427356;
                    Setting_Bluetooth = 2131427357;
                    Setting_Language = 2131427351;
                    Setting_List = 2131427852;
                    Setting_PingRate = 2131427354;
                    Setting_RefreshRate = 2131427352;
                    Setting_ResponseTimeout = 2131427355;
                    SowMultiEditDetail_ListView = 2131427718;
                    SowMultiEditDetail_ProgressBar = 2131427720;
                    SowMultiEditDetail_Txt_Description = 2131427719;
                    SurveyDetail_Menu_SelectKV = 2131427345;
                    SurveySummary_Menu_SelectKV = 2131427344;
                    Txt_FarmName = 2131427350;
                    aboutImageCopy = 2131427469;
                    aboutLayout = 2131427466;
                    aboutQrcodeDescription = 2131427471;
                    aboutRecyclerView = 2131427475;
                    aboutheader = 2131427467;
                    aboutvalue = 2131427468;
                    action0 = 2131427729;
                    action_bar = 2131427451;
                    action_bar_activity_content = 2131427329;
                    action_bar_back_image = 2131427478;
                    action_bar_button_group = 2131427481;
                    action_bar_container = 2131427450;
                    action_bar_control_group = 2131427484;
                    action_bar_icon = 2131427479;
                    action_bar_icon_group = 2131427476;
                    action_bar_indicator_image = 2131427477;
                    action_bar_right_indicator_image = 2131427485;
                    action_bar_root = 2131427446;
                    action_bar_spinner = 2131427330;
                    action_bar_subtitle = 2131427418;
                    action_bar_title = 2131427417;
                    action_bar_title_group = 2131427480;
                    action_bar_txt_edit = 2131427483;
                    action_bar_txt_title = 2131427482;
                    action_container = 2131427726;
                    action_context_bar = 2131427452;
                    action_divider = 2131427733;
                    action_image = 2131427727;
                    action_menu_divider = 2131427331;
                    action_menu_presenter = 2131427332;
                    action_mode_bar = 2131427448;
                    action_mode_bar_stub = 2131427447;
                    action_mode_close_button = 2131427419;
                    action_text = 2131427728;
                    actions = 2131427742;
                    activity_chooser_view_content = 2131427420;
                    add = 2131427386;
                    adjust_height = 2131427363;
                    adjust_width = 2131427364;
                    alertTitle = 2131427439;
                    always = 2131427398;
                    async = 2131427405;
                    auto = 2131427369;
                    beginning = 2131427389;
                    blocking = 2131427406;
                    bottom = 2131427403;
                    btnDate = 2131427515;
                    btnDateFrom = 2131427530;
                    btnDateTo = 2131427533;
                    btnLess = 2131427745;
                    btnMore = 2131427750;
                    btnTime = 2131427516;
                    btnTimeFrom = 2131427531;
                    btnTimeTo = 2131427534;
                    btnTimeZone = 2131427518;
                    btnToggle = 2131427490;
                    buttonPanel = 2131427426;
                    camerasurface = 2131427784;
                    cancel_action = 2131427730;
                    caption = 2131427692;
                    checkbox = 2131427442;
                    chk = 2131427691;
                    chronometer = 2131427738;
                    collapseActionView = 2131427399;
                    contentPanel = 2131427429;
                    content_frame = 2131427510;
                    custom = 2131427436;
                    customPanel = 2131427435;
                    dark = 2131427370;
                    decor_content_parent = 2131427449;
                    default_activity_button = 2131427423;
                    description = 2131427757;
                    descriptionContainer = 2131427689;
                    dialog_permission_button1 = 2131427550;
                    dialog_permission_button2 = 2131427549;
                    dialog_permission_button_panel = 2131427548;
                    dialog_permission_content_panel = 2131427546;
                    dialog_permission_icon = 2131427544;
                    dialog_permission_title = 2131427545;
                    dialog_permission_title_template = 2131427543;
                    dialog_permission_txt_description = 2131427547;
                    disableHome = 2131427375;
                    edit_query = 2131427453;
                    end = 2131427390;
                    end_padder = 2131427744;
                    expand_activities_button = 2131427421;
                    expanded_menu = 2131427441;
                    forever = 2131427407;
                    fullscreen = 2131427411;
                    grid = 2131427504;
                    home = 2131427333;
                    homeAsUp = 2131427376;
                    horizontal = 2131427413;
                    horizontalRule = 2131427526;
                    icon = 2131427425;
                    icon_group = 2131427743;
                    icon_only = 2131427366;
                    ifRoom = 2131427400;
                    image = 2131427422;
                    imgLayout = 2131427811;
                    imgQrCode = 2131427470;
                    info = 2131427739;
                    infoContainer = 2131427688;
                    inputdialog_enum_row_caption = 2131427628;
                    inputdialog_enum_row_layout = 2131427626;
                    inputdialog_enum_row_subcaption = 2131427629;
                    inputdialog_enum_row_tick = 2131427627;
                    inputdialog_object_row_caption = 2131427654;
                    inputdialog_object_row_layout = 2131427652;
                    inputdialog_object_row_subcaption = 2131427655;
                    inputdialog_object_row_tick = 2131427653;
                    italic = 2131427408;
                    item_touch_helper_previous_elevation = 2131427328;
                    keyinfos_select_overflow_menu_chk_select = 2131427662;
                    label = 2131427690;
                    left = 2131427409;
                    leftSpacer = 2131427759;
                    left_menu_counter_container = 2131427666;
                    left_menu_counter_text = 2131427667;
                    left_menu_icon = 2131427664;
                    left_menu_img_farm_icon = 2131427668;
                    left_menu_text = 2131427665;
                    left_menu_txt_connection_state = 2131427670;
                    left_menu_txt_farm_name = 2131427669;
                    light = 2131427371;
                    line1 = 2131427338;
                    line3 = 2131427339;
                    linearLayout1 = 2131427790;
                    linearLayout2 = 2131427793;
                    list = 2131427551;
                    listMode = 2131427372;
                    list_edit_row_boolean_desc = 2131427674;
                    list_edit_row_boolean_status = 2131427672;
                    list_edit_row_boolean_switch = 2131427675;
                    list_edit_row_boolean_title = 2131427673;
                    list_edit_row_default_Lyt = 2131427677;
                    list_edit_row_default_imgright = 2131427678;
                    list_edit_row_default_maintext = 2131427680;
                    list_edit_row_default_status = 2131427676;
                    list_edit_row_default_title = 2131427679;
                    list_edit_row_string_imgright = 2131427686;
                    list_edit_row_string_lyt = 2131427682;
                    list_edit_row_string_status = 2131427681;
                    list_edit_row_string_text = 2131427684;
                    list_edit_row_string_text_display = 2131427685;
                    list_edit_row_string_title = 2131427683;
                    list_item = 2131427424;
                    location_tree_progressbar = 2131427695;
                    location_tree_recycler = 2131427694;
                    location_tree_selection_row_Img_Expand = 2131427698;
                    location_tree_selection_row_img_expand = 2131427700;
                    location_tree_selection_row_img_location = 2131427697;
                    location_tree_selection_row_lyt = 2131427696;
                    location_tree_selection_row_txt_location = 2131427699;
                    login_bg_top_panel = 2131427705;
                    login_btn_login = 2131427713;
                    login_img_logo = 2131427706;
                    login_lbl_error = 2131427714;
                    login_lbl_eula1 = 2131427701;
                    login_lbl_eula2 = 2131427702;
                    login_lbl_eula3 = 2131427703;
                    login_lbl_password = 2131427711;
                    login_lbl_server = 2131427707;
                    login_lbl_username = 2131427709;
                    login_lbl_version = 2131427715;
                    login_lyt_form = 2131427704;
                    login_txt_password = 2131427712;
                    login_txt_server = 2131427708;
                    login_txt_username = 2131427710;
                    logoLayout = 2131427473;
                    margin = 2131427412;
                    maxInfoContainer = 2131427523;
                    maxMinContainer = 2131427751;
                    media_actions = 2131427732;
                    menu_frame_left = 2131427716;
                    menu_frame_right = 2131427717;
                    message = 2131427853;
                    middle = 2131427391;
                    minInfoContainer = 2131427520;
                    more = 2131427812;
                    multieditdetail_btn_setforall = 2131427721;
                    multieditdetail_img_edit = 2131427724;
                    multieditdetail_img_setforall = 2131427722;
                    multieditdetail_listview = 2131427725;
                    multieditdetail_txt_setforall = 2131427723;
                    multiply = 2131427381;
                    never = 2131427401;
                    none = 2131427365;
                    normal = 2131427373;
                    notification_background = 2131427741;
                    notification_main_column = 2131427735;
                    notification_main_column_container = 2131427734;
                    offlineContainer = 2131427486;
                    parentPanel = 2131427428;
                    password_input_btn_cancel = 2131427760;
                    password_input_btn_ok = 2131427761;
                    password_input_txt_password = 2131427758;
                    profile_editor_chk_saveauthentication = 2131427777;
                    profile_editor_lbl_displayname = 2131427772;
                    profile_editor_lbl_option = 2131427776;
                    profile_editor_lbl_password = 2131427781;
                    profile_editor_lbl_profile = 2131427771;
                    profile_editor_lbl_server = 2131427774;
                    profile_editor_lbl_username = 2131427779;
                    profile_editor_lyt_credentials = 2131427778;
                    profile_editor_txt_displayname = 2131427773;
                    profile_editor_txt_password = 2131427782;
                    profile_editor_txt_server = 2131427775;
                    profile_editor_txt_username = 2131427780;
                    profile_selector_btn_delete = 2131427797;
                    profile_selector_btn_edit = 2131427799;
                    profile_selector_lbl_noprofiles = 2131427786;
                    profile_selector_line_1 = 2131427798;
                    profile_selector_line_2 = 2131427800;
                    profile_selector_list = 2131427785;
                    profile_selector_radio_selection = 2131427801;
                    progress_circular = 2131427334;
                    progress_horizontal = 2131427335;
                    progressbar = 2131427512;
                    qrFrameLayout = 2131427783;
                    radio = 2131427444;
                    recycler_view = 2131427509;
                    richedobjectactivity_progressbar = 2131427814;
                    richedobjectactivity_recyclerview = 2131427813;
                    right = 2131427410;
                    rightSpacer = 2131427762;
                    right_icon = 2131427740;
                    right_menu_options_icon = 2131427830;
                    right_menu_row_compoundview1 = 2131427834;
                    right_menu_row_compoundview_lyt = 2131427833;
                    right_menu_row_icon = 2131427832;
                    right_menu_row_left_icon = 2131427823;
                    right_menu_row_right_icon = 2131427825;
                    right_menu_row_text = 2131427824;
                    right_menu_text = 2131427831;
                    right_side = 2131427736;
                    screen = 2131427382;
                    scrollIndicatorDown = 2131427434;
                    scrollIndicatorUp = 2131427430;
                    scrollView = 2131427431;
                    search_badge = 2131427455;
                    search_bar = 2131427454;
                    search_button = 2131427456;
                    search_close_btn = 2131427461;
                    search_edit_frame = 2131427457;
                    search_go_btn = 2131427463;
                    search_mag_icon = 2131427458;
                    search_plate = 2131427459;
                    search_src_text = 2131427460;
                    search_voice_btn = 2131427464;
                    select_dialog_listview = 2131427465;
                    selected_view = 2131427343;
                    separatorLine = 2131427472;
                    setting_row_compoundview1 = 2131427851;
                    setting_row_text1 = 2131427849;
                    setting_row_text2 = 2131427850;
                    shortcut = 2131427443;
                    showCustom = 2131427377;
                    showHome = 2131427378;
                    showTitle = 2131427379;
                    sliderContainer = 2131427752;
                    sliderValue = 2131427753;
                    spacer = 2131427427;
                    split_action_bar = 2131427336;
                    splitter = 2131427561;
                    src_atop = 2131427383;
                    src_in = 2131427384;
                    src_over = 2131427385;
                    standard = 2131427367;
                    status_bar_latest_event_content = 2131427731;
                    subcaption = 2131427693;
                    submenuarrow = 2131427445;
                    submit_area = 2131427462;
                    tabMode = 2131427374;
                    test_lyt = 2131427583;
                    text = 2131427340;
                    text1 = 2131427511;
                    text2 = 2131427341;
                    textSpacerNoButtons = 2131427433;
                    textSpacerNoTitle = 2131427432;
                    textView1 = 2131427787;
                    textView2 = 2131427788;
                    textView3 = 2131427789;
                    textView4 = 2131427791;
                    textView5 = 2131427794;
                    textView6 = 2131427796;
                    textView7 = 2131427792;
                    textView8 = 2131427795;
                    time = 2131427737;
                    timeZoneContainer = 2131427517;
                    timeZoneDiffContainer = 2131427513;
                    title = 2131427342;
                    titleDividerNoCustom = 2131427440;
                    title_template = 2131427438;
                    toast_left_icon = 2131427854;
                    toast_text = 2131427855;
                    top = 2131427404;
                    topPanel = 2131427437;
                    triangle = 2131427415;
                    txtCurrentValue = 2131427528;
                    txtCurrentValueFrom = 2131427536;
                    txtCurrentValueTo = 2131427538;
                    txtDefaultValue = 2131427756;
                    txtDescription = 2131427491;
                    txtEnd = 2131427537;
                    txtEntryValue = 2131427527;
                    txtLabel = 2131427488;
                    txtLabelFrom = 2131427529;
                    txtLabelTo = 2131427532;
                    txtMax = 2131427524;
                    txtMaxInfo = 2131427525;
                    txtMaxInfoContainerMax = 2131427755;
                    txtMin = 2131427521;
                    txtMinInfo = 2131427522;
                    txtMinInfoContainerMin = 2131427754;
                    txtOffline = 2131427487;
                    txtPostUnit = 2131427749;
                    txtPreUnit = 2131427747;
                    txtStart = 2131427535;
                    txtTimeZone = 2131427514;
                    txtValue = 2131427748;
                    txtValueContainer = 2131427746;
                    txtWarning = 2131427519;
                    underline = 2131427416;
                    uniform = 2131427387;
                    up = 2131427337;
                    useLogo = 2131427380;
                    vertical = 2131427414;
                    wide = 2131427368;
                    withText = 2131427402;
                    wizard_btn_next = 2131427859;
                    wizard_btn_previous = 2131427858;
                    wizard_footer = 2131427856;
                    wizard_progress = 2131427857;
                    wrap_content = 2131427388;
                    global::Android.Runtime.ResourceIdManager.UpdateIdValues();
                }
                
                private Id() {
                }
            }
            
            public class Integer {
                
                public static int abc_config_activityDefaultDur;
                
                public static int abc_config_activityShortDur;
                
                public static int cancel_button_image_alpha;
                
                public static int config_tooltipAnimTime;
                
                public static int default_circle_indicator_orientation;
                
                public static int default_title_indicator_footer_indicator_style;
                
                public static int google_play_services_version;
                
                public static int status_bar_notification_info_maxnum;
                
                static Integer() {
                    abc_config_activityDefaultDur = 2131165185;
                    abc_config_activityShortDur = 2131165186;
                    cancel_button_image_alpha = 2131165187;
                    config_tooltipAnimTime = 2131165188;
                    default_circle_indicator_orientation = 2131165190;
                    default_title_indicator_footer_indicator_style = 2131165191;
                    google_play_services_version = 2131165184;
                    status_bar_notification_info_maxnum = 2131165189;
                    global::Android.Runtime.ResourceIdManager.UpdateIdValues();
                }
                
                private Integer() {
                }
            }
            
            public partial class Layout {
                
                public static int abc_action_bar_title_item;
                
                public static int abc_action_bar_up_container;
                
                public static int abc_action_bar_view_list_nav_layout;
                
                public static int abc_action_menu_item_layout;
                
                public static int abc_action_menu_layout;
                
                public static int abc_action_mode_bar;
                
                public static int abc_action_mode_close_item_material;
                
                public static int abc_activity_chooser_view;
                
                public static int abc_activity_chooser_view_list_item;
                
                public static int abc_alert_dialog_button_bar_material;
                
                public static int abc_alert_dialog_material;
                
                public static int abc_alert_dialog_title_material;
                
                public static int abc_dialog_title_material;
                
                public static int abc_expanded_menu_layout;
                
                public static int abc_list_menu_item_checkbox;
                
                public static int abc_list_menu_item_icon;
                
                public static int abc_list_menu_item_layout;
                
                public static int abc_list_menu_item_radio;
                
                public static int abc_popup_menu_header_item_layout;
                
                public static int abc_popup_menu_item_layout;
                
                public static int abc_screen_content_include;
                
                public static int abc_screen_simple;
                
                public static int abc_screen_simple_overlay_action_mode;
                
                public static int abc_screen_toolbar;
                
                public static int abc_search_dropdown_item_icons_2line;
                
                public static int abc_search_view;
                
                public static int abc_select_dialog_material;
                
                public static int about_detail;
                
                public static int about_view;
                
                public static int app_title_bar;
                
                public static int boolean_input_fragment;
                
                public static int change_log_detail_page_view;
                
                public static int change_log_detail_view;
                
                public static int change_log_summary_remove_view;
                
                public static int change_log_view;
                
                public static int changelog_object_detail_list_row;
                
                public static int common_recyclerview;
                
                public static int compound_view;
                
                public static int content_frame;
                
                public static int d_list_header;
                
                public static int d_list_simple_double_row;
                
                public static int d_list_simple_single_row;
                
                public static int d_simple_list_fragment;
                
                public static int date_time_input_fragment;
                
                public static int date_time_range_input_fragment;
                
                public static int detail_page_group;
                
                public static int detail_page_single;
                
                public static int dialog_permission;
                
                public static int glist;
                
                public static int glist2_header;
                
                public static int glist2_row;
                
                public static int glist2_text_cell;
                
                public static int glist_fragment;
                
                public static int glist_row;
                
                public static int grid;
                
                public static int grid2;
                
                public static int grid2_header;
                
                public static int grid2_header_cell;
                
                public static int grid2_row;
                
                public static int grid2_text_cell;
                
                public static int grid_cell;
                
                public static int grid_entity_cell;
                
                public static int grid_header;
                
                public static int grid_header_cell;
                
                public static int grid_row;
                
                public static int grid_view_fragment;
                
                public static int inputdialog_date;
                
                public static int inputdialog_datetime;
                
                public static int inputdialog_enum;
                
                public static int inputdialog_enum_row;
                
                public static int inputdialog_numericv2;
                
                public static int inputdialog_object;
                
                public static int inputdialog_object_row;
                
                public static int inputdialog_time;
                
                public static int keyinfos_select_overflow_menu;
                
                public static int left_menu;
                
                public static int left_menu_item;
                
                public static int left_menu_item_divider;
                
                public static int left_menu_row_connection;
                
                public static int left_menu_row_other;
                
                public static int left_menu_row_plugin;
                
                public static int list_edit_row_boolean;
                
                public static int list_edit_row_default;
                
                public static int list_edit_row_string;
                
                public static int list_header_row;
                
                public static int list_input_fragment;
                
                public static int list_item;
                
                public static int list_item_divider;
                
                public static int list_item_multiple;
                
                public static int location_tree_selection_fragment;
                
                public static int location_tree_selection_row;
                
                public static int login_toc_confirmation_view;
                
                public static int login_view;
                
                public static int menu_frame_left;
                
                public static int menu_frame_right;
                
                public static int multi_edit_detail_page_group;
                
                public static int multi_edit_detail_page_single;
                
                public static int notification_action;
                
                public static int notification_action_tombstone;
                
                public static int notification_media_action;
                
                public static int notification_media_cancel_action;
                
                public static int notification_template_big_media;
                
                public static int notification_template_big_media_custom;
                
                public static int notification_template_big_media_narrow;
                
                public static int notification_template_big_media_narrow_custom;
                
                public static int notification_template_custom_big;
                
                public static int notification_template_icon_group;
                
                public static int notification_template_lines_media;
                
                public static int notification_template_media;
                
                public static int notification_template_media_custom;
                
                public static int notification_template_part_chronometer;
                
                public static int notification_template_part_time;
                
                public static int numeric_input_fragment;
                
                public static int object_list_input_fragment;
                
                public static int object_list_row;
                
                public static int password_input_view;
                
                public static int plugin_version_row_view;
                
                public static int plugin_version_view;
                
                public static int policy_language_row_view;
                
                public static int policy_language_view;
                
                public static int policy_view;
                
                public static int profile_editor;
                
                public static int profile_editor_camera;
                
                public static int profile_selector;
                
                public static int profile_selector_empty_help_dialog;
                
                public static int profile_selector_empty_help_dialog_bd;
                
                public static int profile_selector_list_row;
                
                public static int property_detail_error_list_row;
                
                public static int property_detail_list_row;
                
                public static int property_reorder_fragment;
                
                public static int property_reorder_list_row;
                
                public static int property_selection_fragment;
                
                public static int property_selection_list_row;
                
                public static int riched_object_activity;
                
                public static int riched_object_detail_error_list_row;
                
                public static int riched_object_detail_list_row;
                
                public static int right_menu;
                
                public static int right_menu_header_row;
                
                public static int right_menu_list_row;
                
                public static int right_menu_locations_list_expandable_row;
                
                public static int right_menu_locations_list_row;
                
                public static int right_menu_new;
                
                public static int right_menu_options_list_row;
                
                public static int right_menu_toggle_list_row;
                
                public static int select_dialog_item_material;
                
                public static int select_dialog_multichoice_material;
                
                public static int select_dialog_singlechoice_material;
                
                public static int serviceaccess_list_row;
                
                public static int serviceaccess_password_view;
                
                public static int serviceaccess_remote_view;
                
                public static int serviceaccess_view;
                
                public static int serviceaccess_webview;
                
                public static int setting_list_row_toggle_switch;
                
                public static int setting_list_row_twoline;
                
                public static int setting_view;
                
                public static int string_input_fragment;
                
                public static int support_simple_spinner_dropdown_item;
                
                public static int tooltip;
                
                public static int vpi__tab;
                
                public static int widget_toast;
                
                public static int wizard_wrapper_view;
            }
        }
    }
#pragma warning restore 1591
