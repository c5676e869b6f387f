#pragma warning disable 1591

namespace VELSANIA.Plugins.Alarm.UI
{
public partial class Resource {
    
    public partial class Id {
        
        public static int ALT;
        
        public static int About_Img_Logo;
        
        public static int AlarmAckPin_lbl_message;
        
        public static int AlarmAckPin_lbl_pin;
        
        public static int AlarmAckPin_lyt;
        
        public static int AlarmAckPin_txt_pin;
        
        public static int AlarmDetail_Btn_Acknowledge;
        
        public static int AlarmDetail_Img_Category;
        
        public static int AlarmDetail_Img_Category_Label;
        
        public static int AlarmDetail_Img_Type;
        
        public static int AlarmDetail_Img_Type_Label;
        
        public static int AlarmDetail_Pager;
        
        public static int AlarmDetail_ProgressBar;
        
        public static int AlarmDetail_ScrollView;
        
        public static int AlarmDetail_Txt_Category;
        
        public static int AlarmDetail_Txt_CurrentAlarmCount;
        
        public static int AlarmDetail_Txt_Description;
        
        public static int AlarmDetail_Txt_Description_Label;
        
        public static int AlarmDetail_Txt_Location;
        
        public static int AlarmDetail_Txt_Location_Label;
        
        public static int AlarmDetail_Txt_Name;
        
        public static int AlarmDetail_Txt_Name_Label;
        
        public static int AlarmDetail_Txt_NextAlarm;
        
        public static int AlarmDetail_Txt_PrevAlarm;
        
        public static int AlarmDetail_Txt_Time;
        
        public static int AlarmDetail_Txt_Time_Label;
        
        public static int AlarmDetail_Txt_Type;
        
        public static int AlarmDetail_first_row;
        
        public static int AlarmDetail_second_row;
        
        public static int AlarmMultiAckListRow_Img_Check;
        
        public static int AlarmMultiAckListRow_Img_Type;
        
        public static int AlarmMultiAckListRow_Txt_Description;
        
        public static int AlarmMultiAckListRow_Txt_Hyphen;
        
        public static int AlarmMultiAckListRow_Txt_Location;
        
        public static int AlarmMultiAckListRow_Txt_Name;
        
        public static int AlarmMultiAck_Btn_Acknowledge;
        
        public static int AlarmMultiAck_List;
        
        public static int AlarmMultiAck_ProgressBar;
        
        public static int AlarmMultiAck_Txt_AlarmCount;
        
        public static int AlarmSummaryListRow_Img_Type;
        
        public static int AlarmSummaryListRow_Txt_Description;
        
        public static int AlarmSummaryListRow_Txt_Hyphen;
        
        public static int AlarmSummaryListRow_Txt_Location;
        
        public static int AlarmSummaryListRow_Txt_Name;
        
        public static int AlarmSummary_Lbl_LastUpdated;
        
        public static int AlarmSummary_List;
        
        public static int AlarmSummary_ProgressBar;
        
        public static int AlarmSummary_Txt_AlarmCount;
        
        public static int CTRL;
        
        public static int ChangeLogDetail_ListView;
        
        public static int ChangeLogDetail_Pager;
        
        public static int ChangeLogDetail_PagerBlocker;
        
        public static int ChangeLogDetail_ProgressBar;
        
        public static int ChangeLogDetail_Txt_CurrentObjCount;
        
        public static int ChangeLogDetail_Txt_LastUpdated;
        
        public static int ChangeLogDetail_Txt_NextObj;
        
        public static int ChangeLogDetail_Txt_PrevObj;
        
        public static int ChangeLogObjectRow_Lyt;
        
        public static int ChangeLogObjectRow_Txt_Content;
        
        public static int ChangeLogObjectRow_Txt_Title;
        
        public static int ChangeLogSummaryRemove_ListView;
        
        public static int ChangeLogSummaryRemove_ProgressBar;
        
        public static int ChangeLogSummary_ProgressBar;
        
        public static int Dashboard_AlarmDetail_Pager;
        
        public static int Dashboard_AlarmDetail_ProgressBar;
        
        public static int Dashboard_AlarmDetail_Txt_CurrentAlarmCount;
        
