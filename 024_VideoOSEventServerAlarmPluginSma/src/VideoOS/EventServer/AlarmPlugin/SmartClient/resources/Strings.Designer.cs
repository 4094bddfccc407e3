namespace VideoOS.EventServer.AlarmPlugin.SmartClient.resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // Denne klasse er automatisk genereret af StronglyTypedResourceBuilder
    // via et værktøj som ResGen eller Visual Studio.
    // For at tilføje eller fjerne et medlem, skal du redigere .ResX-filen og derefter køre ResGen
    // med /str valgmuligheden, eller genopbygge dit VS-projekt.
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
        ///   Returnerer cachelagret ResourceManager-instans, der anvendes af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.EventServer.AlarmPlugin.SmartClient.resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Tilsidesætter den aktuelle trådcurrentUICulture-ejendom for alle
        ///   ressourceopslag, der anvender denne stærkt indtastede ressourceklasse.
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

        public static string AlarmPreviewOffset
        {
            get
            {
                return ResourceManager.GetString("AlarmPreviewOffset", resourceCulture);
            }
        }
        public static string AlarmSettingsPanelDisplayAlarmDesktopNotificationCheckBox
        {
            get
            {
                return ResourceManager.GetString("AlarmSettingsPanelDisplayAlarmDesktopNotificationCheckBox", resourceCulture);
            }
        }

        public static string AlarmSettingsPanelFollowServerCheckBox
        {
            get
            {
                return ResourceManager.GetString("AlarmSettingsPanelFollowServerCheckBox", resourceCulture);
            }
        }
        public static string AlarmSettingsPanelNotificationsHeader
        {
            get
            {
                return ResourceManager.GetString("AlarmSettingsPanelNotificationsHeader", resourceCulture);
            }
        }

        public static string AlarmSettingsPanelPlaySoundNotificationCheckBox
        {
            get
            {
                return ResourceManager.GetString("AlarmSettingsPanelPlaySoundNotificationCheckBox", resourceCulture);
            }
        }

        public static string AlarmToastLinkActionText
        {
            get
            {
                return ResourceManager.GetString("AlarmToastLinkActionText", resourceCulture);
            }
        }

        public static string AlarmToastLinkActionTextPlural
        {
            get
            {
                return ResourceManager.GetString("AlarmToastLinkActionTextPlural", resourceCulture);
            }
        }
        
        public static string DataSourceComboBoxAlarmItem
        {
            get
            {
                return ResourceManager.GetString("DataSourceComboBoxAlarmItem", resourceCulture);
            }
        }

        public static string DataSourceComboBoxEventItem
        {
            get
            {
                return ResourceManager.GetString("DataSourceComboBoxEventItem", resourceCulture);
            }
        }

        public static string DataSourceTextBlock
        {
            get
            {
                return ResourceManager.GetString("DataSourceTextBlock", resourceCulture);
            }
        }

        public static string MaxRowsTextBlockText {
            get {
                return ResourceManager.GetString("MaxRowsTextBlockText", resourceCulture);
            }
        }

        public static string PreviewMostRecentAlarm {
            get {
                return ResourceManager.GetString("PreviewMostRecentAlarm", resourceCulture);
            }
        }

        public static string AlarmAutoStartPlayback {
            get {
                return ResourceManager.GetString("AlarmAutoStartPlayback", resourceCulture);
            }
        }

        public static string ShowDuplicateCamerasCheckBoxContent {
            get {
                return ResourceManager.GetString("ShowDuplicateCamerasCheckBoxContent", resourceCulture);
            }
        }
        
        public static string ShowEventSourceCamerasCheckBoxContent {
            get {
                return ResourceManager.GetString("ShowEventSourceCamerasCheckBoxContent", resourceCulture);
            }
        }
        

        public static string ShowNavTreeCheckBoxContent {
            get {
                return ResourceManager.GetString("ShowNavTreeCheckBoxContent", resourceCulture);
            }
        }

        public static string ShowOverlayCheckBoxContent {
            get {
                return ResourceManager.GetString("ShowOverlayCheckBoxContent", resourceCulture);
            }
        }

        public static string ShowRelatedCamerasCheckBoxContent {
            get {
                return ResourceManager.GetString("ShowRelatedCamerasCheckBoxContent", resourceCulture);
            }
        }

        public static string ZonesNone {
            get {
                return ResourceManager.GetString("ZonesNone", resourceCulture);
            }
        }
    }
}
