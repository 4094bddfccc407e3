namespace VideoOS.Joystick.resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   The display names of the joystick inputs; the texts are those of the client's joystick
    ///   settings (046) for the same names.
    /// </summary>
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Joystick.resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RX.
        /// </summary>
        internal static string AxisDisplayNameRx {
            get {
                return ResourceManager.GetString("AxisDisplayNameRx", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RY.
        /// </summary>
        internal static string AxisDisplayNameRy {
            get {
                return ResourceManager.GetString("AxisDisplayNameRy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RZ.
        /// </summary>
        internal static string AxisDisplayNameRz {
            get {
                return ResourceManager.GetString("AxisDisplayNameRz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SLIDER-A.
        /// </summary>
        internal static string AxisDisplayNameSliderA {
            get {
                return ResourceManager.GetString("AxisDisplayNameSliderA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SLIDER-B.
        /// </summary>
        internal static string AxisDisplayNameSliderB {
            get {
                return ResourceManager.GetString("AxisDisplayNameSliderB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        internal static string AxisDisplayNameX {
            get {
                return ResourceManager.GetString("AxisDisplayNameX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Y.
        /// </summary>
        internal static string AxisDisplayNameY {
            get {
                return ResourceManager.GetString("AxisDisplayNameY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z.
        /// </summary>
        internal static string AxisDisplayNameZ {
            get {
                return ResourceManager.GetString("AxisDisplayNameZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BASIC BUTTON.
        /// </summary>
        internal static string ButtonDisplayName {
            get {
                return ResourceManager.GetString("ButtonDisplayName", resourceCulture);
            }
        }
    }
}
