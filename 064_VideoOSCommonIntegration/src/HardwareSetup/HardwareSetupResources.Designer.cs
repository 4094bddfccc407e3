// Written from HardwareSetupInfoManager's calls (no designer or texts of it stand in the tree); its texts are plain placeholders.
namespace VideoOS.Common.Integration.HardwareSetup {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class HardwareSetupResources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal HardwareSetupResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Common.Integration.HardwareSetup.HardwareSetupResources", typeof(HardwareSetupResources).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Cameras.
        /// </summary>
        internal static string DefaultCameraGroupName {
            get {
                return ResourceManager.GetString("DefaultCameraGroupName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The hardware at {0} has already been added..
        /// </summary>
        internal static string MsgBoxHardwareDetectionAlreadyAdded {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionAlreadyAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The remote system at {0} requires administrator access..
        /// </summary>
        internal static string MsgBoxHardwareDetectionRemoteSystemAdminAccess {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionRemoteSystemAdminAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not log on to the remote system at {0}..
        /// </summary>
        internal static string MsgBoxHardwareDetectionRemoteSystemLogOnError {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionRemoteSystemLogOnError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The remote system at {0} has no recording servers..
        /// </summary>
        internal static string MsgBoxHardwareDetectionRemoteSystemNoRecordersError {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionRemoteSystemNoRecordersError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The remote system at {0} could not be set up: {1}.
        /// </summary>
        internal static string MsgBoxHardwareDetectionRemoteSystemSetupError {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionRemoteSystemSetupError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while detecting the hardware at {0}..
        /// </summary>
        internal static string MsgBoxHardwareDetectionSetupException {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionSetupException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No response from the hardware at {0}..
        /// </summary>
        internal static string MsgBoxHardwareDetectionSetupNoResponse {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionSetupNoResponse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The recording server does not support detecting the hardware at {0}..
        /// </summary>
        internal static string MsgBoxHardwareDetectionSetupRecorderNotSupported {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionSetupRecorderNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The recording server is unavailable; the hardware at {0} was not detected..
        /// </summary>
        internal static string MsgBoxHardwareDetectionSetupRecorderUnavailable {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionSetupRecorderUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detecting the hardware at {0} timed out..
        /// </summary>
        internal static string MsgBoxHardwareDetectionSetupTimeout {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionSetupTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1}.
        /// </summary>
        internal static string MsgBoxHardwareDetectionUnsupportedRemoteSystemId {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionUnsupportedRemoteSystemId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The hardware at {0} is not supported. {1}.
        /// </summary>
        internal static string MsgBoxHardwareDetectionUnsupportedUnknownError {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionUnsupportedUnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The hardware at {0} is of an unknown type. {1}.
        /// </summary>
        internal static string MsgBoxHardwareDetectionUnsupportedUnknownType {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionUnsupportedUnknownType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The hardware at {0} has an unknown version. {1}.
        /// </summary>
        internal static string MsgBoxHardwareDetectionUnsupportedUnknownVersion {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionUnsupportedUnknownVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The version of the hardware at {0} is not supported. {1}.
        /// </summary>
        internal static string MsgBoxHardwareDetectionUnsupportedVersion {
            get {
                return ResourceManager.GetString("MsgBoxHardwareDetectionUnsupportedVersion", resourceCulture);
            }
        }
        
    }
}
