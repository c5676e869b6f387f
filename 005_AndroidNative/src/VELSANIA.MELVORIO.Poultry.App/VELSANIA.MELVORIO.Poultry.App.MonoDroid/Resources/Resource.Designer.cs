#pragma warning disable 1591

namespace VELSANIA {
	public partial class Resource {

		public partial class Id {
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}

		public partial class Integer {
			
			public const int abc_config_activityDefaultDur = 2131230721;
			
			public const int abc_config_activityShortDur = 2131230722;
			
			public const int cancel_button_image_alpha = 2131230723;
			
			public const int config_tooltipAnimTime = 2131230724;
			
			public const int default_circle_indicator_orientation = 2131230726;
			
			public const int default_title_indicator_footer_indicator_style = 2131230727;
			
			public const int google_play_services_version = 2131230720;
			
			public const int status_bar_notification_info_maxnum = 2131230725;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}

		public partial class Layout {
			
			public const int abc_action_bar_title_item = 2130968576;
			
			public const int abc_action_bar_up_container = 2130968577;
			
			public const int abc_action_bar_view_list_nav_layout = 2130968578;
			
			public const int abc_action_menu_item_layout = 2130968579;
			
			public const int abc_action_menu_layout = 2130968580;
			
			public const int abc_action_mode_bar = 2130968581;
			
			public const int abc_action_mode_close_item_material = 2130968582;
			
			public const int abc_activity_chooser_view = 2130968583;
			
			public const int abc_activity_chooser_view_list_item = 2130968584;
			
			public const int abc_alert_dialog_button_bar_material = 2130968585;
			
			public const int abc_alert_dialog_material = 2130968586;
			
			public const int abc_alert_dialog_title_material = 2130968587;
			
			public const int abc_dialog_title_material = 2130968588;
			
			public const int abc_expanded_menu_layout = 2130968589;
			
			public const int abc_list_menu_item_checkbox = 2130968590;
			
			public const int abc_list_menu_item_icon = 2130968591;
			
			public const int abc_list_menu_item_layout = 2130968592;
			
			public const int abc_list_menu_item_radio = 2130968593;
			
			public const int abc_popup_menu_header_item_layout = 2130968594;
			
			public const int abc_popup_menu_item_layout = 2130968595;
			
			public const int abc_screen_content_include = 2130968596;
			
			public const int abc_screen_simple = 2130968597;
			
			public const int abc_screen_simple_overlay_action_mode = 2130968598;
			
			public const int abc_screen_toolbar = 2130968599;
			
			public const int abc_search_dropdown_item_icons_2line = 2130968600;
			
			public const int abc_search_view = 2130968601;
			
			public const int abc_select_dialog_material = 2130968602;
			
			public const int about_detail = 2130968603;
			
			public const int about_view = 2130968604;
			
			public const int alarm_ack_pin_view = 2130968605;
			
			public const int alarm_dashboard_detail_view = 2130968606;
			
			public const int alarm_detail_flip_page = 2130968607;
			
			public const int alarm_detail_view = 2130968608;
			
			public const int alarm_multi_ack_list_row = 2130968609;
			
			public const int alarm_multi_ack_view = 2130968610;
			
			public const int alarm_summary_list_row = 2130968611;
			
			public const int alarm_summary_view = 2130968612;
			
			public const int app_title_bar = 2130968613;
			
			public const int boolean_input_fragment = 2130968614;
			
			public const int breeder_detail_cell = 2130968615;
			
			public const int breeder_detail_flip_page = 2130968616;
			
			public const int breeder_detail_list_row = 2130968617;
			
			public const int breeder_detail_row = 2130968618;
			
			public const int breeder_detail_view = 2130968619;
			
			public const int breeder_main_list_row = 2130968620;
			
			public const int breeder_main_view = 2130968621;
			
			public const int breeder_right_menu_showadvanced = 2130968622;
			
			public const int broiler_detail_cell = 2130968623;
			
			public const int broiler_detail_flip_page = 2130968624;
			
			public const int broiler_detail_list_row = 2130968625;
			
			public const int broiler_detail_row = 2130968626;
			
			public const int broiler_detail_view = 2130968627;
			
			public const int broiler_main_list_row = 2130968628;
			
			public const int broiler_main_view = 2130968629;
			
			public const int broiler_right_menu_showadvanced = 2130968630;
			
			public const int change_log_detail_page_view = 2130968631;
			
			public const int change_log_detail_view = 2130968632;
			
			public const int change_log_summary_remove_view = 2130968633;
			
