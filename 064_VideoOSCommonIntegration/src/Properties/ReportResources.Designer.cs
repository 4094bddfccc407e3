namespace VideoOS.Common.Integration.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ReportResources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ReportResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Integration.Properties.ReportResources", typeof(ReportResources).Assembly);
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
        
        internal static string ContactResellerAdditionalLicenses {
            get {
                return ResourceManager.GetString("ContactResellerAdditionalLicenses", resourceCulture);
            }
        }
        
        internal static string DeviceLicensesRequired {
            get {
                return ResourceManager.GetString("DeviceLicensesRequired", resourceCulture);
            }
        }
        
        internal static string DeviceListHeader {
            get {
                return ResourceManager.GetString("DeviceListHeader", resourceCulture);
            }
        }
        
        internal static string HeaderDeviceModelName {
            get {
                return ResourceManager.GetString("HeaderDeviceModelName", resourceCulture);
            }
        }
        
        internal static string HeaderDriverName {
            get {
                return ResourceManager.GetString("HeaderDriverName", resourceCulture);
            }
        }
        
        internal static string HeaderInformationLicenses {
            get {
                return ResourceManager.GetString("HeaderInformationLicenses", resourceCulture);
            }
        }
        
        internal static string HeaderMissingLicenses {
            get {
                return ResourceManager.GetString("HeaderMissingLicenses", resourceCulture);
            }
        }
        
        internal static string InformationTitle {
            get {
                return ResourceManager.GetString("InformationTitle", resourceCulture);
            }
        }
        
        internal static string PrintHint {
            get {
                return ResourceManager.GetString("PrintHint", resourceCulture);
            }
        }
        
        internal static string SingleLicensableDeviceCount {
            get {
                return ResourceManager.GetString("SingleLicensableDeviceCount", resourceCulture);
            }
        }
        
        internal static string SupportedDeviceListLink {
            get {
                return ResourceManager.GetString("SupportedDeviceListLink", resourceCulture);
            }
        }
        
        internal static string TotalMissingLicenses {
            get {
                return ResourceManager.GetString("TotalMissingLicenses", resourceCulture);
            }
        }
        
        internal static string TotalPurchasedLicenses {
            get {
                return ResourceManager.GetString("TotalPurchasedLicenses", resourceCulture);
            }
        }
        
        internal static string UserAssignedName {
            get {
                return ResourceManager.GetString("UserAssignedName", resourceCulture);
            }
        }
        
        internal static string WarningTitle {
            get {
                return ResourceManager.GetString("WarningTitle", resourceCulture);
            }
        }
    }
}
