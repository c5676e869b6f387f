namespace VELSANIA.Plugins.Layer.Core.Resources.Strings {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class LayerStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LayerStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MOB.Plugins.Layer.Core.Resources.Strings.LayerStrings", typeof(LayerStrings).Assembly);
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
        
        public static string LayerDetail_Lbl_Name {
            get {
                return ResourceManager.GetString("LayerDetail_Lbl_Name", resourceCulture);
            }
        }
        
        public static string LayerDetail_Lbl_Value {
            get {
                return ResourceManager.GetString("LayerDetail_Lbl_Value", resourceCulture);
            }
        }
        
        public static string Layer_UnableToConnect_Text {
            get {
                return ResourceManager.GetString("Layer_UnableToConnect_Text", resourceCulture);
            }
        }
        
        public static string Layer_Plugin_DisplayName {
            get {
                return ResourceManager.GetString("Layer_Plugin_DisplayName", resourceCulture);
            }
        }
    }
}
