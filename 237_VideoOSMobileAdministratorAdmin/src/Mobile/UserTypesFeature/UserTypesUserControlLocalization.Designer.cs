namespace VideoOS.Mobile.Administrator.Admin.Mobile.UserTypesFeature {
    /// <summary>
    ///   Localized resource class
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class UserTypesUserControlLocalization {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UserTypesUserControlLocalization() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Mobile.Administrator.Admin.Mobile.UserTypesFeature.UserTypesUserControlLocal" +
                            "ization", typeof(UserTypesUserControlLocalization).Assembly);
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
        ///   Looks up a localized string similar to Added Users and Groups.
        /// </summary>
        public static string gbAddedUsersAndGroups_Header {
            get {
                return ResourceManager.GetString("gbAddedUsersAndGroups_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standard User.
        /// </summary>
        public static string lblStandardUser_Text {
            get {
                return ResourceManager.GetString("lblStandardUser_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Super User.
        /// </summary>
        public static string lblSuperUser_Text {
            get {
                return ResourceManager.GetString("lblSuperUser_Text", resourceCulture);
            }
        }
    }
}
