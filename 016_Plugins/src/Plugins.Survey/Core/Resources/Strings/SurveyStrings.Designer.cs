namespace VELSANIA.Plugins.Survey.Core.Resources.Strings {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SurveyStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal SurveyStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MOB.Plugins.Survey.Core.Resources.Strings.SurveyStrings", typeof(SurveyStrings).Assembly);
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
        
        public static string DashboardSurveyDetail_HeaderOnOff_Text {
            get {
                return ResourceManager.GetString("DashboardSurveyDetail_HeaderOnOff_Text", resourceCulture);
            }
        }
        
        public static string Survey_Plugin_DisplayName {
            get {
                return ResourceManager.GetString("Survey_Plugin_DisplayName", resourceCulture);
            }
        }
        
        public static string Survey_UnableToConnect_Text {
            get {
                return ResourceManager.GetString("Survey_UnableToConnect_Text", resourceCulture);
            }
        }
        
        public static string SurveyDetail_Lbl_Name {
            get {
                return ResourceManager.GetString("SurveyDetail_Lbl_Name", resourceCulture);
            }
        }
        
        public static string SurveyDetail_Lbl_Value {
            get {
                return ResourceManager.GetString("SurveyDetail_Lbl_Value", resourceCulture);
            }
        }
        
        public static string SurveySummary_Column_Location {
            get {
                return ResourceManager.GetString("SurveySummary_Column_Location", resourceCulture);
            }
        }
    }
}
