#pragma warning disable 1591

namespace VELSANIA {
	
	
	public partial class Resource {
		
		public partial class Animation {
			
			// aapt resource value: 0x7f050000
			public const int location_alarm = 2131034112;
			
			private Animation() {
			}
		}
		
		public partial class Color {
			
			// aapt resource value: 0x7f090000
			public const int actionbarbackgroundcenter = 2131296256;
			
			// aapt resource value: 0x7f090001
			public const int notificationiconconnectedbackgroundcolor = 2131296257;
			
			// aapt resource value: 0x7f090002
			public const int notificationicondisconnectedbackgroundcolor = 2131296258;
			
			// aapt resource value: 0x7f090003
			public const int property_edit_row_required_done_background = 2131296259;
			
			// aapt resource value: 0x7f090004
			public const int property_edit_row_required_notdone_background = 2131296260;
			
			// aapt resource value: 0x7f090005
			public const int rich_object_edit_row_required_done_background = 2131296261;
			
			// aapt resource value: 0x7f090006
			public const int rich_object_edit_row_required_notdone_background = 2131296262;
			
			// aapt resource value: 0x7f090007
			public const int secondary_text_default_material_dark = 2131296263;
			
			// aapt resource value: 0x7f090008
			public const int textview_app_color_normal = 2131296264;
			
			// aapt resource value: 0x7f090009
			public const int textview_black_normal = 2131296265;
			
			// aapt resource value: 0x7f09000a
			public const int transparent = 2131296266;
			
			// aapt resource value: 0x7f09000b
			public const int white_background = 2131296267;
			
			private Color() {
			}
		}
		
		public partial class Dimension {
			
			// aapt resource value: 0x7f0a0000
			public const int AppTitleBar_Button_Width = 2131361792;
			
			// aapt resource value: 0x7f0a0001
			public const int SurveySummary_Header_PaddingWidth = 2131361793;
			
			// aapt resource value: 0x7f0a0002
			public const int SurveySummary_Row_PaddingWidth = 2131361794;
			
			private Dimension() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f0c0000
			public const int TextAppearance_Medium_Failed = 2131492864;
			
			// aapt resource value: 0x7f0c0001
			public const int TextAppearance_Medium_Offline = 2131492865;
			
			// aapt resource value: 0x7f0c0002
			public const int TextAppearance_Small_Failed = 2131492866;
			
			// aapt resource value: 0x7f0c0003
			public const int TextAppearance_Small_Offline = 2131492867;
			
			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