        public static int Dashboard_AlarmDetail_Txt_NextAlarm;
        
        public static int Dashboard_AlarmDetail_Txt_PrevAlarm;
        
        public static int Detail_ListView;
        
        public static int Detail_ProgressBar;
        
        public static int Detail_Txt_Description;
        
        public static int Detail_Txt_LastUpdated;
        
        public static int EnumInputDialog_Button1;
        
        public static int EnumInputDialog_Button2;
        
        public static int EnumInputDialog_ButtonPanel;
        
        public static int EnumInputDialog_ContentPanel;
        
        public static int EnumInputDialog_Icon;
        
        public static int EnumInputDialog_InputPanel_RecyclerView;
        
        public static int EnumInputDialog_ProgressBar;
        
        public static int EnumInputDialog_Title;
        
        public static int EnumInputDialog_TitleTemplate;

        public static int FUNCTION;

        public static int GListHeaderCell_Icon;
        
        public static int GListHeaderCell_Value;

        public static int GListRow_Lyt_Row;
        
        public static int GListTextCell_Label;
        
        public static int GListTextCell_Seperator;
        
        public static int GListTextCell_Value;

        public static int GridCell_Img1;
        
        public static int GridCell_Img2;
        
        public static int GridCell_Txt_Content;
        
        public static int GridCell_Txt_EntityName;

        public static int GridHeader_Entity;
        
        public static int GridHeader_HScroll;
        
        public static int GridHeader_KeyValues;
        
        public static int GridHeader_Sort;
        
        public static int GridHeader_Sort_Down;
        
        public static int GridHeader_Sort_Up;
        
        public static int GridHeader_Txt_Content;
        
        public static int GridRow_Entity;
        
        public static int GridRow_HScroll;
        
        public static int GridRow_KeyValues;
        
        public static int GridRow_Lyt_Row;
        
        public static int Grid_EntityLayout;
        
        public static int Grid_HScroll;
        
        public static int Grid_KeyValuesLayout;
        
        public static int Grid_List;
        
        public static int Grid_List1;
        
        public static int Grid_List2;
        
        public static int Grid_List3;
        
        public static int Grid_List4;
        
        public static int Grid_List_Icon1;
        
        public static int Grid_List_Icon2;
        
        public static int Grid_List_Label1;
        
        public static int Grid_List_Label2;
        
        public static int Grid_List_Label3;
        
        public static int Grid_List_Label4;
        
        public static int Grid_List_Seperator1;
        
        public static int Grid_List_Seperator2;
        
        public static int Grid_List_Seperator3;
        
        public static int Grid_List_Seperator4;
        
        public static int Grid_List_Title;
        
        public static int Grid_List_Value1;
        
        public static int Grid_List_Value2;
        
        public static int Grid_List_Value3;
        
        public static int Grid_List_Value4;
        
        public static int Grid_Table;
        
        public static int Grid_TableWidth;
        
        public static int Grid_Txt_Entity_Header;
        
        public static int InputDialog_Date_Button1;
        
        public static int InputDialog_Date_Button2;
        
        public static int InputDialog_Date_ButtonPanel;
        
        public static int InputDialog_Date_ContentPanel;
        
        public static int InputDialog_Date_DatePickerCalendar;
        
        public static int InputDialog_Date_DatePickerSpinner;
        
        public static int InputDialog_Date_Icon;
        
        public static int InputDialog_Date_NextButton;
        
        public static int InputDialog_Date_PreviousButton;
        
        public static int InputDialog_Date_Title;
        
        public static int InputDialog_Date_TitleTemplate;
        
        public static int InputDialog_NumericV2_Button1;
        
        public static int InputDialog_NumericV2_Button2;
        
        public static int InputDialog_NumericV2_ButtonPanel;
        
        public static int InputDialog_NumericV2_ContentPanel;
        
        public static int InputDialog_NumericV2_EditText;
        
        public static int InputDialog_NumericV2_Error;
        
        public static int InputDialog_NumericV2_Icon;
        
        public static int InputDialog_NumericV2_PostUnit;
        
        public static int InputDialog_NumericV2_PreUnit;
        
        public static int InputDialog_NumericV2_Title;
        
        public static int InputDialog_NumericV2_TitleTemplate;
        