			public const int change_log_view = 2130968634;
			
			public const int changelog_object_detail_list_row = 2130968635;
			
			public const int climate_detail_cell = 2130968636;
			
			public const int climate_detail_flip_page = 2130968637;
			
			public const int climate_detail_list_row = 2130968638;
			
			public const int climate_detail_row = 2130968639;
			
			public const int climate_detail_view = 2130968640;
			
			public const int climate_main_list_row = 2130968641;
			
			public const int climate_main_view = 2130968642;
			
			public const int climate_right_menu_showadvanced = 2130968643;
			
			public const int common_recyclerview = 2130968644;
			
			public const int compound_view = 2130968645;
			
			public const int content_frame = 2130968646;
			
			public const int d_list_header = 2130968647;
			
			public const int d_list_simple_double_row = 2130968648;
			
			public const int d_list_simple_single_row = 2130968649;
			
			public const int d_simple_list_fragment = 2130968650;
			
			public const int dashboard_reg_detail_row = 2130968651;
			
			public const int dashboard_reg_detail_view = 2130968652;
			
			public const int dashboard_reg_summary_row = 2130968653;
			
			public const int dashboard_reg_summary_view = 2130968654;
			
			public const int date_time_input_fragment = 2130968655;
			
			public const int date_time_range_input_fragment = 2130968656;
			
			public const int detail_page_group = 2130968657;
			
			public const int detail_page_single = 2130968658;
			
			public const int dialog_permission = 2130968659;
			
			public const int glist = 2130968660;
			
			public const int glist2_header = 2130968661;
			
			public const int glist2_row = 2130968662;
			
			public const int glist2_text_cell = 2130968663;
			
			public const int glist_fragment = 2130968664;
			
			public const int glist_row = 2130968665;
			
			public const int grid = 2130968666;
			
			public const int grid2 = 2130968667;
			
			public const int grid2_header = 2130968668;
			
			public const int grid2_header_cell = 2130968669;
			
			public const int grid2_row = 2130968670;
			
			public const int grid2_text_cell = 2130968671;
			
			public const int grid_cell = 2130968672;
			
			public const int grid_entity_cell = 2130968673;
			
			public const int grid_header = 2130968674;
			
			public const int grid_header_cell = 2130968675;
			
			public const int grid_row = 2130968676;
			
			public const int grid_view_fragment = 2130968677;
			
			public const int history_flip_page = 2130968678;
			
			public const int history_interval_batch_view = 2130968679;
			
			public const int history_interval_date_view = 2130968680;
			
			public const int history_interval_view = 2130968681;
			
			public const int history_legend_row = 2130968682;
			
			public const int history_right_menu_legend_list_row = 2130968683;
			
			public const int history_view = 2130968684;
			
			public const int hockeyapp_activity_expiry_info = 2130968685;
			
			public const int hockeyapp_activity_feedback = 2130968686;
			
			public const int hockeyapp_activity_login = 2130968687;
			
			public const int hockeyapp_fragment_update = 2130968688;
			
			public const int hockeyapp_view_feedback_message = 2130968689;
			
			public const int inputdialog_date = 2130968690;
			
			public const int inputdialog_datetime = 2130968691;
			
			public const int inputdialog_enum = 2130968692;
			
			public const int inputdialog_enum_row = 2130968693;
			
			public const int inputdialog_numericv2 = 2130968694;
			
			public const int inputdialog_object = 2130968695;
			
			public const int inputdialog_object_row = 2130968696;
			
			public const int inputdialog_time = 2130968697;
			
			public const int key_info_list_overflow_menu = 2130968698;
			
			public const int key_info_list_row = 2130968699;
			
			public const int key_info_list_view = 2130968700;
			
			public const int key_info_reorder_list = 2130968701;
			
			public const int key_info_reorder_list_row = 2130968702;
			
			public const int key_info_right_menu = 2130968703;
			
			public const int keyinfos_select_overflow_menu = 2130968704;
			
			public const int layer_detail_cell = 2130968705;
			
			public const int layer_detail_flip_page = 2130968706;
			
			public const int layer_detail_list_row = 2130968707;
			
			public const int layer_detail_row = 2130968708;
			
			public const int layer_detail_view = 2130968709;
			
			public const int layer_main_list_row = 2130968710;
			
			public const int layer_main_view = 2130968711;
			
			public const int layer_right_menu_showadvanced = 2130968712;
			
			public const int left_menu = 2130968713;
			
			public const int left_menu_item = 2130968714;
			
