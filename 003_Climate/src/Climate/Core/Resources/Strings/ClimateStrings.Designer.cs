namespace VELSANIA.Plugins.Climate.Core.Resources.Strings {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ClimateStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ClimateStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MOB.Plugins.Climate.Core.Resources.Strings.ClimateStrings", typeof(ClimateStrings).Assembly);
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
        
        public static string ClimateDetail_Lbl_Name {
            get {
                return ResourceManager.GetString("ClimateDetail_Lbl_Name", resourceCulture);
            }
        }
        
        public static string ClimateDetail_Lbl_Value {
            get {
                return ResourceManager.GetString("ClimateDetail_Lbl_Value", resourceCulture);
            }
        }
        
        public static string Climate_UnableToConnect_Text {
            get {
                return ResourceManager.GetString("Climate_UnableToConnect_Text", resourceCulture);
            }
        }
        
        public static string Climate_Plugin_DisplayName {
            get {
                return ResourceManager.GetString("Climate_Plugin_DisplayName", resourceCulture);
            }
        }
    }
}