        public static int InputDialog_Time_Button1;
        
        public static int InputDialog_Time_Button2;
        
        public static int InputDialog_Time_ButtonPanel;
        
        public static int InputDialog_Time_ContentPanel;
        
        public static int InputDialog_Time_Icon;
        
        public static int InputDialog_Time_TimePicker;
        
        public static int InputDialog_Time_Title;
        
        public static int InputDialog_Time_TitleTemplate;
        
        public static int KeyInfoReorder_ListView;
        
        public static int KeyInfo_Menu_Reorder;
        
        public static int KeyInfo_Menu_ShowHideAdvanced;
        
        public static int KeyInfosReorder_Save;
        
        public static int KeyInfosSelect_Save;
        
        public static int LeftMenu_ListView;
        
        public static int LeftMenu_ProgressBar;
        
        public static int List_Grid;
        
        public static int List_Header_Txt;
        
        public static int List_KeyValues;
        
        public static int Lyt_AlarmDetail_Header;
        
        public static int Lyt_ChangeLogDetail_Header;
        
        public static int Lyt_Dashboard_AlarmDetail_Header;
        
        public static int META;
        
        public static int Menu_Cancel;
        
        public static int Menu_Save;
        
        public static int ObjectInputDialog_Button1;
        
        public static int ObjectInputDialog_Button2;
        
        public static int ObjectInputDialog_ButtonPanel;
        
        public static int ObjectInputDialog_ContentPanel;
        
        public static int ObjectInputDialog_Icon;
        
        public static int ObjectInputDialog_InputPanel_Lyt;
        
        public static int ObjectInputDialog_InputPanel_RecyclerView;
        
        public static int ObjectInputDialog_ProgressBar;
        
        public static int ObjectInputDialog_Title;
        
        public static int ObjectInputDialog_TitleTemplate;
        
        public static int PluginVersionRow_Lyt;
        
        public static int PluginVersionRow_Txt_Content;
        
        public static int PluginVersionRow_Txt_Title;
        
        public static int PluginVersion_ListView;
        
        public static int PolicyLanguageRow_Txt_Title;
        
        public static int PolicyLanguage_ListView;
        
        public static int PolicyLanguage_WebView;
        
        public static int ProfileEditor_Lyt_Scroll;
        
        public static int ProfileEditor_Menu_Save;
        
        public static int ProfileSelector_Menu_Add;
        
        public static int ProgressBar;
        
        public static int PropertyDetailRow_Icon;
        
        public static int PropertyDetailRow_Icon_Required;
        
        public static int PropertyErrorRow_Txt;
        
        public static int PropertyRow_Lyt;
        
        public static int PropertyRow_Txt_Content;
        
        public static int PropertyRow_Txt_Title;
        
        public static int ReorderKeyInfoListRow_Img;
        
        public static int ReorderKeyInfoListRow_Txt_Name;
        
        public static int RichedObjErrorRow_Txt;
        
        public static int RichedObjRow_Lyt;
        
        public static int RichedObjRow_Txt_Content;
        
        public static int RichedObjRow_Txt_Title;
        
        public static int RichedObjectDetailRow_Icon;
        
        public static int RichedObjectDetailRow_Icon_Required;
        
        public static int RightMenuListRow_Img_Expand;
        
        public static int RightMenuListRow_Img_Location;
        
        public static int RightMenuListRow_Lyt;
        
        public static int RightMenuListRow_Txt_Location;
        
        public static int RightMenu_ListView;
        
        public static int RightMenu_MultipleList_Header;
        
        public static int SGH_GridHeader;
        
        public static int SHIFT;
        
        public static int SYM;
        
        public static int Save_Input;
        
        public static int ScrollView;
        
        public static int SetInput_Compound_Lyt;
        
        public static int Setting_AlarmTone;
        
        public static int Setting_AutoLogout;
        
        public static int Setting_Bluetooth;
        
        public static int Setting_Language;
        
        public static int Setting_List;
        
        public static int Setting_PingRate;
        
        public static int Setting_RefreshRate;
        
        public static int Setting_ResponseTimeout;
        
        public static int SowMultiEditDetail_ListView;
        
        public static int SowMultiEditDetail_ProgressBar;
        