			public const int left_menu_item_divider = 2130968715;
			
			public const int left_menu_row_connection = 2130968716;
			
			public const int left_menu_row_other = 2130968717;
			
			public const int left_menu_row_plugin = 2130968718;
			
			public const int list_edit_row_boolean = 2130968719;
			
			public const int list_edit_row_default = 2130968720;
			
			public const int list_edit_row_string = 2130968721;
			
			public const int list_header_row = 2130968722;
			
			public const int list_input_fragment = 2130968723;
			
			public const int list_item = 2130968724;
			
			public const int list_item_divider = 2130968725;
			
			public const int list_item_multiple = 2130968726;
			
			public const int location_tree_selection_fragment = 2130968727;
			
			public const int location_tree_selection_row = 2130968728;
			
			public const int login_toc_confirmation_view = 2130968729;
			
			public const int login_view = 2130968730;
			
			public const int manuredrying_detail_cell = 2130968731;
			
			public const int manuredrying_detail_flip_page = 2130968732;
			
			public const int manuredrying_detail_list_row = 2130968733;
			
			public const int manuredrying_detail_row = 2130968734;
			
			public const int manuredrying_detail_view = 2130968735;
			
			public const int manuredrying_main_list_row = 2130968736;
			
			public const int manuredrying_main_view = 2130968737;
			
			public const int manuredrying_right_menu_showadvanced = 2130968738;
			
			public const int menu_frame_left = 2130968739;
			
			public const int menu_frame_right = 2130968740;
			
			public const int multi_edit_detail_page_group = 2130968741;
			
			public const int multi_edit_detail_page_single = 2130968742;
			
			public const int notification_action = 2130968743;
			
			public const int notification_action_tombstone = 2130968744;
			
			public const int notification_media_action = 2130968745;
			
			public const int notification_media_cancel_action = 2130968746;
			
			public const int notification_template_big_media = 2130968747;
			
			public const int notification_template_big_media_custom = 2130968748;
			
			public const int notification_template_big_media_narrow = 2130968749;
			
			public const int notification_template_big_media_narrow_custom = 2130968750;
			
			public const int notification_template_custom_big = 2130968751;
			
			public const int notification_template_icon_group = 2130968752;
			
			public const int notification_template_lines_media = 2130968753;
			
			public const int notification_template_media = 2130968754;
			
			public const int notification_template_media_custom = 2130968755;
			
			public const int notification_template_part_chronometer = 2130968756;
			
			public const int notification_template_part_time = 2130968757;
			
			public const int numeric_input_fragment = 2130968758;
			
			public const int object_list_input_fragment = 2130968759;
			
			public const int object_list_row = 2130968760;
			
			public const int password_input_view = 2130968761;
			
			public const int pig_detail_cell = 2130968762;
			
			public const int pig_detail_flip_page = 2130968763;
			
			public const int pig_detail_list_row = 2130968764;
			
			public const int pig_detail_row = 2130968765;
			
			public const int pig_detail_view = 2130968766;
			
			public const int pig_main_list_row = 2130968767;
			
			public const int pig_main_view = 2130968768;
			
			public const int pig_right_menu_showadvanced = 2130968769;
			
			public const int plugin_version_row_view = 2130968770;
			
			public const int plugin_version_view = 2130968771;
			
			public const int policy_language_row_view = 2130968772;
			
			public const int policy_language_view = 2130968773;
			
			public const int policy_view = 2130968774;
			
			public const int profile_editor = 2130968775;
			
			public const int profile_editor_camera = 2130968776;
			
			public const int profile_selector = 2130968777;
			
			public const int profile_selector_empty_help_dialog = 2130968778;
			
			public const int profile_selector_empty_help_dialog_bd = 2130968779;
			
			public const int profile_selector_list_row = 2130968780;
			
			public const int property_detail_error_list_row = 2130968781;
			
			public const int property_detail_list_row = 2130968782;
			
			public const int property_reorder_fragment = 2130968783;
			
			public const int property_reorder_list_row = 2130968784;
			
			public const int property_selection_fragment = 2130968785;
			
			public const int property_selection_list_row = 2130968786;
			
			public const int registration_addedit_view = 2130968787;
			
			public const int registration_info = 2130968788;
			
			public const int registration_infolist = 2130968789;
			
			public const int registration_list = 2130968790;
			
			public const int registration_view = 2130968791;
			
			public const int riched_object_activity = 2130968792;
			
			public const int riched_object_detail_error_list_row = 2130968793;
			
