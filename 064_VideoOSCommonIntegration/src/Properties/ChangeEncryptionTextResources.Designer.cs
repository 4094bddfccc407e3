namespace VideoOS.Common.Integration.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ChangeEncryptionTextResources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ChangeEncryptionTextResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Integration.Properties.ChangeEncryptionTextResources", typeof(ChangeEncryptionTextResources).Assembly);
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
        
        internal static string CreateDefaultConfigFromCertificateFailed {
            get {
                return ResourceManager.GetString("CreateDefaultConfigFromCertificateFailed", resourceCulture);
            }
        }

        internal static string DeleteSslConfigurationFailed {
            get {
                return ResourceManager.GetString("DeleteSslConfigurationFailed", resourceCulture);
            }
        }

        internal static string EnforceSslConfigurationFailed {
            get {
                return ResourceManager.GetString("EnforceSslConfigurationFailed", resourceCulture);
            }
        }

        internal static string EnforceUrlReservationFailed {
            get {
                return ResourceManager.GetString("EnforceUrlReservationFailed", resourceCulture);
            }
        }

        internal static string FindServiceUserFailed {
            get {
                return ResourceManager.GetString("FindServiceUserFailed", resourceCulture);
            }
        }

        internal static string FindServiceUserSidFailed {
            get {
                return ResourceManager.GetString("FindServiceUserSidFailed", resourceCulture);
            }
        }
    }
}