        public static int SowMultiEditDetail_Txt_Description;
        
        public static int SurveyDetail_Menu_SelectKV;
        
        public static int SurveySummary_Menu_SelectKV;
        
        public static int Txt_FarmName;
        
        public static int aboutImageCopy;
        
        public static int aboutLayout;
        
        public static int aboutQrcodeDescription;
        
        public static int aboutRecyclerView;
        
        public static int aboutheader;
        
        public static int aboutvalue;
        
        public static int action0;
        
        public static int action_bar;
        
        public static int action_bar_activity_content;
        
        public static int action_bar_back_image;
        
        public static int action_bar_button_group;
        
        public static int action_bar_container;
        
        public static int action_bar_control_group;
        
        public static int action_bar_icon;
        
        public static int action_bar_icon_group;
        
        public static int action_bar_indicator_image;
        
        public static int action_bar_right_indicator_image;
        
        public static int action_bar_root;
        
        public static int action_bar_spinner;
        
        public static int action_bar_subtitle;
        
        public static int action_bar_title;
        
        public static int action_bar_title_group;
        
        public static int action_bar_txt_edit;
        
        public static int action_bar_txt_title;
        
        public static int action_container;
        
        public static int action_context_bar;
        
        public static int action_divider;
        
        public static int action_image;
        
        public static int action_menu_divider;
        
        public static int action_menu_presenter;
        
        public static int action_mode_bar;
        
        public static int action_mode_bar_stub;
        
        public static int action_mode_close_button;
        
        public static int action_text;
        
        public static int actions;
        
        public static int activity_chooser_view_content;
        
        public static int add;
        
        public static int adjust_height;
        
        public static int adjust_width;
        
        public static int alertTitle;
        
        public static int always;
        
        public static int async;
        
        public static int auto;
        
        public static int beginning;
        
        public static int blocking;
        
        public static int bottom;
        
        public static int btnDate;
        
        public static int btnDateFrom;
        
        public static int btnDateTo;
        
        public static int btnLess;
        
        public static int btnMore;
        
        public static int btnTime;
        
        public static int btnTimeFrom;
        
        public static int btnTimeTo;
        
        public static int btnTimeZone;
        
        public static int btnToggle;
        
        public static int buttonPanel;

        public static int camerasurface;
        
        public static int cancel_action;
        
        public static int caption;
        
        public static int checkbox;
        
        public static int chk;
        
        public static int chronometer;
        
        public static int collapseActionView;
        
        public static int contentPanel;
        
        public static int content_frame;
        
        public static int custom;

        public static int customPanel;
        
        public static int dark;
        
        public static int decor_content_parent;
        
        public static int default_activity_button;
        
        public static int description;
        
        public static int descriptionContainer;
        
        public static int dialog_permission_button1;
        
        public static int dialog_permission_button2;
        
        public static int dialog_permission_button_panel;
        
        public static int dialog_permission_content_panel;
        
        public static int dialog_permission_icon;
        
        public static int dialog_permission_title;
        
        public static int dialog_permission_title_template;
        
        public static int dialog_permission_txt_description;
        
        public static int disableHome;
        
        public static int edit_query;
        
        public static int end;
        
        public static int end_padder;
        
        public static int expand_activities_button;
        
        public static int expanded_menu;
        
        public static int forever;

        public static int fullscreen;
        
        public static int grid;
        
        public static int home;
        
        public static int homeAsUp;
        
        public static int horizontal;
        
        public static int horizontalRule;
        
        public static int icon;
        
        public static int icon_group;
        
        public static int icon_only;

        public static int ifRoom;
        
        public static int image;
        
        public static int imgLayout;
        
        public static int imgQrCode;
        
        public static int info;
        
        public static int infoContainer;
        
        public static int inputdialog_enum_row_caption;
        
        public static int inputdialog_enum_row_layout;
        
        public static int inputdialog_enum_row_subcaption;
        
        public static int inputdialog_enum_row_tick;
        
        public static int inputdialog_object_row_caption;
        
        public static int inputdialog_object_row_layout;
        
        public static int inputdialog_object_row_subcaption;
        
        public static int inputdialog_object_row_tick;
        
        public static int italic;
        
        public static int item_touch_helper_previous_elevation;
        