			public const int riched_object_detail_list_row = 2130968794;
			
			public const int right_menu = 2130968795;
			
			public const int right_menu_header_row = 2130968796;
			
			public const int right_menu_list_row = 2130968797;
			
			public const int right_menu_locations_list_expandable_row = 2130968798;
			
			public const int right_menu_locations_list_row = 2130968799;
			
			public const int right_menu_new = 2130968800;
			
			public const int right_menu_options_list_row = 2130968801;
			
			public const int right_menu_toggle_list_row = 2130968802;
			
			public const int select_dialog_item_material = 2130968803;
			
			public const int select_dialog_multichoice_material = 2130968804;
			
			public const int select_dialog_singlechoice_material = 2130968805;
			
			public const int serviceaccess_list_row = 2130968806;
			
			public const int serviceaccess_password_view = 2130968807;
			
			public const int serviceaccess_remote_view = 2130968808;
			
			public const int serviceaccess_view = 2130968809;
			
			public const int serviceaccess_webview = 2130968810;
			
			public const int setting_list_row_toggle_switch = 2130968811;
			
			public const int setting_list_row_twoline = 2130968812;
			
			public const int setting_view = 2130968813;
			
			public const int string_input_fragment = 2130968814;
			
			public const int support_simple_spinner_dropdown_item = 2130968815;
			
			public const int survey_camera_list_row = 2130968816;
			
			public const int survey_detail_alarm_card = 2130968817;
			
			public const int survey_detail_alarm_view = 2130968818;
			
			public const int survey_detail_cell = 2130968819;
			
			public const int survey_detail_dashboard_view = 2130968820;
			
			public const int survey_detail_flip_page = 2130968821;
			
			public const int survey_detail_row = 2130968822;
			
			public const int survey_detail_search_view = 2130968823;
			
			public const int survey_detail_view = 2130968824;
			
			public const int survey_detail_widget = 2130968825;
			
			public const int survey_detail_widget_extra_card = 2130968826;
			
			public const int survey_detail_widget_extra_view = 2130968827;
			
			public const int survey_detail_widget_view = 2130968828;
			
			public const int survey_grid = 2130968829;
			
			public const int survey_grid_cell = 2130968830;
			
			public const int survey_grid_header = 2130968831;
			
			public const int survey_grid_header_cell = 2130968832;
			
			public const int survey_grid_location_cell = 2130968833;
			
			public const int survey_grid_row = 2130968834;
			
			public const int survey_search_autocompletelistview = 2130968835;
			
			public const int survey_search_available_card = 2130968836;
			
			public const int survey_search_available_view = 2130968837;
			
			public const int survey_search_selected_view = 2130968838;
			
			public const int survey_summary_view = 2130968839;
			
			public const int tooltip = 2130968840;
			
			public const int vpi__tab = 2130968841;
			
			public const int widget_toast = 2130968842;
			
			public const int wizard_wrapper_view = 2130968843;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}

		public partial class Mipmap {
			
			public const int ic_launcher = 2130903040;
			
			public const int ic_launcher_round = 2130903041;
			
			static Mipmap() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap() {
			}
		}

		public partial class Raw {
			
			public const int new_alarm = 2131099648;
			
			static Raw() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw() {
			}
		}

		public partial class String {
			
			public const int abc_action_bar_home_description = 2131165209;
			
			public const int abc_action_bar_home_description_format = 2131165210;
			
			public const int abc_action_bar_home_subtitle_description_format = 2131165211;
			
			public const int abc_action_bar_up_description = 2131165212;
			
			public const int abc_action_menu_overflow_description = 2131165213;
			
			public const int abc_action_mode_done = 2131165214;
			
			public const int abc_activity_chooser_view_see_all = 2131165215;
			
			public const int abc_activitychooserview_choose_application = 2131165216;
			
			public const int abc_capital_off = 2131165217;
			
			public const int abc_capital_on = 2131165218;
			
			public const int abc_font_family_body_1_material = 2131165230;
			
			public const int abc_font_family_body_2_material = 2131165231;
			
			public const int abc_font_family_button_material = 2131165232;
			
			public const int abc_font_family_caption_material = 2131165233;
			
			public const int abc_font_family_display_1_material = 2131165234;
			
			public const int abc_font_family_display_2_material = 2131165235;
			
			public const int abc_font_family_display_3_material = 2131165236;
			
			public const int abc_font_family_display_4_material = 2131165237;
			
			public const int abc_font_family_headline_material = 2131165238;
			
			public const int abc_font_family_menu_material = 2131165239;
			
