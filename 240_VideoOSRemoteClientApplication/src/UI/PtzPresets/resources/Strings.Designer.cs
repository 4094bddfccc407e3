namespace VideoOS.RemoteClient.Application.UI.PtzPresets.resources {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.UI.PtzPresets.resources.Strings", typeof(Strings).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Add New...
        /// </summary>
        public static string ManagePtzPresetAdd {
            get {
                return ResourceManager.GetString("ManagePtzPresetAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add New Preset Position.
        /// </summary>
        public static string ManagePtzPresetAddTooltip {
            get {
                return ResourceManager.GetString("ManagePtzPresetAddTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string ManagePtzPresetDelete {
            get {
                return ResourceManager.GetString("ManagePtzPresetDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Selected Preset Position.
        /// </summary>
        public static string ManagePtzPresetDeleteTooltip {
            get {
                return ResourceManager.GetString("ManagePtzPresetDeleteTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fixed Presets.
        /// </summary>
        public static string ManagePtzPresetFixed {
            get {
                return ResourceManager.GetString("ManagePtzPresetFixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Down.
        /// </summary>
        public static string ManagePtzPresetMoveDown {
            get {
                return ResourceManager.GetString("ManagePtzPresetMoveDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Down in Order.
        /// </summary>
        public static string ManagePtzPresetMoveDownTooltip {
            get {
                return ResourceManager.GetString("ManagePtzPresetMoveDownTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Up.
        /// </summary>
        public static string ManagePtzPresetMoveUp {
            get {
                return ResourceManager.GetString("ManagePtzPresetMoveUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Up in Order.
        /// </summary>
        public static string ManagePtzPresetMoveUpTooltip {
            get {
                return ResourceManager.GetString("ManagePtzPresetMoveUpTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Preset Position.
        /// </summary>
        public static string ManagePtzPresetNewPresetName {
            get {
                return ResourceManager.GetString("ManagePtzPresetNewPresetName", resourceCulture);
            }
        }
    }
}
