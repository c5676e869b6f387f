namespace VELSANIA.Plugins.Broiler.Core.Resources.Strings {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class BroilerStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal BroilerStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MOB.Plugins.Broiler.Core.Resources.Strings.BroilerStrings", typeof(BroilerStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Broiler_Plugin_DisplayName {
            get {
                return ResourceManager.GetString("Broiler_Plugin_DisplayName", resourceCulture);
            }
        }
        
        public static string Broiler_UnableToConnect_Text {
            get {
                return ResourceManager.GetString("Broiler_UnableToConnect_Text", resourceCulture);
            }
        }
        
        public static string BroilerDetail_AccessRight_Dialog_Alert {
            get {
                return ResourceManager.GetString("BroilerDetail_AccessRight_Dialog_Alert", resourceCulture);
            }
        }
        
        public static string BroilerDetail_AccessRight_Dialog_Message {
            get {
                return ResourceManager.GetString("BroilerDetail_AccessRight_Dialog_Message", resourceCulture);
            }
        }
        
        public static string BroilerDetail_Error_TitleText {
            get {
                return ResourceManager.GetString("BroilerDetail_Error_TitleText", resourceCulture);
            }
        }
        
        public static string BroilerDetail_ErrorRangeEditText {
            get {
                return ResourceManager.GetString("BroilerDetail_ErrorRangeEditText", resourceCulture);
            }
        }
        
        public static string BroilerDetail_Lbl_Name {
            get {
                return ResourceManager.GetString("BroilerDetail_Lbl_Name", resourceCulture);
            }
        }
        
        public static string BroilerDetail_Lbl_Value {
            get {
                return ResourceManager.GetString("BroilerDetail_Lbl_Value", resourceCulture);
            }
        }
        
        public static string BroilerDetail_PleaseWait {
            get {
                return ResourceManager.GetString("BroilerDetail_PleaseWait", resourceCulture);
            }
        }
        
        public static string BroilerDetailView_ProgressText {
            get {
                return ResourceManager.GetString("BroilerDetailView_ProgressText", resourceCulture);
            }
        }
        
        public static string BroilerEdit_Lbl_Edit {
            get {
                return ResourceManager.GetString("BroilerEdit_Lbl_Edit", resourceCulture);
            }
        }
        
        public static string BroilerMain_PleaseWait {
            get {
                return ResourceManager.GetString("BroilerMain_PleaseWait", resourceCulture);
            }
        }
        
        public static string BroilerMain_ProgressText {
            get {
                return ResourceManager.GetString("BroilerMain_ProgressText", resourceCulture);
            }
        }
        
        public static string BroilerMainView_PageTitle {
            get {
                return ResourceManager.GetString("BroilerMainView_PageTitle", resourceCulture);
            }
        }
    }
}
