namespace VideoOS.UI.Common.WPF.Dashboard.resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.UI.Common.WPF.Dashboard.resources.Strings", typeof(Strings).Assembly);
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
        ///   Looks up a localized string similar to The connection to the camera is broken.
        /// </summary>
        public static string CameraState_ConnectionBroken {
            get {
                return ResourceManager.GetString("CameraState_ConnectionBroken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The camera's database is being repaired.
        /// </summary>
        public static string CameraState_DbRepair {
            get {
                return ResourceManager.GetString("CameraState_DbRepair", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The camera is not licensed.
        /// </summary>
        public static string CameraState_LicenseError {
            get {
                return ResourceManager.GetString("CameraState_LicenseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The camera's recording database overflows.
        /// </summary>
        public static string CameraState_Overflow {
            get {
                return ResourceManager.GetString("CameraState_Overflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The camera's recordings cannot be written to the database.
        /// </summary>
        public static string CameraState_WriteDatabaseError {
            get {
                return ResourceManager.GetString("CameraState_WriteDatabaseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more cameras report an error.
        /// </summary>
        public static string TooltipCameraStateTileText {
            get {
                return ResourceManager.GetString("TooltipCameraStateTileText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The failover server is not authorized on the recording server.
        /// </summary>
        public static string TooltipFailoverServerAuthorizationErrorTextShort {
            get {
                return ResourceManager.GetString("TooltipFailoverServerAuthorizationErrorTextShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The failover server is not authorized on its own service.
        /// </summary>
        public static string TooltipFailoverServerLocalAuthorizationErrorTextShort {
            get {
                return ResourceManager.GetString("TooltipFailoverServerLocalAuthorizationErrorTextShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The secure connection to the failover server's own service failed.
        /// </summary>
        public static string TooltipFailoverServerLocalSSLErrorTextShort {
            get {
                return ResourceManager.GetString("TooltipFailoverServerLocalSSLErrorTextShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The secure connection between the failover server and the recording server failed.
        /// </summary>
        public static string TooltipFailoverServerSSLErrorTextShort {
            get {
                return ResourceManager.GetString("TooltipFailoverServerSSLErrorTextShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data from one or more servers since {0}.
        /// </summary>
        public static string TooltipMultiServerWarningText {
            get {
                return ResourceManager.GetString("TooltipMultiServerWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more services report an error.
        /// </summary>
        public static string TooltipMultiServiceErrorTileText {
            get {
                return ResourceManager.GetString("TooltipMultiServiceErrorTileText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The service does not respond. Last update: {0}.
        /// </summary>
        public static string TooltipServiceWarning {
            get {
                return ResourceManager.GetString("TooltipServiceWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The service does not respond.
        /// </summary>
        public static string TooltipServiceWarningShort {
            get {
                return ResourceManager.GetString("TooltipServiceWarningShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data from the camera since {0}.
        /// </summary>
        public static string TooltipSingleCameraWarningText {
            get {
                return ResourceManager.GetString("TooltipSingleCameraWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data from the camera.
        /// </summary>
        public static string TooltipSingleCameraWarningTextShort {
            get {
                return ResourceManager.GetString("TooltipSingleCameraWarningTextShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data from the server since {0}.
        /// </summary>
        public static string TooltipSingleServerWarningText {
            get {
                return ResourceManager.GetString("TooltipSingleServerWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No data from the server.
        /// </summary>
        public static string TooltipSingleServerWarningTextShort {
            get {
                return ResourceManager.GetString("TooltipSingleServerWarningTextShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera.
        /// </summary>
        public static string CameraNewEditTileComboTitle {
            get {
                return ResourceManager.GetString("CameraNewEditTileComboTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customize dashboard.
        /// </summary>
        public static string CustomizeDashboardWindowTitle {
            get {
                return ResourceManager.GetString("CustomizeDashboardWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera tiles.
        /// </summary>
        public static string CustomizeWindowCameraTilesListBoxHeading {
            get {
                return ResourceManager.GetString("CustomizeWindowCameraTilesListBoxHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server tiles.
        /// </summary>
        public static string CustomizeWindowServerTilesListBoxHeading {
            get {
                return ResourceManager.GetString("CustomizeWindowServerTilesListBoxHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit camera tile.
        /// </summary>
        public static string EditTileWindowTitleCamera {
            get {
                return ResourceManager.GetString("EditTileWindowTitleCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit server tile.
        /// </summary>
        public static string EditTileWindowTitleServer {
            get {
                return ResourceManager.GetString("EditTileWindowTitleServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} min.
        /// </summary>
        public static string MinutesShort {
            get {
                return ResourceManager.GetString("MinutesShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitoring parameters.
        /// </summary>
        public static string NewTileTickBoxTitle {
            get {
                return ResourceManager.GetString("NewTileTickBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New camera tile.
        /// </summary>
        public static string NewTileWindowTitleCamera {
            get {
                return ResourceManager.GetString("NewTileWindowTitleCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New server tile.
        /// </summary>
        public static string NewTileWindowTitleServer {
            get {
                return ResourceManager.GetString("NewTileWindowTitleServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search camera groups.
        /// </summary>
        public static string SearchCameraGroupWatermark {
            get {
                return ResourceManager.GetString("SearchCameraGroupWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No camera groups found.
        /// </summary>
        public static string SearchNoCameraGroupsFound {
            get {
                return ResourceManager.GetString("SearchNoCameraGroupsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} sec.
        /// </summary>
        public static string SecondsShort {
            get {
                return ResourceManager.GetString("SecondsShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a camera....
        /// </summary>
        public static string SelectCamera {
            get {
                return ResourceManager.GetString("SelectCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a server....
        /// </summary>
        public static string SelectServer {
            get {
                return ResourceManager.GetString("SelectServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        public static string ServerNewEditTileComboTitle {
            get {
                return ResourceManager.GetString("ServerNewEditTileComboTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Server.
        /// </summary>
        public static string SingleServer {
            get {
                return ResourceManager.GetString("SingleServer", resourceCulture);
            }
        }
    }
}
