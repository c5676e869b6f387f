#pragma warning disable 1591

namespace VELSANIA.Core.Resources.Strings {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MOB.Core.Resources.Strings.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About_ConnectedServer_Label {
            get {
                return ResourceManager.GetString("About_ConnectedServer_Label", resourceCulture);
            }
        }
        
        public static string About_ConnectedStatus_Label {
            get {
                return ResourceManager.GetString("About_ConnectedStatus_Label", resourceCulture);
            }
        }
        
        public static string About_ConnectedSystem_Label {
            get {
                return ResourceManager.GetString("About_ConnectedSystem_Label", resourceCulture);
            }
        }
        
        public static string About_ConnectedWebAccess_Label {
            get {
                return ResourceManager.GetString("About_ConnectedWebAccess_Label", resourceCulture);
            }
        }
        
        public static string About_ConnectionDetails_Label {
            get {
                return ResourceManager.GetString("About_ConnectionDetails_Label", resourceCulture);
            }
        }
        
        public static string About_ContentEncoding_Label {
            get {
                return ResourceManager.GetString("About_ContentEncoding_Label", resourceCulture);
            }
        }
        
        public static string About_ContentEncoding_No {
            get {
                return ResourceManager.GetString("About_ContentEncoding_No", resourceCulture);
            }
        }
        
        public static string About_ContentEncoding_Yes {
            get {
                return ResourceManager.GetString("About_ContentEncoding_Yes", resourceCulture);
            }
        }
        
        public static string About_Copyright_Label {
            get {
                return ResourceManager.GetString("About_Copyright_Label", resourceCulture);
            }
        }
        
        public static string About_DeviceId_Label {
            get {
                return ResourceManager.GetString("About_DeviceId_Label", resourceCulture);
            }
        }
        
        public static string About_MainUnitVersion_Label {
            get {
                return ResourceManager.GetString("About_MainUnitVersion_Label", resourceCulture);
            }
        }
        
        public static string About_PluginsVersion_Label {
            get {
                return ResourceManager.GetString("About_PluginsVersion_Label", resourceCulture);
            }
        }
        
        public static string About_PrivacyPolicy_Label {
            get {
                return ResourceManager.GetString("About_PrivacyPolicy_Label", resourceCulture);
            }
        }
        
        public static string About_Product_Label {
            get {
                return ResourceManager.GetString("About_Product_Label", resourceCulture);
            }
        }
        
        public static string About_ScanQR_SystemId {
            get {
                return ResourceManager.GetString("About_ScanQR_SystemId", resourceCulture);
            }
        }
        
        public static string About_ServerVersion_Label {
            get {
                return ResourceManager.GetString("About_ServerVersion_Label", resourceCulture);
            }
        }
        
        public static string About_SystemId_Copied {
            get {
                return ResourceManager.GetString("About_SystemId_Copied", resourceCulture);
            }
        }
        
        public static string About_TermsAndCondition_Label {
            get {
                return ResourceManager.GetString("About_TermsAndCondition_Label", resourceCulture);
            }
        }
        
        public static string About_Title {
            get {
                return ResourceManager.GetString("About_Title", resourceCulture);
            }
        }
        
        public static string About_Title_WP8 {
            get {
                return ResourceManager.GetString("About_Title_WP8", resourceCulture);
            }
        }
        
        public static string About_Version_Label {
            get {
                return ResourceManager.GetString("About_Version_Label", resourceCulture);
            }
        }
        
        public static string About_WebAccess_SystemId {
            get {
                return ResourceManager.GetString("About_WebAccess_SystemId", resourceCulture);
            }
        }
        
        public static string AccessRight_Dialog_Alert {
            get {
                return ResourceManager.GetString("AccessRight_Dialog_Alert", resourceCulture);
            }
        }
        
        public static string ApiCallTimeOut {
            get {
                return ResourceManager.GetString("ApiCallTimeOut", resourceCulture);
            }
        }
        
        public static string App_Connected {
            get {
                return ResourceManager.GetString("App_Connected", resourceCulture);
            }
        }
        
        public static string App_Dialog_AreYouSure {
            get {
                return ResourceManager.GetString("App_Dialog_AreYouSure", resourceCulture);
            }
        }
        
        public static string App_Dialog_Cancel {
            get {
                return ResourceManager.GetString("App_Dialog_Cancel", resourceCulture);
            }
        }
        
        public static string App_Dialog_Close {
            get {
                return ResourceManager.GetString("App_Dialog_Close", resourceCulture);
            }
        }
        
        public static string App_Dialog_Confirmation {
            get {
                return ResourceManager.GetString("App_Dialog_Confirmation", resourceCulture);
            }
        }
        
        public static string App_Dialog_Delete {
            get {
                return ResourceManager.GetString("App_Dialog_Delete", resourceCulture);
            }
        }
        
        public static string App_Dialog_Error_Title {
            get {
                return ResourceManager.GetString("App_Dialog_Error_Title", resourceCulture);
            }
        }
        
        public static string App_Dialog_Info {
            get {
                return ResourceManager.GetString("App_Dialog_Info", resourceCulture);
            }
        }
        
        public static string App_Dialog_InvalidPassword {
            get {
                return ResourceManager.GetString("App_Dialog_InvalidPassword", resourceCulture);
            }
        }
        
        public static string App_Dialog_No {
            get {
                return ResourceManager.GetString("App_Dialog_No", resourceCulture);
            }
        }
        
        public static string App_Dialog_Ok {
            get {
                return ResourceManager.GetString("App_Dialog_Ok", resourceCulture);
            }
        }
        
        public static string App_Dialog_Remove {
            get {
                return ResourceManager.GetString("App_Dialog_Remove", resourceCulture);
            }
        }
        
        public static string App_Dialog_Unsaved {
            get {
                return ResourceManager.GetString("App_Dialog_Unsaved", resourceCulture);
            }
        }
        
        public static string App_Dialog_Warning_Title {
            get {
                return ResourceManager.GetString("App_Dialog_Warning_Title", resourceCulture);
            }
        }
        
        public static string App_Dialog_Yes {
            get {
                return ResourceManager.GetString("App_Dialog_Yes", resourceCulture);
            }
        }
        
        public static string App_Disconnected {
            get {
                return ResourceManager.GetString("App_Disconnected", resourceCulture);
            }
        }
        
        public static string App_Exit_Confirmation {
            get {
                return ResourceManager.GetString("App_Exit_Confirmation", resourceCulture);
            }
        }
        
        public static string App_LastUpdated_Text {
            get {
                return ResourceManager.GetString("App_LastUpdated_Text", resourceCulture);
            }
        }
        
        public static string App_Menu_Logout {
            get {
                return ResourceManager.GetString("App_Menu_Logout", resourceCulture);
            }
        }
        
        public static string App_Next {
            get {
                return ResourceManager.GetString("App_Next", resourceCulture);
            }
        }
        