			public const int abc_font_family_subhead_material = 2131165240;
			
			public const int abc_font_family_title_material = 2131165241;
			
			public const int abc_search_hint = 2131165219;
			
			public const int abc_searchview_description_clear = 2131165220;
			
			public const int abc_searchview_description_query = 2131165221;
			
			public const int abc_searchview_description_search = 2131165222;
			
			public const int abc_searchview_description_submit = 2131165223;
			
			public const int abc_searchview_description_voice = 2131165224;
			
			public const int abc_shareactionprovider_share_with = 2131165225;
			
			public const int abc_shareactionprovider_share_with_application = 2131165226;
			
			public const int abc_toolbar_collapse_description = 2131165227;
			
			public const int app_name = 2131165329;
			
			public const int common_google_play_services_enable_button = 2131165192;
			
			public const int common_google_play_services_enable_text = 2131165193;
			
			public const int common_google_play_services_enable_title = 2131165194;
			
			public const int common_google_play_services_install_button = 2131165195;
			
			public const int common_google_play_services_install_text = 2131165196;
			
			public const int common_google_play_services_install_title = 2131165197;
			
			public const int common_google_play_services_notification_ticker = 2131165198;
			
			public const int common_google_play_services_unknown_issue = 2131165191;
			
			public const int common_google_play_services_unsupported_text = 2131165199;
			
			public const int common_google_play_services_update_button = 2131165200;
			
			public const int common_google_play_services_update_text = 2131165201;
			
			public const int common_google_play_services_update_title = 2131165202;
			
			public const int common_google_play_services_updating_text = 2131165203;
			
			public const int common_google_play_services_wear_update_text = 2131165204;
			
			public const int common_open_on_phone = 2131165205;
			
			public const int common_signin_button_text = 2131165206;
			
			public const int common_signin_button_text_long = 2131165207;
			
			public const int default_web_client_id = 2131165186;
			
			public const int fcm_fallback_notification_channel_label = 2131165208;
			
			public const int firebase_database_url = 2131165187;
			
			public const int gcm_defaultSenderId = 2131165184;
			
			public const int google_api_key = 2131165188;
			
			public const int google_app_id = 2131165185;
			
			public const int google_crash_reporting_api_key = 2131165189;
			
			public const int google_storage_bucket = 2131165190;
			
			public const int hockeyapp_crash_dialog_app_name_fallback = 2131165243;
			
			public const int hockeyapp_crash_dialog_message = 2131165244;
			
			public const int hockeyapp_crash_dialog_negative_button = 2131165245;
			
			public const int hockeyapp_crash_dialog_neutral_button = 2131165246;
			
			public const int hockeyapp_crash_dialog_positive_button = 2131165247;
			
			public const int hockeyapp_crash_dialog_title = 2131165248;
			
			public const int hockeyapp_dialog_error_message = 2131165249;
			
			public const int hockeyapp_dialog_error_title = 2131165250;
			
			public const int hockeyapp_dialog_positive_button = 2131165251;
			
			public const int hockeyapp_download_failed_dialog_message = 2131165252;
			
			public const int hockeyapp_download_failed_dialog_negative_button = 2131165253;
			
			public const int hockeyapp_download_failed_dialog_positive_button = 2131165254;
			
			public const int hockeyapp_download_failed_dialog_title = 2131165255;
			
			public const int hockeyapp_error_install_form_unknown_sources_disabled = 2131165256;
			
			public const int hockeyapp_error_no_external_storage_permission = 2131165257;
			
			public const int hockeyapp_error_no_network_message = 2131165258;
			
			public const int hockeyapp_expiry_info_text = 2131165259;
			
			public const int hockeyapp_expiry_info_title = 2131165260;
			
			public const int hockeyapp_feedback_attach_file = 2131165261;
			
			public const int hockeyapp_feedback_attach_picture = 2131165262;
			
			public const int hockeyapp_feedback_attachment_added = 2131165263;
			
			public const int hockeyapp_feedback_attachment_button_text = 2131165264;
			
			public const int hockeyapp_feedback_attachment_error = 2131165265;
			
			public const int hockeyapp_feedback_attachment_loading = 2131165266;
			
			public const int hockeyapp_feedback_attachment_remove_description = 2131165267;
			
			public const int hockeyapp_feedback_attachment_removed = 2131165268;
			
			public const int hockeyapp_feedback_email_hint = 2131165269;
			
			public const int hockeyapp_feedback_email_hint_required = 2131165270;
			
