namespace VideoOS.Administration.AddIn.ConfigReports {
    /// <summary>
    ///   En resursklass med inkapsling av starkt skriven typ för söknings- mm för lokaliserade strängar m.m.
    /// </summary>
    // Klassen har genererats automatiskt av klassen StronglyTypedResourceBuilder
    // med hjälp av ett verktyg som Strongly Typed Resource Builder.
    // Om du vill lägga till eller ta bort en medlem måste du redigera .ResX-filen och sedan
    // skapa på nytt med ResGen
    // med /str, eller dubbelklicka på projektet i Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PermissionControlResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PermissionControlResources() {
        }
        
        /// <summary>
        ///   Returnerar den cachelagrade ResourceManager-instans som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.Administration.AddIn.ConfigReports.PermissionControlResources", typeof(PermissionControlResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätter den aktuella trådens CurrentUICulture-egenskap för alla
        ///   resursuppslagningar med hjälp av den här starkt skrivna resursklassen.
        /// </summary>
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
        ///   Söker efter en lokaliserad sträng som liknar ACTIVATE.
        /// </summary>
        internal static string ACTIVATE {
            get {
                return ResourceManager.GetString("ACTIVATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ACTIVATE PTZ PRESET.
        /// </summary>
        internal static string ACTIVATE_PTZ_PRESET {
            get {
                return ResourceManager.GetString("ACTIVATE_PTZ_PRESET", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ADD HARDWARE.
        /// </summary>
        internal static string ADD_HARDWARE {
            get {
                return ResourceManager.GetString("ADD_HARDWARE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ADMIN FEDERATED HIERARCHY.
        /// </summary>
        internal static string ADMIN_FEDERATED_HIERARCHY {
            get {
                return ResourceManager.GetString("ADMIN_FEDERATED_HIERARCHY", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ADMIN HARDWARE.
        /// </summary>
        internal static string ADMIN_HARDWARE {
            get {
                return ResourceManager.GetString("ADMIN_HARDWARE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ADMIN SECURITY.
        /// </summary>
        internal static string ADMIN_SECURITY {
            get {
                return ResourceManager.GetString("ADMIN_SECURITY", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ADMIN STORAGE.
        /// </summary>
        internal static string ADMIN_STORAGE {
            get {
                return ResourceManager.GetString("ADMIN_STORAGE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar AUTHORIZE USER.
        /// </summary>
        internal static string AUTHORIZE_USER {
            get {
                return ResourceManager.GetString("AUTHORIZE_USER", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar AUX COMMANDS.
        /// </summary>
        internal static string AUX_COMMANDS {
            get {
                return ResourceManager.GetString("AUX_COMMANDS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar BACKUP CONFIGURATION.
        /// </summary>
        internal static string BACKUP_CONFIGURATION {
            get {
                return ResourceManager.GetString("BACKUP_CONFIGURATION", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Camera.
        /// </summary>
        internal static string Camera {
            get {
                return ResourceManager.GetString("Camera", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CONNECT.
        /// </summary>
        internal static string CONNECT {
            get {
                return ResourceManager.GetString("CONNECT", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE.
        /// </summary>
        internal static string CREATE {
            get {
                return ResourceManager.GetString("CREATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE BOOKMARKS.
        /// </summary>
        internal static string CREATE_BOOKMARKS {
            get {
                return ResourceManager.GetString("CREATE_BOOKMARKS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE EVIDENCE LOCK.
        /// </summary>
        internal static string CREATE_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("CREATE_EVIDENCE_LOCK", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE MATRIX.
        /// </summary>
        internal static string CREATE_MATRIX {
            get {
                return ResourceManager.GetString("CREATE_MATRIX", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE RESTRICTIONS.
        /// </summary>
        internal static string CREATE_RESTRICTIONS {
            get {
                return ResourceManager.GetString("CREATE_RESTRICTIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE RULE.
        /// </summary>
        internal static string CREATE_RULE {
            get {
                return ResourceManager.GetString("CREATE_RULE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE SMART WALL.
        /// </summary>
        internal static string CREATE_SMARTWALL {
            get {
                return ResourceManager.GetString("CREATE_SMARTWALL", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE USER DEFINED EVENT.
        /// </summary>
        internal static string CREATE_USER_DEFINED_EVENT {
            get {
                return ResourceManager.GetString("CREATE_USER_DEFINED_EVENT", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar CREATE VIEWGROUP.
        /// </summary>
        internal static string CREATE_VIEWGROUP {
            get {
                return ResourceManager.GetString("CREATE_VIEWGROUP", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar DELETE.
        /// </summary>
        internal static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar DELETE BOOKMARKS.
        /// </summary>
        internal static string DELETE_BOOKMARKS {
            get {
                return ResourceManager.GetString("DELETE_BOOKMARKS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar DELETE EVIDENCE LOCK.
        /// </summary>
        internal static string DELETE_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("DELETE_EVIDENCE_LOCK", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar DELETE RECORDINGS.
        /// </summary>
        internal static string DELETE_RECORDINGS {
            get {
                return ResourceManager.GetString("DELETE_RECORDINGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar DELETE RESTRICTIONS.
        /// </summary>
        internal static string DELETE_RESTRICTIONS {
            get {
                return ResourceManager.GetString("DELETE_RESTRICTIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar EDIT BOOKMARKS.
        /// </summary>
        internal static string EDIT_BOOKMARKS {
            get {
                return ResourceManager.GetString("EDIT_BOOKMARKS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar EXPORT.
        /// </summary>
        internal static string EXPORT {
            get {
                return ResourceManager.GetString("EXPORT", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar FailoverServer.
        /// </summary>
        internal static string FailoverServer {
            get {
                return ResourceManager.GetString("FailoverServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar FULL CONTROL.
        /// </summary>
        internal static string FULL_CONTROL {
            get {
                return ResourceManager.GetString("FULL_CONTROL", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar GENERIC READ.
        /// </summary>
        internal static string GENERIC_READ {
            get {
                return ResourceManager.GetString("GENERIC_READ", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar GENERIC WRITE.
        /// </summary>
        internal static string GENERIC_WRITE {
            get {
                return ResourceManager.GetString("GENERIC_WRITE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Hardware.
        /// </summary>
        internal static string Hardware {
            get {
                return ResourceManager.GetString("Hardware", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Input.
        /// </summary>
        internal static string Input {
            get {
                return ResourceManager.GetString("Input", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar LIFT PRIVACY MASKING.
        /// </summary>
        internal static string LIFT_PRIVACY_MASKING {
            get {
                return ResourceManager.GetString("LIFT_PRIVACY_MASKING", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar LISTEN.
        /// </summary>
        internal static string LISTEN {
            get {
                return ResourceManager.GetString("LISTEN", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar LIVE.
        /// </summary>
        internal static string LIVE {
            get {
                return ResourceManager.GetString("LIVE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar MANAGE LOCK PTZ PRESET.
        /// </summary>
        internal static string MANAGE_LOCK_PTZ_PRESET {
            get {
                return ResourceManager.GetString("MANAGE_LOCK_PTZ_PRESET", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar MANAGE PTZ PRESET.
        /// </summary>
        internal static string MANAGE_PTZ_PRESET {
            get {
                return ResourceManager.GetString("MANAGE_PTZ_PRESET", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ManagementServer.
        /// </summary>
        internal static string ManagementServer {
            get {
                return ResourceManager.GetString("ManagementServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Matrix.
        /// </summary>
        internal static string Matrix {
            get {
                return ResourceManager.GetString("Matrix", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Metadata.
        /// </summary>
        internal static string Metadata {
            get {
                return ResourceManager.GetString("Metadata", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Microphone.
        /// </summary>
        internal static string Microphone {
            get {
                return ResourceManager.GetString("Microphone", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar OPERATE.
        /// </summary>
        internal static string OPERATE {
            get {
                return ResourceManager.GetString("OPERATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Output.
        /// </summary>
        internal static string Output {
            get {
                return ResourceManager.GetString("Output", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar  PERMISSION ALLOWED.
        /// </summary>
        internal static string PERMISSION_ALLOWED {
            get {
                return ResourceManager.GetString("PERMISSION_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar  PERMISSION DENIED.
        /// </summary>
        internal static string PERMISSION_DENIED {
            get {
                return ResourceManager.GetString("PERMISSION_DENIED", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar  PERMISSION NOT ALLOWED.
        /// </summary>
        internal static string PERMISSION_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("PERMISSION_NOT_ALLOWED", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar PLAYBACK.
        /// </summary>
        internal static string PLAYBACK {
            get {
                return ResourceManager.GetString("PLAYBACK", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar PLAYBACK RESTRICTED RECORDINGS.
        /// </summary>
        internal static string PLAYBACK_RESTRICTED_RECORDINGS {
            get {
                return ResourceManager.GetString("PLAYBACK_RESTRICTED_RECORDINGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Ptz control.
        /// </summary>
        internal static string PTZ_CONTROL {
            get {
                return ResourceManager.GetString("PTZ_CONTROL", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ AUDIT LOGS.
        /// </summary>
        internal static string READ_AUDIT_LOGS {
            get {
                return ResourceManager.GetString("READ_AUDIT_LOGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ BOOKMARKS.
        /// </summary>
        internal static string READ_BOOKMARKS {
            get {
                return ResourceManager.GetString("READ_BOOKMARKS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ EVIDENCE LOCK.
        /// </summary>
        internal static string READ_EVIDENCE_LOCK {
            get {
                return ResourceManager.GetString("READ_EVIDENCE_LOCK", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ LOG CONFIG.
        /// </summary>
        internal static string READ_LOG_CONFIG {
            get {
                return ResourceManager.GetString("READ_LOG_CONFIG", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ REMOTE RECORDINGS.
        /// </summary>
        internal static string READ_REMOTE_RECORDINGS {
            get {
                return ResourceManager.GetString("READ_REMOTE_RECORDINGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ RESTRICTIONS.
        /// </summary>
        internal static string READ_RESTRICTIONS {
            get {
                return ResourceManager.GetString("READ_RESTRICTIONS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ RULE LOGS.
        /// </summary>
        internal static string READ_RULE_LOGS {
            get {
                return ResourceManager.GetString("READ_RULE_LOGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ SEQUENCES.
        /// </summary>
        internal static string READ_SEQUENCES {
            get {
                return ResourceManager.GetString("READ_SEQUENCES", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar READ SYSTEM LOGS.
        /// </summary>
        internal static string READ_SYSTEM_LOGS {
            get {
                return ResourceManager.GetString("READ_SYSTEM_LOGS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar RecordingServer.
        /// </summary>
        internal static string RecordingServer {
            get {
                return ResourceManager.GetString("RecordingServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar RELEASE PTZ SESSION.
        /// </summary>
        internal static string RELEASE_PTZ_SESSION {
            get {
                return ResourceManager.GetString("RELEASE_PTZ_SESSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar RESERVE PTZ SESSION.
        /// </summary>
        internal static string RESERVE_PTZ_SESSION {
            get {
                return ResourceManager.GetString("RESERVE_PTZ_SESSION", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Rule.
        /// </summary>
        internal static string Rule {
            get {
                return ResourceManager.GetString("Rule", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Site.
        /// </summary>
        internal static string Site {
            get {
                return ResourceManager.GetString("Site", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar SMART SEARCH.
        /// </summary>
        internal static string SMARTSEARCH {
            get {
                return ResourceManager.GetString("SMARTSEARCH", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar SmartWall.
        /// </summary>
        internal static string SmartWall {
            get {
                return ResourceManager.GetString("SmartWall", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar SPEAK.
        /// </summary>
        internal static string SPEAK {
            get {
                return ResourceManager.GetString("SPEAK", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar Speaker.
        /// </summary>
        internal static string Speaker {
            get {
                return ResourceManager.GetString("Speaker", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar START MANUAL RECORDING.
        /// </summary>
        internal static string START_MANUAL_RECORDING {
            get {
                return ResourceManager.GetString("START_MANUAL_RECORDING", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar STATUS API.
        /// </summary>
        internal static string STATUS_API {
            get {
                return ResourceManager.GetString("STATUS_API", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar STOP MANUAL RECORDING.
        /// </summary>
        internal static string STOP_MANUAL_RECORDING {
            get {
                return ResourceManager.GetString("STOP_MANUAL_RECORDING", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar TRIGGER.
        /// </summary>
        internal static string TRIGGER {
            get {
                return ResourceManager.GetString("TRIGGER", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar UserDefinedEvent.
        /// </summary>
        internal static string UserDefinedEvent {
            get {
                return ResourceManager.GetString("UserDefinedEvent", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VIEW HARDWARE PASSWORDS.
        /// </summary>
        internal static string VIEW_HARDWARE_PASSWORDS {
            get {
                return ResourceManager.GetString("VIEW_HARDWARE_PASSWORDS", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar VIEW LIVE.
        /// </summary>
        internal static string VIEW_LIVE {
            get {
                return ResourceManager.GetString("VIEW_LIVE", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar ViewGroup.
        /// </summary>
        internal static string ViewGroup {
            get {
                return ResourceManager.GetString("ViewGroup", resourceCulture);
            }
        }

        /// <summary>
        ///   Söker efter en lokaliserad sträng som liknar WRITE LOG CONFIG.
        /// </summary>
        internal static string WRITE_LOG_CONFIG {
            get {
                return ResourceManager.GetString("WRITE_LOG_CONFIG", resourceCulture);
            }
        }
    }
}