        public static string App_Previous {
            get {
                return ResourceManager.GetString("App_Previous", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Add {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Add", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Cancel {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Cancel", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Delete {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Delete", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Done {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Done", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_HideAdvanced {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_HideAdvanced", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_HidePens {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_HidePens", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Locations {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Locations", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Logout {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Logout", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Next {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Next", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Notifications {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Notifications", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Previous {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Previous", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Refresh {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Refresh", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_RemoveAll {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_RemoveAll", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Reset {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Reset", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_ResetSetting {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_ResetSetting", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Save {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Save", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Search {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Search", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Select {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Select", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_Settings {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_Settings", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_ShowAdvanced {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_ShowAdvanced", resourceCulture);
            }
        }
        
        public static string AppBar_MenuItem_ShowPens {
            get {
                return ResourceManager.GetString("AppBar_MenuItem_ShowPens", resourceCulture);
            }
        }
        
        public static string BD_AppName {
            get {
                return ResourceManager.GetString("BD_AppName", resourceCulture);
            }
        }
        
        public static string Button_Back {
            get {
                return ResourceManager.GetString("Button_Back", resourceCulture);
            }
        }
        
        public static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button_Cancel", resourceCulture);
            }
        }
        
        public static string Button_Done {
            get {
                return ResourceManager.GetString("Button_Done", resourceCulture);
            }
        }
        
        public static string Button_Next {
            get {
                return ResourceManager.GetString("Button_Next", resourceCulture);
            }
        }
        
        public static string Button_Remove {
            get {
                return ResourceManager.GetString("Button_Remove", resourceCulture);
            }
        }
        
        public static string ChangeLog_Changes {
            get {
                return ResourceManager.GetString("ChangeLog_Changes", resourceCulture);
            }
        }
        
        public static string ChangeLog_Title {
            get {
                return ResourceManager.GetString("ChangeLog_Title", resourceCulture);
            }
        }
        
        public static string ChangeLogChangeType_AddActivity {
            get {
                return ResourceManager.GetString("ChangeLogChangeType_AddActivity", resourceCulture);
            }
        }
        
        public static string ChangeLogChangeType_Detail {
            get {
                return ResourceManager.GetString("ChangeLogChangeType_Detail", resourceCulture);
            }
        }
        
        public static string ChangeLogChangeType_EditActivity {
            get {
                return ResourceManager.GetString("ChangeLogChangeType_EditActivity", resourceCulture);
            }
        }
        
        public static string ChangeLogChangeType_MultiActivity {
            get {
                return ResourceManager.GetString("ChangeLogChangeType_MultiActivity", resourceCulture);
            }
        }
        
        public static string ChangeLogChangeType_MultiEdit {
            get {
                return ResourceManager.GetString("ChangeLogChangeType_MultiEdit", resourceCulture);
            }
        }
        
        public static string ChangeLogChangeType_Settings {
            get {
                return ResourceManager.GetString("ChangeLogChangeType_Settings", resourceCulture);
            }
        }
        
        public static string ChangeLogDetail_Error_EditInvalidState {
            get {
                return ResourceManager.GetString("ChangeLogDetail_Error_EditInvalidState", resourceCulture);
            }
        }
        
        public static string ChangeLogDetail_RemovePendingChangesConfirmation_Message {
            get {
                return ResourceManager.GetString("ChangeLogDetail_RemovePendingChangesConfirmation_Message", resourceCulture);
            }
        }
        
        public static string ChangeLogDetail_Title {
            get {
                return ResourceManager.GetString("ChangeLogDetail_Title", resourceCulture);
            }
        }
        
        public static string ChangeLogDetail_Title_iOS {
            get {
                return ResourceManager.GetString("ChangeLogDetail_Title_iOS", resourceCulture);
            }
        }
        
        public static string ChangeLogDetail_Title_Loading {
            get {
                return ResourceManager.GetString("ChangeLogDetail_Title_Loading", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyCategory_ChangesInfo {
            get {
                return ResourceManager.GetString("ChangeLogPropertyCategory_ChangesInfo", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyCategory_Details {
            get {
                return ResourceManager.GetString("ChangeLogPropertyCategory_Details", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyCategory_Error {
            get {
                return ResourceManager.GetString("ChangeLogPropertyCategory_Error", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyCategory_General {
            get {
                return ResourceManager.GetString("ChangeLogPropertyCategory_General", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_ChangeType {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_ChangeType", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_ErrorCode {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_ErrorCode", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_Id {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_Id", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_LastUpdate {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_LastUpdate", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_Message {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_Message", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_NewValue {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_NewValue", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_ObjectInfo {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_ObjectInfo", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_ObjId {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_ObjId", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_OldValue {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_OldValue", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_PluginType {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_PluginType", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_RetryCount {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_RetryCount", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_Status {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_Status", resourceCulture);
            }
        }
        
        public static string ChangeLogPropertyName_Type {
            get {
                return ResourceManager.GetString("ChangeLogPropertyName_Type", resourceCulture);
            }
        }
        
        public static string ChangeLogRemove_RemovePendingChangesMsg {
            get {
                return ResourceManager.GetString("ChangeLogRemove_RemovePendingChangesMsg", resourceCulture);
            }
        }
        
        public static string ChangeLogStatus_Cancelled {
            get {
                return ResourceManager.GetString("ChangeLogStatus_Cancelled", resourceCulture);
            }
        }
        
        public static string ChangeLogStatus_Executing {
            get {
                return ResourceManager.GetString("ChangeLogStatus_Executing", resourceCulture);
            }
        }
        
        public static string ChangeLogStatus_Failed {
            get {
                return ResourceManager.GetString("ChangeLogStatus_Failed", resourceCulture);
            }
        }
        
        public static string ChangeLogStatus_Pending {
            get {
                return ResourceManager.GetString("ChangeLogStatus_Pending", resourceCulture);
            }
        }
        
        public static string ChangeLogStatus_Success {
            get {
                return ResourceManager.GetString("ChangeLogStatus_Success", resourceCulture);
            }
        }
        
        public static string ChangeLogStatus_Unknown {
            get {
                return ResourceManager.GetString("ChangeLogStatus_Unknown", resourceCulture);
            }
        }
        
        public static string ChangeLogSummary_Title {
            get {
                return ResourceManager.GetString("ChangeLogSummary_Title", resourceCulture);
            }
        }
        
        public static string ChangeLogSummaryRemove_Remark {
            get {
                return ResourceManager.GetString("ChangeLogSummaryRemove_Remark", resourceCulture);
            }
        }
        
        public static string ChangeLogSummaryRemove_Title {
            get {
                return ResourceManager.GetString("ChangeLogSummaryRemove_Title", resourceCulture);
            }
        }
        
        public static string CheckedList {
            get {
                return ResourceManager.GetString("CheckedList", resourceCulture);
            }
        }
        
        public static string ConfirmationSaveMessage {
            get {
                return ResourceManager.GetString("ConfirmationSaveMessage", resourceCulture);
            }
        }
        
        public static string Connection_NotAuthorized {
            get {
                return ResourceManager.GetString("Connection_NotAuthorized", resourceCulture);
            }
        }
        
        public static string Connection_Status_Cancelled {
            get {
                return ResourceManager.GetString("Connection_Status_Cancelled", resourceCulture);
            }
        }
        
        public static string Connection_Status_Connected {
            get {
                return ResourceManager.GetString("Connection_Status_Connected", resourceCulture);
            }
        }
        
        public static string Connection_Status_Connected_Preloading {
            get {
                return ResourceManager.GetString("Connection_Status_Connected_Preloading", resourceCulture);
            }
        }
        
        public static string Connection_Status_Connecting {
            get {
                return ResourceManager.GetString("Connection_Status_Connecting", resourceCulture);
            }
        }
        
        public static string Connection_Status_Disconnected {
            get {
                return ResourceManager.GetString("Connection_Status_Disconnected", resourceCulture);
            }
        }
        
        public static string Connection_Status_Failed {
            get {
                return ResourceManager.GetString("Connection_Status_Failed", resourceCulture);
            }
        }
        
        public static string DateInputDialog_Day {
            get {
                return ResourceManager.GetString("DateInputDialog_Day", resourceCulture);
            }
        }
        
        public static string DeselectAll {
            get {
                return ResourceManager.GetString("DeselectAll", resourceCulture);
            }
        }
        
        public static string DeviceAuthorization_NotAuthorized {
            get {
                return ResourceManager.GetString("DeviceAuthorization_NotAuthorized", resourceCulture);
            }
        }
        
        public static string DeviceAuthorization_PendingAuthorization {
            get {
                return ResourceManager.GetString("DeviceAuthorization_PendingAuthorization", resourceCulture);
            }
        }
        
        public static string Error_ConnectionError {
            get {
                return ResourceManager.GetString("Error_ConnectionError", resourceCulture);
            }
        }
        
        public static string Error_GetActivity {
            get {
                return ResourceManager.GetString("Error_GetActivity", resourceCulture);
            }
        }
        
        public static string Error_GetData {
            get {
                return ResourceManager.GetString("Error_GetData", resourceCulture);
            }
        }
        
        public static string Error_MessageNotDefined {
            get {
                return ResourceManager.GetString("Error_MessageNotDefined", resourceCulture);
            }
        }
        
        public static string Error_MessageOutOfRange {
            get {
                return ResourceManager.GetString("Error_MessageOutOfRange", resourceCulture);
            }
        }
        
        public static string Error_SetDataEnumNotSupported {
            get {
                return ResourceManager.GetString("Error_SetDataEnumNotSupported", resourceCulture);
            }
        }
        
        public static string Error_SetDataFailed {
            get {
                return ResourceManager.GetString("Error_SetDataFailed", resourceCulture);
            }
        }
        
        public static string Error_SetDataNoPermission {
            get {
                return ResourceManager.GetString("Error_SetDataNoPermission", resourceCulture);
            }
        }
        
        public static string Error_UnknownError {
            get {
                return ResourceManager.GetString("Error_UnknownError", resourceCulture);
            }
        }
        
        public static string Error_UpdateFail {
            get {
                return ResourceManager.GetString("Error_UpdateFail", resourceCulture);
            }
        }
        
        public static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        public static string Filter_CheckedList {
            get {
                return ResourceManager.GetString("Filter_CheckedList", resourceCulture);
            }
        }
        
        public static string Filter_UncheckedList {
            get {
                return ResourceManager.GetString("Filter_UncheckedList", resourceCulture);
            }
        }
        
        public static string Filters {
            get {
                return ResourceManager.GetString("Filters", resourceCulture);
            }
        }
        
        public static string General_Menu_Cancel {
            get {
                return ResourceManager.GetString("General_Menu_Cancel", resourceCulture);
            }
        }
        
        public static string General_Menu_Next {
            get {
                return ResourceManager.GetString("General_Menu_Next", resourceCulture);
            }
        }
        
        public static string General_Menu_Save {
            get {
                return ResourceManager.GetString("General_Menu_Save", resourceCulture);
            }
        }
        
        public static string General_Search {
            get {
                return ResourceManager.GetString("General_Search", resourceCulture);
            }
        }
        
        public static string General_Some_Feature_Disable {
            get {
                return ResourceManager.GetString("General_Some_Feature_Disable", resourceCulture);
            }
        }
        
        public static string General_This_Feature_Disable {
            get {
                return ResourceManager.GetString("General_This_Feature_Disable", resourceCulture);
            }
        }
        
        public static string HomePage_HomeTab_Text {
            get {
                return ResourceManager.GetString("HomePage_HomeTab_Text", resourceCulture);
            }
        }
        
        public static string HomePage_MainTab_Text {
            get {
                return ResourceManager.GetString("HomePage_MainTab_Text", resourceCulture);
            }
        }
        
        public static string LeftMenu_Header_Applications {
            get {
                return ResourceManager.GetString("LeftMenu_Header_Applications", resourceCulture);
            }
        }
        
        public static string LeftMenu_Header_Menu {
            get {
                return ResourceManager.GetString("LeftMenu_Header_Menu", resourceCulture);
            }
        }
        
        public static string LeftMenu_Header_Others {
            get {
                return ResourceManager.GetString("LeftMenu_Header_Others", resourceCulture);
            }
        }
        
        public static string Locale {
            get {
                return ResourceManager.GetString("Locale", resourceCulture);
            }
        }
        
        public static string LocationTreeSelection_Title {
            get {
                return ResourceManager.GetString("LocationTreeSelection_Title", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_ConnectionNotFound {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_ConnectionNotFound", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_ConnectionTimeout {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_ConnectionTimeout", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_ConnectionTimeoutNew {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_ConnectionTimeoutNew", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_E0UnknownError {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_E0UnknownError", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_InvalidServer {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_InvalidServer", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_InvalidSystemAddress {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_InvalidSystemAddress", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_MessageCommon {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_MessageCommon", resourceCulture);
            }
        }
        
        public static string Login_ConnectionFail_Title {
            get {
                return ResourceManager.GetString("Login_ConnectionFail_Title", resourceCulture);
            }
        }
        
        public static string login_invalid_url {
            get {
                return ResourceManager.GetString("login_invalid_url", resourceCulture);
            }
        }

        public static string Login_InvalidUrl_Message
        {
            get
            {
                return ResourceManager.GetString("Login_InvalidUrl_Message", resourceCulture);
            }
        }

        public static string Login_InvalidUrl
        {
            get
            {
                return ResourceManager.GetString("Login_InvalidUrl", resourceCulture);
            }
        }
        
        public static string Login_Lbl_ConnectionError {
            get {
                return ResourceManager.GetString("Login_Lbl_ConnectionError", resourceCulture);
            }
        }
        public static string Notification_Remove_All
        {
            get
            {
                return ResourceManager.GetString("Notification_Remove_All", resourceCulture);
            }
        }
        public static string Login_Lbl_Disconnecting {
            get {
                return ResourceManager.GetString("Login_Lbl_Disconnecting", resourceCulture);
            }
        }
        
        public static string Login_Lbl_LoadingData {
            get {
                return ResourceManager.GetString("Login_Lbl_LoadingData", resourceCulture);
            }
        }
        
        public static string Login_Lbl_LoggingIn {
            get {
                return ResourceManager.GetString("Login_Lbl_LoggingIn", resourceCulture);
            }
        }
        
        public static string Login_Lbl_MockDataError {
            get {
                return ResourceManager.GetString("Login_Lbl_MockDataError", resourceCulture);
            }
        }
        
        public static string Login_Lbl_NoSelectedProfile {
            get {
                return ResourceManager.GetString("Login_Lbl_NoSelectedProfile", resourceCulture);
            }
        }
        
        public static string Login_Lbl_TermsAndCondition1 {
            get {
                return ResourceManager.GetString("Login_Lbl_TermsAndCondition1", resourceCulture);
            }
        }
        
        public static string Login_NotSupportedVersion {
            get {
                return ResourceManager.GetString("Login_NotSupportedVersion", resourceCulture);
            }
        }
        
        public static string Login_Policy_Confirmation {
            get {
                return ResourceManager.GetString("Login_Policy_Confirmation", resourceCulture);
            }
        }
        
        public static string Login_PrivacyPolicy {
            get {
                return ResourceManager.GetString("Login_PrivacyPolicy", resourceCulture);
            }
        }
        
        public static string Login_TermsAndCondition {
            get {
                return ResourceManager.GetString("Login_TermsAndCondition", resourceCulture);
            }
        }
        
        public static string Login_TrailingSpace_Username {
            get {
                return ResourceManager.GetString("Login_TrailingSpace_Username", resourceCulture);
            }
        }
        
        public static string LoginOption_But_Cancel {
            get {
                return ResourceManager.GetString("LoginOption_But_Cancel", resourceCulture);
            }
        }
        
        public static string LoginOption_But_CancelLogin {
            get {
                return ResourceManager.GetString("LoginOption_But_CancelLogin", resourceCulture);
            }
        }
        
        public static string LoginOption_But_Login {
            get {
                return ResourceManager.GetString("LoginOption_But_Login", resourceCulture);
            }
        }
        
        public static string LoginOption_Lbl_Password {
            get {
                return ResourceManager.GetString("LoginOption_Lbl_Password", resourceCulture);
            }
        }
        
        public static string LoginOption_Lbl_Server {
            get {
                return ResourceManager.GetString("LoginOption_Lbl_Server", resourceCulture);
            }
        }
        
        public static string LoginOption_Lbl_Username {
            get {
                return ResourceManager.GetString("LoginOption_Lbl_Username", resourceCulture);
            }
        }
        
        public static string LoginOption_Server_Hint {
            get {
                return ResourceManager.GetString("LoginOption_Server_Hint", resourceCulture);
            }
        }
        
        public static string LoginView_PageTitle {
            get {
                return ResourceManager.GetString("LoginView_PageTitle", resourceCulture);
            }
        }
        
        public static string Logout_AutoLogout_Message {
            get {
                return ResourceManager.GetString("Logout_AutoLogout_Message", resourceCulture);
            }
        }
        
        public static string Logout_AutoLogout_Title {
            get {
                return ResourceManager.GetString("Logout_AutoLogout_Title", resourceCulture);
            }
        }
        
        public static string Logout_Confirmation {
            get {
                return ResourceManager.GetString("Logout_Confirmation", resourceCulture);
            }
        }
        
        public static string Logout_Confirmation_Pending_Lost {
            get {
                return ResourceManager.GetString("Logout_Confirmation_Pending_Lost", resourceCulture);
            }
        }
        
        public static string Logout_InactiveLogout_Message {
            get {
                return ResourceManager.GetString("Logout_InactiveLogout_Message", resourceCulture);
            }
        }
        
        public static string Logout_Lbl_LoggingOff {
            get {
                return ResourceManager.GetString("Logout_Lbl_LoggingOff", resourceCulture);
            }
        }
        
        public static string Main_Title {
            get {
                return ResourceManager.GetString("Main_Title", resourceCulture);
            }
        }
        
        public static string MultiActivity_Title {
            get {
                return ResourceManager.GetString("MultiActivity_Title", resourceCulture);
            }
        }
        
        public static string MultiEdit_Title {
            get {
                return ResourceManager.GetString("MultiEdit_Title", resourceCulture);
            }
        }
        
        public static string Notification_Add_Error {
            get {
                return ResourceManager.GetString("Notification_Add_Error", resourceCulture);
            }
        }
        
        public static string Notification_Add_Info {
            get {
                return ResourceManager.GetString("Notification_Add_Info", resourceCulture);
            }
        }
        
        public static string Notification_Add_Warning {
            get {
                return ResourceManager.GetString("Notification_Add_Warning", resourceCulture);
            }
        }
        
        public static string Notification_Common_Label {
            get {
                return ResourceManager.GetString("Notification_Common_Label", resourceCulture);
            }
        }
        
        public static string Notification_Detail_Category_Description {
            get {
                return ResourceManager.GetString("Notification_Detail_Category_Description", resourceCulture);
            }
        }
        
        public static string Notification_Detail_Category_Notification {
            get {
                return ResourceManager.GetString("Notification_Detail_Category_Notification", resourceCulture);
            }
        }
        
        public static string Notification_Detail_Category_Plugin {
            get {
                return ResourceManager.GetString("Notification_Detail_Category_Plugin", resourceCulture);
            }
        }
        
        public static string Notification_Detail_Category_Type {
            get {
                return ResourceManager.GetString("Notification_Detail_Category_Type", resourceCulture);
            }
        }
        
        public static string Notification_Detail_Category_When {
            get {
                return ResourceManager.GetString("Notification_Detail_Category_When", resourceCulture);
            }
        }
        
        public static string Notification_Detail_CopiedToClipboard {
            get {
                return ResourceManager.GetString("Notification_Detail_CopiedToClipboard", resourceCulture);
            }
        }
        
        public static string Notification_Title {
            get {
                return ResourceManager.GetString("Notification_Title", resourceCulture);
            }
        }
        
        public static string Notification_Type_Error {
            get {
                return ResourceManager.GetString("Notification_Type_Error", resourceCulture);
            }
        }
        
        public static string Notification_Type_Info {
            get {
                return ResourceManager.GetString("Notification_Type_Info", resourceCulture);
            }
        }
        
        public static string Notification_Type_Warning {
            get {
                return ResourceManager.GetString("Notification_Type_Warning", resourceCulture);
            }
        }
        
        public static string NumericInput_InvalidInput {
            get {
                return ResourceManager.GetString("NumericInput_InvalidInput", resourceCulture);
            }
        }
        
        public static string Operations {
            get {
                return ResourceManager.GetString("Operations", resourceCulture);
            }
        }
        
        public static string Paging_CurrentPage_Label {
            get {
                return ResourceManager.GetString("Paging_CurrentPage_Label", resourceCulture);
            }
        }
        
        public static string Paging_CurrentPage_Loading {
            get {
                return ResourceManager.GetString("Paging_CurrentPage_Loading", resourceCulture);
            }
        }
        
        public static string Paging_Next_Label {
            get {
                return ResourceManager.GetString("Paging_Next_Label", resourceCulture);
            }
        }
        
        public static string Paging_Previous_Label {
            get {
                return ResourceManager.GetString("Paging_Previous_Label", resourceCulture);
            }
        }
        
        public static string PasswordInput_Btn_Cancel {
            get {
                return ResourceManager.GetString("PasswordInput_Btn_Cancel", resourceCulture);
            }
        }
        
        public static string PasswordInput_Btn_Ok {
            get {
                return ResourceManager.GetString("PasswordInput_Btn_Ok", resourceCulture);
            }
        }
        
        public static string PasswordInput_Title {
            get {
                return ResourceManager.GetString("PasswordInput_Title", resourceCulture);
            }
        }
        
        public static string PasswordInput_Txt_Hint {
            get {
                return ResourceManager.GetString("PasswordInput_Txt_Hint", resourceCulture);
            }
        }
        
        public static string Permission_Continue {
            get {
                return ResourceManager.GetString("Permission_Continue", resourceCulture);
            }
        }
        
        public static string Permission_NotNow {
            get {
                return ResourceManager.GetString("Permission_NotNow", resourceCulture);
            }
        }
        
        public static string Permission_Settings {
            get {
                return ResourceManager.GetString("Permission_Settings", resourceCulture);
            }
        }
        
        public static string Permission_Title {
            get {
                return ResourceManager.GetString("Permission_Title", resourceCulture);
            }
        }
        
        public static string PluginVersion_Title {
            get {
                return ResourceManager.GetString("PluginVersion_Title", resourceCulture);
            }
        }
        
        public static string Policy_PrivacyPolicy_Title {
            get {
                return ResourceManager.GetString("Policy_PrivacyPolicy_Title", resourceCulture);
            }
        }
        
        public static string Policy_TermsAndCondition_Title {
            get {
                return ResourceManager.GetString("Policy_TermsAndCondition_Title", resourceCulture);
            }
        }
        
        public static string PolicyLanguage_Title {
            get {
                return ResourceManager.GetString("PolicyLanguage_Title", resourceCulture);
            }
        }
        
        public static string Profile_Title {
            get {
                return ResourceManager.GetString("Profile_Title", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Btn_Delete {
            get {
                return ResourceManager.GetString("ProfileEditor_Btn_Delete", resourceCulture);
            }
        }
        
        public static string ProfileEditor_CameraPermission {
            get {
                return ResourceManager.GetString("ProfileEditor_CameraPermission", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Invalid_ServerAddress {
            get {
                return ResourceManager.GetString("ProfileEditor_Invalid_ServerAddress", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Invalid_ServerAddress_Title {
            get {
                return ResourceManager.GetString("ProfileEditor_Invalid_ServerAddress_Title", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_Add {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_Add", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_Address {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_Address", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_AddressHint {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_AddressHint", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_DisplayName {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_DisplayName", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_DisplayNameHint {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_DisplayNameHint", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_Edit {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_Edit", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_Option {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_Option", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_Password {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_Password", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_Profile {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_Profile", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_SaveAuthentication {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_SaveAuthentication", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Lbl_Username {
            get {
                return ResourceManager.GetString("ProfileEditor_Lbl_Username", resourceCulture);
            }
        }
        
        public static string ProfileEditor_Toast_Save {
            get {
                return ResourceManager.GetString("ProfileEditor_Toast_Save", resourceCulture);
            }
        }
        
        public static string ProfileEditView_PageTitle {
            get {
                return ResourceManager.GetString("ProfileEditView_PageTitle", resourceCulture);
            }
        }
        
        public static string ProfileSelector_Delete_Confirmation {
            get {
                return ResourceManager.GetString("ProfileSelector_Delete_Confirmation", resourceCulture);
            }
        }
        
        public static string ProfileSelector_Error_MaxProfile {
            get {
                return ResourceManager.GetString("ProfileSelector_Error_MaxProfile", resourceCulture);
            }
        }
        
        public static string ProfileSelector_Lbl_NoProfiles {
            get {
                return ResourceManager.GetString("ProfileSelector_Lbl_NoProfiles", resourceCulture);
            }
        }
        
        public static string ProfileSelector_Menu_Add {
            get {
                return ResourceManager.GetString("ProfileSelector_Menu_Add", resourceCulture);
            }
        }
        
        public static string ProfileSelector_Menu_AddSystem {
            get {
                return ResourceManager.GetString("ProfileSelector_Menu_AddSystem", resourceCulture);
            }
        }
        
        public static string ProfileSelector_Menu_UpdateSystem {
            get {
                return ResourceManager.GetString("ProfileSelector_Menu_UpdateSystem", resourceCulture);
            }
        }
        
        public static string ProfileSelector_NoProfile_Help_Title {
            get {
                return ResourceManager.GetString("ProfileSelector_NoProfile_Help_Title", resourceCulture);
            }
        }
        
        public static string ProfileSelector_NoProfile_Help1 {
            get {
                return ResourceManager.GetString("ProfileSelector_NoProfile_Help1", resourceCulture);
            }
        }
        
        public static string ProfileSelector_NoProfile_Help2 {
            get {
                return ResourceManager.GetString("ProfileSelector_NoProfile_Help2", resourceCulture);
            }
        }
        
        public static string ProfileSelector_NoProfile_Help3 {
            get {
                return ResourceManager.GetString("ProfileSelector_NoProfile_Help3", resourceCulture);
            }
        }
        
        public static string ProfileSelector_NoProfile_Help4 {
            get {
                return ResourceManager.GetString("ProfileSelector_NoProfile_Help4", resourceCulture);
            }
        }
        
        public static string ProfileSelector_NoProfile_Help5 {
            get {
                return ResourceManager.GetString("ProfileSelector_NoProfile_Help5", resourceCulture);
            }
        }
        
        public static string ProgressIndicator_Eula {
            get {
                return ResourceManager.GetString("ProgressIndicator_Eula", resourceCulture);
            }
        }
        
        public static string ProgressIndicator_Loading {
            get {
                return ResourceManager.GetString("ProgressIndicator_Loading", resourceCulture);
            }
        }
        
        public static string ProgressIndicator_Saving {
            get {
                return ResourceManager.GetString("ProgressIndicator_Saving", resourceCulture);
            }
        }
        
        public static string PropertyDetail_ListErr_Message {
            get {
                return ResourceManager.GetString("PropertyDetail_ListErr_Message", resourceCulture);
            }
        }
        
        public static string PushNotification_Error_UnableToLaunchPlugin {
            get {
                return ResourceManager.GetString("PushNotification_Error_UnableToLaunchPlugin", resourceCulture);
            }
        }
        
        public static string PushNotification_Title_NewAlarm {
            get {
                return ResourceManager.GetString("PushNotification_Title_NewAlarm", resourceCulture);
            }
        }
        
        public static string PushNotification_Warning_UnsupportedPlugin {
            get {
                return ResourceManager.GetString("PushNotification_Warning_UnsupportedPlugin", resourceCulture);
            }
        }

        public static string RightMenu_Option_Activity
        {
            get
            {
                return ResourceManager.GetString("RightMenu_Option_Activity", resourceCulture);
            }
        }
     
        public static string RightMenu_Option_Edit
        {
            get
            {
                return ResourceManager.GetString("RightMenu_Option_Edit", resourceCulture);
            }
        }

        public static string RichedObjectDetail_ListErr_Header {
            get {
                return ResourceManager.GetString("RichedObjectDetail_ListErr_Header", resourceCulture);
            }
        }
        
        public static string RichedObjectDetail_ListErr_Message {
            get {
                return ResourceManager.GetString("RichedObjectDetail_ListErr_Message", resourceCulture);
            }
        }
        
        public static string RichedObjectDetail_ParsingError {
            get {
                return ResourceManager.GetString("RichedObjectDetail_ParsingError", resourceCulture);
            }
        }
        
        public static string RightMenu_Header_Features {
            get {
                return ResourceManager.GetString("RightMenu_Header_Features", resourceCulture);
            }
        }
        
        public static string RightMenu_Header_Locations {
            get {
                return ResourceManager.GetString("RightMenu_Header_Locations", resourceCulture);
            }
        }
        
        public static string RightMenu_Header_Options {
            get {
                return ResourceManager.GetString("RightMenu_Header_Options", resourceCulture);
            }
        }
        
        public static string RightMenu_KeyInfo_Option_SelectKV {
            get {
                return ResourceManager.GetString("RightMenu_KeyInfo_Option_SelectKV", resourceCulture);
            }
        }
        
        public static string RightMenu_KeyInfo_Option_SortKV {
            get {
                return ResourceManager.GetString("RightMenu_KeyInfo_Option_SortKV", resourceCulture);
            }
        }

        public static string RightMenu_Option_NewActivity
        {
            get
            {
                return ResourceManager.GetString("RightMenu_Option_NewActivity", resourceCulture);
            }
        }
        public static string RightMenu_Option_ChangeLog {
            get {
                return ResourceManager.GetString("RightMenu_Option_ChangeLog", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_GridView {
            get {
                return ResourceManager.GetString("RightMenu_Option_GridView", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_ListView {
            get {
                return ResourceManager.GetString("RightMenu_Option_ListView", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_Multi_Acknowledge {
            get {
                return ResourceManager.GetString("RightMenu_Option_Multi_Acknowledge", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_MultiActivity {
            get {
                return ResourceManager.GetString("RightMenu_Option_MultiActivity", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_MultiEdit {
            get {
                return ResourceManager.GetString("RightMenu_Option_MultiEdit", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_Refresh {
            get {
                return ResourceManager.GetString("RightMenu_Option_Refresh", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_Refresh_Master_Data {
            get {
                return ResourceManager.GetString("RightMenu_Option_Refresh_Master_Data", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_Remove {
            get {
                return ResourceManager.GetString("RightMenu_Option_Remove", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_Reset {
            get {
                return ResourceManager.GetString("RightMenu_Option_Reset", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_SearchCriteria {
            get {
                return ResourceManager.GetString("RightMenu_Option_SearchCriteria", resourceCulture);
            }
        }
        
        public static string RightMenu_Option_ShowPen {
            get {
                return ResourceManager.GetString("RightMenu_Option_ShowPen", resourceCulture);
            }
        }
        
        public static string SearchCriteria_Description {
            get {
                return ResourceManager.GetString("SearchCriteria_Description", resourceCulture);
            }
        }
        
        public static string SearchCriteria_Title {
            get {
                return ResourceManager.GetString("SearchCriteria_Title", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectKV_Advanced {
            get {
                return ResourceManager.GetString("SelectKV_Advanced", resourceCulture);
            }
        }
        
        public static string SelectKV_Basic {
            get {
                return ResourceManager.GetString("SelectKV_Basic", resourceCulture);
            }
        }
        
        public static string Server_Client_TimeZone_Different_Text {
            get {
                return ResourceManager.GetString("Server_Client_TimeZone_Different_Text", resourceCulture);
            }
        }
        
        public static string SetForAll {
            get {
                return ResourceManager.GetString("SetForAll", resourceCulture);
            }
        }
        
        public static string SetInput_Boolean_Selection {
            get {
                return ResourceManager.GetString("SetInput_Boolean_Selection", resourceCulture);
            }
        }
        
        public static string SetInput_Choose {
            get {
                return ResourceManager.GetString("SetInput_Choose", resourceCulture);
            }
        }
        
        public static string SetInput_Date {
            get {
                return ResourceManager.GetString("SetInput_Date", resourceCulture);
            }
        }
        
        public static string SetInput_DateFromMustBeLessThanDateTo {
            get {
                return ResourceManager.GetString("SetInput_DateFromMustBeLessThanDateTo", resourceCulture);
            }
        }
        
        public static string SetInput_DefaultBoolOff {
            get {
                return ResourceManager.GetString("SetInput_DefaultBoolOff", resourceCulture);
            }
        }
        
        public static string SetInput_DefaultBoolOn {
            get {
                return ResourceManager.GetString("SetInput_DefaultBoolOn", resourceCulture);
            }
        }
        
        public static string SetInput_DisplayTimeZone {
            get {
                return ResourceManager.GetString("SetInput_DisplayTimeZone", resourceCulture);
            }
        }
        
        public static string SetInput_End {
            get {
                return ResourceManager.GetString("SetInput_End", resourceCulture);
            }
        }
        
        public static string SetInput_EndDate {
            get {
                return ResourceManager.GetString("SetInput_EndDate", resourceCulture);
            }
        }
        
        public static string SetInput_EndTime {
            get {
                return ResourceManager.GetString("SetInput_EndTime", resourceCulture);
            }
        }
        
        public static string SetInput_EntryValue {
            get {
                return ResourceManager.GetString("SetInput_EntryValue", resourceCulture);
            }
        }
        
        public static string SetInput_ExceededAllowableRange {
            get {
                return ResourceManager.GetString("SetInput_ExceededAllowableRange", resourceCulture);
            }
        }
        
        public static string SetInput_Location {
            get {
                return ResourceManager.GetString("SetInput_Location", resourceCulture);
            }
        }
        
        public static string SetInput_Max {
            get {
                return ResourceManager.GetString("SetInput_Max", resourceCulture);
            }
        }
        
        public static string SetInput_Min {
            get {
                return ResourceManager.GetString("SetInput_Min", resourceCulture);
            }
        }
        
        public static string SetInput_NoLimit {
            get {
                return ResourceManager.GetString("SetInput_NoLimit", resourceCulture);
            }
        }
        
        public static string SetInput_NumericExceedsRange {
            get {
                return ResourceManager.GetString("SetInput_NumericExceedsRange", resourceCulture);
            }
        }
        
        public static string SetInput_Offline_Text {
            get {
                return ResourceManager.GetString("SetInput_Offline_Text", resourceCulture);
            }
        }
        
        public static string SetInput_SaveInput {
            get {
                return ResourceManager.GetString("SetInput_SaveInput", resourceCulture);
            }
        }
        
        public static string SetInput_Start {
            get {
                return ResourceManager.GetString("SetInput_Start", resourceCulture);
            }
        }
        
        public static string SetInput_StartDate {
            get {
                return ResourceManager.GetString("SetInput_StartDate", resourceCulture);
            }
        }
        
        public static string SetInput_StartTime {
            get {
                return ResourceManager.GetString("SetInput_StartTime", resourceCulture);
            }
        }
        
        public static string SetInput_Time {
            get {
                return ResourceManager.GetString("SetInput_Time", resourceCulture);
            }
        }
        
        public static string SetInput_TimeZone {
            get {
                return ResourceManager.GetString("SetInput_TimeZone", resourceCulture);
            }
        }
        
        public static string SetInput_Value {
            get {
                return ResourceManager.GetString("SetInput_Value", resourceCulture);
            }
        }
        
        public static string Setting_AlarmTone {
            get {
                return ResourceManager.GetString("Setting_AlarmTone", resourceCulture);
            }
        }
        
        public static string Setting_AlarmTone_Description {
            get {
                return ResourceManager.GetString("Setting_AlarmTone_Description", resourceCulture);
            }
        }
        
        public static string Setting_AlarmTone_Dialog {
            get {
                return ResourceManager.GetString("Setting_AlarmTone_Dialog", resourceCulture);
            }
        }
        
        public static string Setting_AutoLogoutRate {
            get {
                return ResourceManager.GetString("Setting_AutoLogoutRate", resourceCulture);
            }
        }
        
        public static string Setting_AutoLogoutRate_10min {
            get {
                return ResourceManager.GetString("Setting_AutoLogoutRate_10min", resourceCulture);
            }
        }
        
        public static string Setting_AutoLogoutRate_20min {
            get {
                return ResourceManager.GetString("Setting_AutoLogoutRate_20min", resourceCulture);
            }
        }
        
        public static string Setting_AutoLogoutRate_30min {
            get {
                return ResourceManager.GetString("Setting_AutoLogoutRate_30min", resourceCulture);
            }
        }
        
        public static string Setting_AutoLogoutRate_40min {
            get {
                return ResourceManager.GetString("Setting_AutoLogoutRate_40min", resourceCulture);
            }
        }
        
        public static string Setting_AutoLogoutRate_60min {
            get {
                return ResourceManager.GetString("Setting_AutoLogoutRate_60min", resourceCulture);
            }
        }
        
        public static string Setting_AutoLogoutRate_Never {
            get {
                return ResourceManager.GetString("Setting_AutoLogoutRate_Never", resourceCulture);
            }
        }
        
        public static string Setting_Bluetooth {
            get {
                return ResourceManager.GetString("Setting_Bluetooth", resourceCulture);
            }
        }
        
        public static string Setting_Bluetooth_Description {
            get {
                return ResourceManager.GetString("Setting_Bluetooth_Description", resourceCulture);
            }
        }
        
        public static string Setting_Language {
            get {
                return ResourceManager.GetString("Setting_Language", resourceCulture);
            }
        }
        
        public static string Setting_Language_Update_Failed {
            get {
                return ResourceManager.GetString("Setting_Language_Update_Failed", resourceCulture);
            }
        }
        
        public static string Setting_Language_Updated {
            get {
                return ResourceManager.GetString("Setting_Language_Updated", resourceCulture);
            }
        }
        
        public static string Setting_Ping_ResponseTimeout {
            get {
                return ResourceManager.GetString("Setting_Ping_ResponseTimeout", resourceCulture);
            }
        }
        
        public static string Setting_PingRate {
            get {
                return ResourceManager.GetString("Setting_PingRate", resourceCulture);
            }
        }
        
        public static string Setting_PingRate_10secs {
            get {
                return ResourceManager.GetString("Setting_PingRate_10secs", resourceCulture);
            }
        }
        
        public static string Setting_PingRate_120secs {
            get {
                return ResourceManager.GetString("Setting_PingRate_120secs", resourceCulture);
            }
        }
        
        public static string Setting_PingRate_15secs {
            get {
                return ResourceManager.GetString("Setting_PingRate_15secs", resourceCulture);
            }
        }
        
        public static string Setting_PingRate_30secs {
            get {
                return ResourceManager.GetString("Setting_PingRate_30secs", resourceCulture);
            }
        }
        
        public static string Setting_PingRate_5secs {
            get {
                return ResourceManager.GetString("Setting_PingRate_5secs", resourceCulture);
            }
        }
        
        public static string Setting_PingRate_60secs {
            get {
                return ResourceManager.GetString("Setting_PingRate_60secs", resourceCulture);
            }
        }
        
        public static string Setting_PingResponseTimeout_120secs {
            get {
                return ResourceManager.GetString("Setting_PingResponseTimeout_120secs", resourceCulture);
            }
        }
        
        public static string Setting_PingResponseTimeout_20secs {
            get {
                return ResourceManager.GetString("Setting_PingResponseTimeout_20secs", resourceCulture);
            }
        }
        
        public static string Setting_PingResponseTimeout_30secs {
            get {
                return ResourceManager.GetString("Setting_PingResponseTimeout_30secs", resourceCulture);
            }
        }
        
        public static string Setting_PingResponseTimeout_40secs {
            get {
                return ResourceManager.GetString("Setting_PingResponseTimeout_40secs", resourceCulture);
            }
        }
        
        public static string Setting_PingResponseTimeout_60secs {
            get {
                return ResourceManager.GetString("Setting_PingResponseTimeout_60secs", resourceCulture);
            }
        }
        
        public static string Setting_PingResponseTimeout_90secs {
            get {
                return ResourceManager.GetString("Setting_PingResponseTimeout_90secs", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate {
            get {
                return ResourceManager.GetString("Setting_RefreshRate", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate_10min {
            get {
                return ResourceManager.GetString("Setting_RefreshRate_10min", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate_1min {
            get {
                return ResourceManager.GetString("Setting_RefreshRate_1min", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate_2min {
            get {
                return ResourceManager.GetString("Setting_RefreshRate_2min", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate_30secs {
            get {
                return ResourceManager.GetString("Setting_RefreshRate_30secs", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate_3min {
            get {
                return ResourceManager.GetString("Setting_RefreshRate_3min", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate_5min {
            get {
                return ResourceManager.GetString("Setting_RefreshRate_5min", resourceCulture);
            }
        }
        
        public static string Setting_RefreshRate_manual {
            get {
                return ResourceManager.GetString("Setting_RefreshRate_manual", resourceCulture);
            }
        }
        
        public static string Setting_RequestPageLimit {
            get {
                return ResourceManager.GetString("Setting_RequestPageLimit", resourceCulture);
            }
        }
        
        public static string Setting_Reset_Confirmation_Message {
            get {
                return ResourceManager.GetString("Setting_Reset_Confirmation_Message", resourceCulture);
            }
        }
        
        public static string Setting_Reset_Confirmation_Message2 {
            get {
                return ResourceManager.GetString("Setting_Reset_Confirmation_Message2", resourceCulture);
            }
        }
        
        public static string Setting_ResponseTimeout {
            get {
                return ResourceManager.GetString("Setting_ResponseTimeout", resourceCulture);
            }
        }
        
        public static string Setting_ResponseTimeout_120secs {
            get {
                return ResourceManager.GetString("Setting_ResponseTimeout_120secs", resourceCulture);
            }
        }
        
        public static string Setting_ResponseTimeout_20secs {
            get {
                return ResourceManager.GetString("Setting_ResponseTimeout_20secs", resourceCulture);
            }
        }
        
        public static string Setting_ResponseTimeout_30secs {
            get {
                return ResourceManager.GetString("Setting_ResponseTimeout_30secs", resourceCulture);
            }
        }
        
        public static string Setting_ResponseTimeout_40secs {
            get {
                return ResourceManager.GetString("Setting_ResponseTimeout_40secs", resourceCulture);
            }
        }
        
        public static string Setting_ResponseTimeout_60secs {
            get {
                return ResourceManager.GetString("Setting_ResponseTimeout_60secs", resourceCulture);
            }
        }
        
        public static string Setting_ResponseTimeout_90secs {
            get {
                return ResourceManager.GetString("Setting_ResponseTimeout_90secs", resourceCulture);
            }
        }
        
        public static string Setting_Title {
            get {
                return ResourceManager.GetString("Setting_Title", resourceCulture);
            }
        }
        
        public static string Settings_Language_Description_Text {
            get {
                return ResourceManager.GetString("Settings_Language_Description_Text", resourceCulture);
            }
        }
        
        public static string Settings_Language_List_FullMode_Header_Text {
            get {
                return ResourceManager.GetString("Settings_Language_List_FullMode_Header_Text", resourceCulture);
            }
        }
        
        public static string Settings_Language_List_Header_Text {
            get {
                return ResourceManager.GetString("Settings_Language_List_Header_Text", resourceCulture);
            }
        }
        
        public static string Settings_Language_Loading {
            get {
                return ResourceManager.GetString("Settings_Language_Loading", resourceCulture);
            }
        }
        
        public static string Settings_Language_Title_WP8 {
            get {
                return ResourceManager.GetString("Settings_Language_Title_WP8", resourceCulture);
            }
        }
        
        public static string Settings_PingRate_Description_Text {
            get {
                return ResourceManager.GetString("Settings_PingRate_Description_Text", resourceCulture);
            }
        }
        
        public static string Settings_PingRate_List_FullMode_Header_Text {
            get {
                return ResourceManager.GetString("Settings_PingRate_List_FullMode_Header_Text", resourceCulture);
            }
        }
        
        public static string Settings_PingRate_List_Header_Text {
            get {
                return ResourceManager.GetString("Settings_PingRate_List_Header_Text", resourceCulture);
            }
        }
        
        public static string Settings_RefreshRate_Description_Text {
            get {
                return ResourceManager.GetString("Settings_RefreshRate_Description_Text", resourceCulture);
            }
        }
        
        public static string Settings_RefreshRate_List_FullMode_Header_Text {
            get {
                return ResourceManager.GetString("Settings_RefreshRate_List_FullMode_Header_Text", resourceCulture);
            }
        }
        
        public static string Settings_RefreshRate_List_Header_Text {
            get {
                return ResourceManager.GetString("Settings_RefreshRate_List_Header_Text", resourceCulture);
            }
        }
        
        public static string Settings_RefreshRate_Title_WP8 {
            get {
                return ResourceManager.GetString("Settings_RefreshRate_Title_WP8", resourceCulture);
            }
        }
        
        public static string Settings_ResponseTimeout_Description_Text {
            get {
                return ResourceManager.GetString("Settings_ResponseTimeout_Description_Text", resourceCulture);
            }
        }
        
        public static string Settings_ResponseTimeout_List_FullMode_Header_Text {
            get {
                return ResourceManager.GetString("Settings_ResponseTimeout_List_FullMode_Header_Text", resourceCulture);
            }
        }
        
        public static string Settings_ResponseTimeout_List_Header_Text {
            get {
                return ResourceManager.GetString("Settings_ResponseTimeout_List_Header_Text", resourceCulture);
            }
        }
        
        public static string ShowAll {
            get {
                return ResourceManager.GetString("ShowAll", resourceCulture);
            }
        }
        
        public static string MELVORIO_AppName {
            get {
                return ResourceManager.GetString("MELVORIO_AppName", resourceCulture);
            }
        }
        
        public static string StringInput_StringLengthExceed {
            get {
                return ResourceManager.GetString("StringInput_StringLengthExceed", resourceCulture);
            }
        }
        
        public static string StringInput_StringLengthLessMin {
            get {
                return ResourceManager.GetString("StringInput_StringLengthLessMin", resourceCulture);
            }
        }
        
        public static string Title_Loading {
            get {
                return ResourceManager.GetString("Title_Loading", resourceCulture);
            }
        }
        
        public static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        public static string UncheckedList {
            get {
                return ResourceManager.GetString("UncheckedList", resourceCulture);
            }
        }
        
        public static string Wizard_Next {
            get {
                return ResourceManager.GetString("Wizard_Next", resourceCulture);
            }
        }
        
        public static string Wizard_Previous {
            get {
                return ResourceManager.GetString("Wizard_Previous", resourceCulture);
            }
        }
        
        public static string Wizard_Progress {
            get {
                return ResourceManager.GetString("Wizard_Progress", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
