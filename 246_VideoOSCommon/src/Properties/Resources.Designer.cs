namespace VideoOS.Common.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // The strings that this assembly reads, brought over from the Resources and LoginResources
    // classes of VideoOS.Common.Integration (the login labels have no text there either).
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Properties.Resources", typeof(Resources).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value for argument key: Expected Guid string.
        /// </summary>
        internal static string KeyMustBeGuid {
            get {
                return ResourceManager.GetString("KeyMustBeGuid", resourceCulture);
            }
        }
        
        internal static string PasswordLabelSimple {
            get {
                return ResourceManager.GetString("PasswordLabelSimple", resourceCulture);
            }
        }
        
        internal static string PasswordLabelWindows {
            get {
                return ResourceManager.GetString("PasswordLabelWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PTZ event args are not set.
        /// </summary>
        internal static string PTZArgsNull {
            get {
                return ResourceManager.GetString("PTZArgsNull", resourceCulture);
            }
        }
        
        internal static string ServerTypeNameSimple {
            get {
                return ResourceManager.GetString("ServerTypeNameSimple", resourceCulture);
            }
        }
        
        internal static string ServerTypeNameWindows {
            get {
                return ResourceManager.GetString("ServerTypeNameWindows", resourceCulture);
            }
        }
        
        internal static string ServerTypeNameWindowsDefault {
            get {
                return ResourceManager.GetString("ServerTypeNameWindowsDefault", resourceCulture);
            }
        }
        
        internal static string UserLabelSimple {
            get {
                return ResourceManager.GetString("UserLabelSimple", resourceCulture);
            }
        }
        
        internal static string UserLabelWindows {
            get {
                return ResourceManager.GetString("UserLabelWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value for keyfilter value argument: Expected string.
        /// </summary>
        internal static string ValueMustBeString {
            get {
                return ResourceManager.GetString("ValueMustBeString", resourceCulture);
            }
        }
    }
}
