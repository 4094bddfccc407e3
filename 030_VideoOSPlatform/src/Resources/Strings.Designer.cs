namespace VideoOS.Platform.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Platform.Resources.Strings", typeof(Strings).Assembly);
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
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookmark.
        /// </summary>
        public static string Bookmark {
            get {
                return ResourceManager.GetString("Bookmark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string BookmarkSearchResultConfigurationPropertyTitleDescription {
            get {
                return ResourceManager.GetString("BookmarkSearchResultConfigurationPropertyTitleDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Headline.
        /// </summary>
        public static string BookmarkSearchResultConfigurationPropertyTitleHeader {
            get {
                return ResourceManager.GetString("BookmarkSearchResultConfigurationPropertyTitleHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference.
        /// </summary>
        public static string BookmarkSearchResultConfigurationPropertyTitleReference {
            get {
                return ResourceManager.GetString("BookmarkSearchResultConfigurationPropertyTitleReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string BookmarkSearchResultConfigurationPropertyTitleUser {
            get {
                return ResourceManager.GetString("BookmarkSearchResultConfigurationPropertyTitleUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera.
        /// </summary>
        public static string Camera {
            get {
                return ResourceManager.GetString("Camera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event.
        /// </summary>
        public static string Event {
            get {
                return ResourceManager.GetString("Event", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map location.
        /// </summary>
        public static string GisMapLocation {
            get {
                return ResourceManager.GetString("GisMapLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hardware.
        /// </summary>
        public static string Hardware {
            get {
                return ResourceManager.GetString("Hardware", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input.
        /// </summary>
        public static string InputEvent {
            get {
                return ResourceManager.GetString("InputEvent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout group.
        /// </summary>
        public static string LayoutGroup {
            get {
                return ResourceManager.GetString("LayoutGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading....
        /// </summary>
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Matrix.
        /// </summary>
        public static string Matrix {
            get {
                return ResourceManager.GetString("Matrix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metadata.
        /// </summary>
        public static string Metadata {
            get {
                return ResourceManager.GetString("Metadata", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Microphone.
        /// </summary>
        public static string Microphone {
            get {
                return ResourceManager.GetString("Microphone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monitor.
        /// </summary>
        public static string Monitor {
            get {
                return ResourceManager.GetString("Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output.
        /// </summary>
        public static string Output {
            get {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Age of the person.
        /// </summary>
        public static string PersonAgeSearchFilter_Description {
            get {
                return ResourceManager.GetString("PersonAgeSearchFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Age (years).
        /// </summary>
        public static string PersonAgeSearchFilter_Name {
            get {
                return ResourceManager.GetString("PersonAgeSearchFilter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Age.
        /// </summary>
        public static string PersonAgeSearchFilter_Name_WithoutUnit {
            get {
                return ResourceManager.GetString("PersonAgeSearchFilter_Name_WithoutUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender of the person.
        /// </summary>
        public static string PersonGenderSearchFilter_Description {
            get {
                return ResourceManager.GetString("PersonGenderSearchFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Female.
        /// </summary>
        public static string PersonGenderSearchFilter_GenderFemale {
            get {
                return ResourceManager.GetString("PersonGenderSearchFilter_GenderFemale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Male.
        /// </summary>
        public static string PersonGenderSearchFilter_GenderMale {
            get {
                return ResourceManager.GetString("PersonGenderSearchFilter_GenderMale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any gender.
        /// </summary>
        public static string PersonGenderSearchFilter_GenderNotSelected {
            get {
                return ResourceManager.GetString("PersonGenderSearchFilter_GenderNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gender.
        /// </summary>
        public static string PersonGenderSearchFilter_Name {
            get {
                return ResourceManager.GetString("PersonGenderSearchFilter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen.
        /// </summary>
        public static string PhysicalScreen {
            get {
                return ResourceManager.GetString("PhysicalScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} days.
        /// </summary>
        public static string PlaybackUserControlMini_MultiDays {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_MultiDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} hours.
        /// </summary>
        public static string PlaybackUserControlMini_MultiHours {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_MultiHours", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} minutes.
        /// </summary>
        public static string PlaybackUserControlMini_MultiMinutes {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_MultiMinutes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} weeks.
        /// </summary>
        public static string PlaybackUserControlMini_MultiWeeks {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_MultiWeeks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 day.
        /// </summary>
        public static string PlaybackUserControlMini_SingleDay {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_SingleDay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 hour.
        /// </summary>
        public static string PlaybackUserControlMini_SingleHour {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_SingleHour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 minute.
        /// </summary>
        public static string PlaybackUserControlMini_SingleMinute {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_SingleMinute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 week.
        /// </summary>
        public static string PlaybackUserControlMini_SingleWeek {
            get {
                return ResourceManager.GetString("PlaybackUserControlMini_SingleWeek", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preset.
        /// </summary>
        public static string Preset {
            get {
                return ResourceManager.GetString("Preset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restricted media.
        /// </summary>
        public static string RestrictedMedia {
            get {
                return ResourceManager.GetString("RestrictedMedia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restricted live media.
        /// </summary>
        public static string RestrictedMediaLive {
            get {
                return ResourceManager.GetString("RestrictedMediaLive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Role.
        /// </summary>
        public static string Role {
            get {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} selected.
        /// </summary>
        public static string SelectionFilterValueFallbackDisplayValue {
            get {
                return ResourceManager.GetString("SelectionFilterValueFallbackDisplayValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Server.
        /// </summary>
        public static string Server {
            get {
                return ResourceManager.GetString("Server", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        public static string SmartClientView {
            get {
                return ResourceManager.GetString("SmartClientView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View item.
        /// </summary>
        public static string SmartClientViewItem {
            get {
                return ResourceManager.GetString("SmartClientViewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Window.
        /// </summary>
        public static string SmartClientWindow {
            get {
                return ResourceManager.GetString("SmartClientWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Wall.
        /// </summary>
        public static string SmartWall {
            get {
                return ResourceManager.GetString("SmartWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smart Wall preset.
        /// </summary>
        public static string SmartwallPreset {
            get {
                return ResourceManager.GetString("SmartwallPreset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speaker.
        /// </summary>
        public static string Speaker {
            get {
                return ResourceManager.GetString("Speaker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        public static string SystemFolder {
            get {
                return ResourceManager.GetString("SystemFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time profile.
        /// </summary>
        public static string TimeProfile {
            get {
                return ResourceManager.GetString("TimeProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transact source.
        /// </summary>
        public static string Transact {
            get {
                return ResourceManager.GetString("Transact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Beige.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorBeige {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorBeige", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Black.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorBlack {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorBlack", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blue.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorBlue {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorBlue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Green.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorGreen {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorGreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grey.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorGrey {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorGrey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any color.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorNotSelected {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorNotSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Red.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorRed {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorRed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to White.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorWhite {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorWhite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yellow.
        /// </summary>
        public static string VehicleColorSearchFilter_ColorYellow {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_ColorYellow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color of the vehicle.
        /// </summary>
        public static string VehicleColorSearchFilter_Description {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vehicle color.
        /// </summary>
        public static string VehicleColorSearchFilter_Name {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search colors.
        /// </summary>
        public static string VehicleColorSearchFilter_SearchWatermark {
            get {
                return ResourceManager.GetString("VehicleColorSearchFilter_SearchWatermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License plate of the vehicle.
        /// </summary>
        public static string VehicleLicensePlateSearchFilter_Description {
            get {
                return ResourceManager.GetString("VehicleLicensePlateSearchFilter_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License plate.
        /// </summary>
        public static string VehicleLicensePlateSearchFilter_Name {
            get {
                return ResourceManager.GetString("VehicleLicensePlateSearchFilter_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter license plate.
        /// </summary>
        public static string VehicleLicensePlateSearchFilter_Watermark {
            get {
                return ResourceManager.GetString("VehicleLicensePlateSearchFilter_Watermark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Workspace.
        /// </summary>
        public static string WorkSpace {
            get {
                return ResourceManager.GetString("WorkSpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All map locations.
        /// </summary>
        public static string AllGisMapLocations {
            get {
                return ResourceManager.GetString("AllGisMapLocations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access control system.
        /// </summary>
        public static string AccessControlSystem {
            get {
                return ResourceManager.GetString("AccessControlSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access control unit.
        /// </summary>
        public static string AccessControlUnit {
            get {
                return ResourceManager.GetString("AccessControlUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access control event source.
        /// </summary>
        public static string AccessControlEventSourceKind {
            get {
                return ResourceManager.GetString("AccessControlEventSourceKind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Units.
        /// </summary>
        public static string AccessControlUnitGroupName {
            get {
                return ResourceManager.GetString("AccessControlUnitGroupName", resourceCulture);
            }
        }
    }
}
