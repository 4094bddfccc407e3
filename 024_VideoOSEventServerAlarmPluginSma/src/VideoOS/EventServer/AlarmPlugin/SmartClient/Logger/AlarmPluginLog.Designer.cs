namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Logger {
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
    public class AlarmPluginLog {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AlarmPluginLog() {
        }
        
        /// <summary>
        ///   Returnerer cachelagret ResourceManager-instans, der anvendes af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.EventServer.AlarmPlugin.SmartClient.Logger.AlarmPluginLog", typeof(AlarmPluginLog).Assembly);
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
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Standard.
        /// </summary>
        public static string Enum_AccessGranted_Default {
            get {
                return ResourceManager.GetString("Enum_AccessGranted_Default", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Nægtet.
        /// </summary>
        public static string Enum_AccessGranted_Denied {
            get {
                return ResourceManager.GetString("Enum_AccessGranted_Denied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Givet.
        /// </summary>
        public static string Enum_AccessGranted_Granted {
            get {
                return ResourceManager.GetString("Enum_AccessGranted_Granted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Udskriv alarm.
        /// </summary>
        public static string Enum_AuditType_Print_alarm {
            get {
                return ResourceManager.GetString("Enum_AuditType_Print_alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Se alarm.
        /// </summary>
        public static string Enum_AuditType_View_alarm {
            get {
                return ResourceManager.GetString("Enum_AuditType_View_alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Se alarmliste.
        /// </summary>
        public static string Enum_AuditType_View_alarm_list {
            get {
                return ResourceManager.GetString("Enum_AuditType_View_alarm_list", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Udskriv alarm.
        /// </summary>
        public static string Enum_category_Print_alarm {
            get {
                return ResourceManager.GetString("Enum_category_Print_alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Se alarm.
        /// </summary>
        public static string Enum_category_View_alarm {
            get {
                return ResourceManager.GetString("Enum_category_View_alarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Se alarmliste.
        /// </summary>
        public static string Enum_category_View_alarm_list {
            get {
                return ResourceManager.GetString("Enum_category_View_alarm_list", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Revision.
        /// </summary>
        public static string Enum_group_Audit {
            get {
                return ResourceManager.GetString("Enum_group_Audit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Alarmer.
        /// </summary>
        public static string Enum_objecttype_Alarms {
            get {
                return ResourceManager.GetString("Enum_objecttype_Alarms", resourceCulture);
            }
        }

        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Alarmer.
        /// </summary>
        public static string Enum_ResourceType_Alarms {
            get {
                return ResourceManager.GetString("Enum_ResourceType_Alarms", resourceCulture);
            }
        }

        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Info.
        /// </summary>
        public static string Enum_severity_Info {
            get {
                return ResourceManager.GetString("Enum_severity_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Success.
        /// </summary>
        public static string Enum_status_Success {
            get {
                return ResourceManager.GetString("Enum_status_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner AccessGranted.
        /// </summary>
        public static string Field_AccessGranted {
            get {
                return ResourceManager.GetString("Field_AccessGranted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner AuditType.
        /// </summary>
        public static string Field_AuditType {
            get {
                return ResourceManager.GetString("Field_AuditType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner ResourceId.
        /// </summary>
        public static string Field_ResourceId {
            get {
                return ResourceManager.GetString("Field_ResourceId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner ResourceLocation.
        /// </summary>
        public static string Field_ResourceLocation {
            get {
                return ResourceManager.GetString("Field_ResourceLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner ResourceName.
        /// </summary>
        public static string Field_ResourceName {
            get {
                return ResourceManager.GetString("Field_ResourceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner ResourceType.
        /// </summary>
        public static string Field_ResourceType {
            get {
                return ResourceManager.GetString("Field_ResourceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Alarmudskrivning [@RelatedItem@/@StartTime(yyyyMMdd;HH:mm)@-@EndTime(yyyyMMdd;HH:mm)@/@Query()@/@Encode()@/@FilteredAlarms()@/@FullCount()@/@SortOrder()@/@Source()@/@CaptureReason()@].
        /// </summary>
        public static string PrintAlarmClient {
            get {
                return ResourceManager.GetString("PrintAlarmClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Alarmvisning [@RelatedItem@/@ShowAlarm(EventId=@/@AlarmId)@/@Encode()@/@Viewed()@/@NonViewedAlarms()@/@AlarmStartTime()@/@AlarmEndTime()@].
        /// </summary>
        public static string ViewAlarmClient {
            get {
                return ResourceManager.GetString("ViewAlarmClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Alarmlistevisning [@RelatedItem@/@ShowList@/@Conditions()].
        /// </summary>
        public static string ViewAlarmListStartClient {
            get {
                return ResourceManager.GetString("ViewAlarmListStartClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Slår en lokaliseret streng op, der ligner Alarmlistevisning [@RelatedItem@/@CloseList].
        /// </summary>
        public static string ViewAlarmListStopClient {
            get {
                return ResourceManager.GetString("ViewAlarmListStopClient", resourceCulture);
            }
        }
    }
}