			public const int hockeyapp_feedback_fetching_feedback_text = 2131165271;
			
			public const int hockeyapp_feedback_last_updated_text = 2131165272;
			
			public const int hockeyapp_feedback_max_attachments_allowed = 2131165273;
			
			public const int hockeyapp_feedback_message_hint = 2131165274;
			
			public const int hockeyapp_feedback_message_hint_required = 2131165275;
			
			public const int hockeyapp_feedback_name_hint = 2131165276;
			
			public const int hockeyapp_feedback_name_hint_required = 2131165277;
			
			public const int hockeyapp_feedback_new_answer_notification_message = 2131165278;
			
			public const int hockeyapp_feedback_notification_channel = 2131165327;
			
			public const int hockeyapp_feedback_notification_title = 2131165279;
			
			public const int hockeyapp_feedback_refresh_button_text = 2131165280;
			
			public const int hockeyapp_feedback_response_button_text = 2131165281;
			
			public const int hockeyapp_feedback_screenshot_fail = 2131165282;
			
			public const int hockeyapp_feedback_screenshot_notification_message = 2131165283;
			
			public const int hockeyapp_feedback_select_file = 2131165284;
			
			public const int hockeyapp_feedback_select_picture = 2131165285;
			
			public const int hockeyapp_feedback_send_button_text = 2131165286;
			
			public const int hockeyapp_feedback_send_generic_error = 2131165287;
			
			public const int hockeyapp_feedback_send_network_error = 2131165288;
			
			public const int hockeyapp_feedback_sending_feedback_text = 2131165289;
			
			public const int hockeyapp_feedback_sent_toast = 2131165290;
			
			public const int hockeyapp_feedback_subject_hint = 2131165291;
			
			public const int hockeyapp_feedback_subject_hint_required = 2131165292;
			
			public const int hockeyapp_feedback_title = 2131165293;
			
			public const int hockeyapp_feedback_validate_email_empty = 2131165294;
			
			public const int hockeyapp_feedback_validate_email_error = 2131165295;
			
			public const int hockeyapp_feedback_validate_name_error = 2131165296;
			
			public const int hockeyapp_feedback_validate_subject_error = 2131165297;
			
			public const int hockeyapp_feedback_validate_text_error = 2131165298;
			
			public const int hockeyapp_login_email_hint_required = 2131165299;
			
			public const int hockeyapp_login_headline_text = 2131165300;
			
			public const int hockeyapp_login_headline_text_email_only = 2131165301;
			
			public const int hockeyapp_login_login_button_text = 2131165302;
			
			public const int hockeyapp_login_missing_credentials_toast = 2131165303;
			
			public const int hockeyapp_login_password_hint_required = 2131165304;
			
			public const int hockeyapp_paint_dialog_message = 2131165305;
			
			public const int hockeyapp_paint_dialog_negative_button = 2131165306;
			
			public const int hockeyapp_paint_dialog_neutral_button = 2131165307;
			
			public const int hockeyapp_paint_dialog_positive_button = 2131165308;
			
			public const int hockeyapp_paint_indicator_toast = 2131165309;
			
			public const int hockeyapp_paint_menu_clear = 2131165310;
			
			public const int hockeyapp_paint_menu_save = 2131165311;
			
			public const int hockeyapp_paint_menu_undo = 2131165312;
			
			public const int hockeyapp_update_already_installed = 2131165313;
			
			public const int hockeyapp_update_button = 2131165314;
			
			public const int hockeyapp_update_dialog_message = 2131165315;
			
			public const int hockeyapp_update_dialog_negative_button = 2131165316;
			
			public const int hockeyapp_update_dialog_positive_button = 2131165317;
			
			public const int hockeyapp_update_dialog_title = 2131165318;
			
			public const int hockeyapp_update_loading = 2131165319;
			
			public const int hockeyapp_update_mandatory_toast = 2131165320;
			
			public const int hockeyapp_update_newest_version = 2131165321;
			
			public const int hockeyapp_update_no_info = 2131165322;
			
			public const int hockeyapp_update_restore = 2131165323;
			
			public const int hockeyapp_update_title = 2131165324;
			
			public const int hockeyapp_update_unknown_size = 2131165325;
			
			public const int hockeyapp_update_version = 2131165326;
			
			public const int hockeyapp_update_version_details_label = 2131165328;
			
			public const int library_name = 2131165242;
			
			public const int search_menu_title = 2131165228;
			
			public const int status_bar_notification_info_overflow = 2131165229;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
	}
}
#pragma warning restore 1591
