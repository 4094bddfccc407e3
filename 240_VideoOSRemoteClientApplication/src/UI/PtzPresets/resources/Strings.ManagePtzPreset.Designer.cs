namespace VideoOS.RemoteClient.Application.UI.PtzPresets.resources {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // The rest of this class (its resource manager and culture, and the other strings) is in Strings.Designer.cs.
    public partial class Strings {
        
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
    }
}
