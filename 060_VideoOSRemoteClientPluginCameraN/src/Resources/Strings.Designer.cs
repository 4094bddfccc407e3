namespace VideoOS.RemoteClient.Plugin.CameraNavigation.Resources {
    using System;
    
    
    /// <summary>
    ///   En strongly-typed resource class, för att slå upp lokaliserade strängar osv.
    /// </summary>
    // Den här klassen har genererats automatiskt av klassen StronglyTypedResourceBuilder
    // -klass via ett verktyg som t.ex. ResGen eller Visual Studio.
    // För att lägga till eller ta bort ett medlem, redigera .ResX-filen och kör sedan ResGen
    // med /str-alternativet, eller skapa om VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returnerar cachade ResourceManager-instansen som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Plugin.CameraNavigation.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätter CurrentUICulture-egenskapen för den aktuella tråden för alla
        ///   resursuppslagningar med hjälp av den här starkt beskrivna resursklassen.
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
        ///   Letar upp en lokaliserad sträng som liknar You are not allowed to browse this map.
        /// </summary>
        public static string BrowseNotAllowed {
            get {
                return ResourceManager.GetString("BrowseNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Camera.
        /// </summary>
        public static string CameraIndicatorOrientationCamera {
            get {
                return ResourceManager.GetString("CameraIndicatorOrientationCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Map.
        /// </summary>
        public static string CameraIndicatorOrientationMap {
            get {
                return ResourceManager.GetString("CameraIndicatorOrientationMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Camera Navigation (not active in setup mode).
        /// </summary>
        public static string CameraNavigationNotActiveInSetup {
            get {
                return ResourceManager.GetString("CameraNavigationNotActiveInSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Camera not available.
        /// </summary>
        public static string CameraNotAvailable {
            get {
                return ResourceManager.GetString("CameraNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Cancel.
        /// </summary>
        public static string CameraSelection_Cancel {
            get {
                return ResourceManager.GetString("CameraSelection_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Error communicating with server.
        /// </summary>
        public static string CameraSelection_CommunicationError {
            get {
                return ResourceManager.GetString("CameraSelection_CommunicationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Loading cameras...
        /// </summary>
        public static string CameraSelection_LoadingCameras {
            get {
                return ResourceManager.GetString("CameraSelection_LoadingCameras", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No camera selected.
        /// </summary>
        public static string CameraSelection_NoCameraSelected {
            get {
                return ResourceManager.GetString("CameraSelection_NoCameraSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No cameras in map available.
        /// </summary>
        public static string CameraSelection_NoCamerasOnMap {
            get {
                return ResourceManager.GetString("CameraSelection_NoCamerasOnMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar OK.
        /// </summary>
        public static string CameraSelection_OK {
            get {
                return ResourceManager.GetString("CameraSelection_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Select camera:.
        /// </summary>
        public static string CameraSelection_SelectCamera {
            get {
                return ResourceManager.GetString("CameraSelection_SelectCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Select camera.
        /// </summary>
        public static string CameraSelection_Title {
            get {
                return ResourceManager.GetString("CameraSelection_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Show the map area around the current camera.
        /// </summary>
        public static string CurrentCameraOverlayTooltip {
            get {
                return ResourceManager.GetString("CurrentCameraOverlayTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No server information available.
        /// </summary>
        public static string Error_Communication_NoServerInfo {
            get {
                return ResourceManager.GetString("Error_Communication_NoServerInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Communication error.
        /// </summary>
        public static string Error_Communication_Title {
            get {
                return ResourceManager.GetString("Error_Communication_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Image copy failed.
        /// </summary>
        public static string FailedToCopyImageFromActiveXHeadline {
            get {
                return ResourceManager.GetString("FailedToCopyImageFromActiveXHeadline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Video may not be enabled on this computer.
        /// </summary>
        public static string FailedToCopyImageFromActiveXText {
            get {
                return ResourceManager.GetString("FailedToCopyImageFromActiveXText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No more than {0} frames per second.
        /// </summary>
        public static string FrameRateLow {
            get {
                return ResourceManager.GetString("FrameRateLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No more than {0} frames per second.
        /// </summary>
        public static string FrameRateMiddle {
            get {
                return ResourceManager.GetString("FrameRateMiddle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar as often as possible.
        /// </summary>
        public static string FrameRateUnlimited {
            get {
                return ResourceManager.GetString("FrameRateUnlimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Uncompressed (2400x1800px).
        /// </summary>
        public static string ImageQualityFull {
            get {
                return ResourceManager.GetString("ImageQualityFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar High (800x600px).
        /// </summary>
        public static string ImageQualityHigh {
            get {
                return ResourceManager.GetString("ImageQualityHigh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Low (200x150px).
        /// </summary>
        public static string ImageQualityLow {
            get {
                return ResourceManager.GetString("ImageQualityLow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Medium (400x300px).
        /// </summary>
        public static string ImageQualityMedium {
            get {
                return ResourceManager.GetString("ImageQualityMedium", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Super High (1600x1200px).
        /// </summary>
        public static string ImageQualitySuperHigh {
            get {
                return ResourceManager.GetString("ImageQualitySuperHigh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar You are not allowed to view video.
        /// </summary>
        public static string LiveNotAllowed {
            get {
                return ResourceManager.GetString("LiveNotAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Event server is not reachable.
        /// </summary>
        public static string MainCameraEventServerUnavailable {
            get {
                return ResourceManager.GetString("MainCameraEventServerUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar You are not allowed to see this camera..
        /// </summary>
        public static string MainCameraNoAccessToCamerasOnMap {
            get {
                return ResourceManager.GetString("MainCameraNoAccessToCamerasOnMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No cameras in map available..
        /// </summary>
        public static string MainCameraNoCamerasOnMap {
            get {
                return ResourceManager.GetString("MainCameraNoCamerasOnMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Server is not reachable.
        /// </summary>
        public static string Map_ServerUnavailable {
            get {
                return ResourceManager.GetString("Map_ServerUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Select map and camera.
        /// </summary>
        public static string MapCameraSelection_Title {
            get {
                return ResourceManager.GetString("MapCameraSelection_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar The map does not exist.
        /// </summary>
        public static string MapDoesNotExist {
            get {
                return ResourceManager.GetString("MapDoesNotExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Existing maps:.
        /// </summary>
        public static string MapSelection_ExistingMaps {
            get {
                return ResourceManager.GetString("MapSelection_ExistingMaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Select map.
        /// </summary>
        public static string MapSelection_Title {
            get {
                return ResourceManager.GetString("MapSelection_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Loading existing maps...
        /// </summary>
        public static string MapSetup_ExistingMapsLoading {
            get {
                return ResourceManager.GetString("MapSetup_ExistingMapsLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Master server.
        /// </summary>
        public static string MapSetup_FolderMasterServer {
            get {
                return ResourceManager.GetString("MapSetup_FolderMasterServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Other servers.
        /// </summary>
        public static string MapSetup_FolderOtherServers {
            get {
                return ResourceManager.GetString("MapSetup_FolderOtherServers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No existing map found or server is not reachable.
        /// </summary>
        public static string MapSetup_NoExistingMapsFound {
            get {
                return ResourceManager.GetString("MapSetup_NoExistingMapsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar No map selected.
        /// </summary>
        public static string MapSetup_NoMapSelected {
            get {
                return ResourceManager.GetString("MapSetup_NoMapSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Loading folders and maps from for server {0}...
        /// </summary>
        public static string MapTrees_ServerNotAvailable {
            get {
                return ResourceManager.GetString("MapTrees_ServerNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar All cameras.
        /// </summary>
        public static string MaxCameraIndicatorsAll {
            get {
                return ResourceManager.GetString("MaxCameraIndicatorsAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Click to center.
        /// </summary>
        public static string PointAndClickModeClickToCenter {
            get {
                return ResourceManager.GetString("PointAndClickModeClickToCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Use default.
        /// </summary>
        public static string PointAndClickModeUseDefault {
            get {
                return ResourceManager.GetString("PointAndClickModeUseDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Virtual joystick.
        /// </summary>
        public static string PointAndClickModeVirtualJoystick {
            get {
                return ResourceManager.GetString("PointAndClickModeVirtualJoystick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Could not print this image..
        /// </summary>
        public static string PrintErrorMessageBoxText {
            get {
                return ResourceManager.GetString("PrintErrorMessageBoxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Printing error.
        /// </summary>
        public static string PrintErrorMessageBoxTitle {
            get {
                return ResourceManager.GetString("PrintErrorMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar There was no image available to print. Please try again..
        /// </summary>
        public static string PrintErrorNoImageAvailableMessageBoxText {
            get {
                return ResourceManager.GetString("PrintErrorNoImageAvailableMessageBoxText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar 360° lens position - Go.
        /// </summary>
        public static string PtzLoad360LensPosToolbarItemText {
            get {
                return ResourceManager.GetString("PtzLoad360LensPosToolbarItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Assign preset positions....
        /// </summary>
        public static string PtzManagePresetsToolbarItemText {
            get {
                return ResourceManager.GetString("PtzManagePresetsToolbarItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Center position - Go.
        /// </summary>
        public static string PtzPresetHomeToolbarItemText {
            get {
                return ResourceManager.GetString("PtzPresetHomeToolbarItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar 360° lens position - Set.
        /// </summary>
        public static string PtzSave360LensPosToolbarItemText {
            get {
                return ResourceManager.GetString("PtzSave360LensPosToolbarItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Record for a maximum of {0} minutes.
        /// </summary>
        public static string StartRecordingToolBarItemTextMinutes {
            get {
                return ResourceManager.GetString("StartRecordingToolBarItemTextMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Record for a maximum of {0} seconds.
        /// </summary>
        public static string StartRecordingToolBarItemTextSeconds {
            get {
                return ResourceManager.GetString("StartRecordingToolBarItemTextSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Event server is not reachable.
        /// </summary>
        public static string SubMapEventServerUnavailable {
            get {
                return ResourceManager.GetString("SubMapEventServerUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Go to home map.
        /// </summary>
        public static string SubMapHomeButtonToolTip {
            get {
                return ResourceManager.GetString("SubMapHomeButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Available maps.
        /// </summary>
        public static string SubMapListTitle {
            get {
                return ResourceManager.GetString("SubMapListTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Go to most commonly used map or go to parent map.
        /// </summary>
        public static string SubMapUpButtonToolTip {
            get {
                return ResourceManager.GetString("SubMapUpButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Go to parent map.
        /// </summary>
        public static string TitlebarBackButtonToolTip {
            get {
                return ResourceManager.GetString("TitlebarBackButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Go to most commonly used map.
        /// </summary>
        public static string TitlebarHomeButtonToolTip {
            get {
                return ResourceManager.GetString("TitlebarHomeButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Letar upp en lokaliserad sträng som liknar Single camera.
        /// </summary>
        public static string ViewItemName {
            get {
                return ResourceManager.GetString("ViewItemName", resourceCulture);
            }
        }
    }
}