        public static int keyinfos_select_overflow_menu_chk_select;
        
        public static int label;
        
        public static int left;
        
        public static int leftSpacer;
        
        public static int left_menu_counter_container;
        
        public static int left_menu_counter_text;
        
        public static int left_menu_icon;
        
        public static int left_menu_img_farm_icon;
        
        public static int left_menu_text;
        
        public static int left_menu_txt_connection_state;
        
        public static int left_menu_txt_farm_name;
        
        public static int light;
        
        public static int line1;
        
        public static int line3;
        
        public static int linearLayout1;
        
        public static int linearLayout2;
        
        public static int list;
        
        public static int listMode;
        
        public static int list_edit_row_boolean_desc;
        
        public static int list_edit_row_boolean_status;
        
        public static int list_edit_row_boolean_switch;
        
        public static int list_edit_row_boolean_title;
        
        public static int list_edit_row_default_Lyt;
        
        public static int list_edit_row_default_imgright;
        
        public static int list_edit_row_default_maintext;
        
        public static int list_edit_row_default_status;
        
        public static int list_edit_row_default_title;
        
        public static int list_edit_row_string_imgright;
        
        public static int list_edit_row_string_lyt;
        
        public static int list_edit_row_string_status;
        
        public static int list_edit_row_string_text;
        
        public static int list_edit_row_string_text_display;
        
        public static int list_edit_row_string_title;
        
        public static int list_item;

        public static int location_tree_progressbar;
        
        public static int location_tree_recycler;
        
        public static int location_tree_selection_row_Img_Expand;
        
        public static int location_tree_selection_row_img_expand;
        
        public static int location_tree_selection_row_img_location;
        
        public static int location_tree_selection_row_lyt;
        
        public static int location_tree_selection_row_txt_location;

        public static int login_bg_top_panel;
        
        public static int login_btn_login;
        
        public static int login_img_logo;
        
        public static int login_lbl_error;
        
        public static int login_lbl_eula1;
        
        public static int login_lbl_eula2;
        
        public static int login_lbl_eula3;
        
        public static int login_lbl_password;
        
        public static int login_lbl_server;
        
        public static int login_lbl_username;
        
        public static int login_lbl_version;
        
        public static int login_lyt_form;
        
        public static int login_txt_password;
        
        public static int login_txt_server;
        
        public static int login_txt_username;
        
        public static int logoLayout;
        
        public static int margin;
        
        public static int maxInfoContainer;
        
        public static int maxMinContainer;
        
        public static int media_actions;
        
        public static int menu_frame_left;
        
        public static int menu_frame_right;
        
        public static int message;
        
        public static int middle;
        
        public static int minInfoContainer;
        
        public static int more;
        
        public static int multieditdetail_btn_setforall;
        
        public static int multieditdetail_img_edit;
        
        public static int multieditdetail_img_setforall;
        
        public static int multieditdetail_listview;
        
        public static int multieditdetail_txt_setforall;
        
        public static int multiply;
        
        public static int never;
        
        public static int none;
        
        public static int normal;
        
        public static int notification_background;
        
        public static int notification_main_column;
        
        public static int notification_main_column_container;
        
        public static int offlineContainer;
        
        public static int parentPanel;
        
        public static int password_input_btn_cancel;
        
        public static int password_input_btn_ok;
        
        public static int password_input_txt_password;
        
        public static int profile_editor_chk_saveauthentication;
        
        public static int profile_editor_lbl_displayname;
        
        public static int profile_editor_lbl_option;
        
        public static int profile_editor_lbl_password;
        
        public static int profile_editor_lbl_profile;
        
        public static int profile_editor_lbl_server;
        
        public static int profile_editor_lbl_username;
        
        public static int profile_editor_lyt_credentials;
        
        public static int profile_editor_txt_displayname;
        
        public static int profile_editor_txt_password;
        
        public static int profile_editor_txt_server;
        
        public static int profile_editor_txt_username;
        
        public static int profile_selector_btn_delete;
        
        public static int profile_selector_btn_edit;
        
        public static int profile_selector_lbl_noprofiles;
        
        public static int profile_selector_line_1;
        
        public static int profile_selector_line_2;
        
