namespace VideoOS.Common.Integration.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EvidenceLock {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EvidenceLock() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Integration.Properties.EvidenceLock", typeof(EvidenceLock).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string EvidenceLock_Default {
            get {
                return ResourceManager.GetString("EvidenceLock_Default", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeDay {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeDay", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeDays {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeDays", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeIndefinite {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeIndefinite", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeMonth {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeMonth", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeMonths {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeMonths", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeUserDefined {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeUserDefined", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeWeek {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeWeek", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeWeeks {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeWeeks", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeYear {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeYear", resourceCulture);
            }
        }
        
        internal static string EvidenceLock_TimeYears {
            get {
                return ResourceManager.GetString("EvidenceLock_TimeYears", resourceCulture);
            }
        }
    }
}