        public static int profile_selector_list;
        
        public static int profile_selector_radio_selection;
        
        public static int progress_circular;
        
        public static int progress_horizontal;
        
        public static int progressbar;
        
        public static int qrFrameLayout;
        
        public static int radio;
        
        public static int recycler_view;
        
        public static int richedobjectactivity_progressbar;
        
        public static int richedobjectactivity_recyclerview;
        
        public static int right;
        
        public static int rightSpacer;
        
        public static int right_icon;
        
        public static int right_menu_options_icon;
        
        public static int right_menu_row_compoundview1;
        
        public static int right_menu_row_compoundview_lyt;
        
        public static int right_menu_row_icon;
        
        public static int right_menu_row_left_icon;
        
        public static int right_menu_row_right_icon;
        
        public static int right_menu_row_text;
        
        public static int right_menu_text;
        
        public static int right_side;
        
        public static int screen;
        
        public static int scrollIndicatorDown;
        
        public static int scrollIndicatorUp;
        
        public static int scrollView;
        
        public static int search_badge;
        
        public static int search_bar;
        
        public static int search_button;
        
        public static int search_close_btn;
        
        public static int search_edit_frame;
        
        public static int search_go_btn;
        
        public static int search_mag_icon;
        
        public static int search_plate;
        
        public static int search_src_text;
        
        public static int search_voice_btn;
        
        public static int select_dialog_listview;
        
        public static int selected_view;
        
        public static int separatorLine;
        
        public static int setting_row_compoundview1;
        
        public static int setting_row_text1;
        
        public static int setting_row_text2;
        
        public static int shortcut;
        
        public static int showCustom;
        
        public static int showHome;
        
        public static int showTitle;
        
        public static int sliderContainer;
        
        public static int sliderValue;
        
        public static int spacer;
        
        public static int split_action_bar;
        
        public static int splitter;
        
        public static int src_atop;
        
        public static int src_in;
        
        public static int src_over;
        
        public static int standard;
        
        public static int status_bar_latest_event_content;
        
        public static int subcaption;
        
        public static int submenuarrow;
        
        public static int submit_area;
        
        public static int tabMode;
        
        public static int test_lyt;

        public static int text;
        
        public static int text1;
        
        public static int text2;
        
        public static int textSpacerNoButtons;
        
        public static int textSpacerNoTitle;
        
        public static int textView1;
        
        public static int textView2;
        
        public static int textView3;
        
        public static int textView4;
        
        public static int textView5;
        
        public static int textView6;
        
        public static int textView7;
        
        public static int textView8;
        
        public static int time;
        
        public static int timeZoneContainer;
        
        public static int timeZoneDiffContainer;
        
        public static int title;

        public static int titleDividerNoCustom;
        
        public static int title_template;
        
        public static int toast_left_icon;
        
        public static int toast_text;
        
        public static int top;

        public static int topPanel;
        
        public static int triangle;
        
        public static int txtCurrentValue;
        
        public static int txtCurrentValueFrom;
        
        public static int txtCurrentValueTo;
        
        public static int txtDefaultValue;
        
        public static int txtDescription;
        
        public static int txtEnd;
        
        public static int txtEntryValue;
        
        public static int txtLabel;
        
        public static int txtLabelFrom;
        
        public static int txtLabelTo;
        
        public static int txtMax;
        
        public static int txtMaxInfo;
        
        public static int txtMaxInfoContainerMax;
        
        public static int txtMin;
        
        public static int txtMinInfo;
        
        public static int txtMinInfoContainerMin;
        
        public static int txtOffline;
        
        public static int txtPostUnit;
        
        public static int txtPreUnit;
        
        public static int txtStart;
        
        public static int txtTimeZone;
        
        public static int txtValue;
        
        public static int txtValueContainer;
        
        public static int txtWarning;
        
        public static int underline;
        
        public static int uniform;
        
        public static int up;
        
        public static int useLogo;
        
        public static int vertical;
        
        public static int wide;
        
        public static int withText;
        
        public static int wizard_btn_next;
        
        public static int wizard_btn_previous;
        
        public static int wizard_footer;
        
        public static int wizard_progress;
        
        public static int wrap_content;
    }
}
}
#pragma warning restore 1591
