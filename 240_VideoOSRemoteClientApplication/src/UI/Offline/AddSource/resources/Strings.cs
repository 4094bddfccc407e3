/*
 * Serves localized strings as read-only static properties, each returning the text stored under
 * one resource key. All properties share a single ResourceManager that is created on the first
 * read of any property and then reused. Every lookup passes the culture held in the static Culture
 * property, so one assignment there changes every later read from this class. When Culture is left
 * null, the calling thread's current UI culture decides. No string is kept here, so each property
 * read performs a fresh lookup and reflects the culture in force at that moment.
 */
namespace VideoOS.RemoteClient.Application.UI.Offline.AddSource.resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        /// <summary>
        /// Holds the shared manager; it is null until the ResourceManager getter first runs and
        /// then stays assigned for the life of the process.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture override handed to every GetString call below; it defaults to null, which makes
        /// ResourceManager fall back to CultureInfo.CurrentUICulture of the calling thread.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and nothing here uses an instance, because every member is
        /// static and callers go through the class name.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built lazily, so a program that never reads a string never opens
                // the resource set.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's manifest name exactly,
                    // including the namespace path. A mismatch does not fail here; it surfaces as
                    // a MissingManifestResourceException on the first GetString call that cannot
                    // find neutral resources.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.RemoteClient.Application.UI.Offline.AddSource.resources.Strings", typeof(Strings).Assembly);
                    // Assigning only after construction means a reader never sees a half-built
                    // manager, and later reads return this same instance.
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns whatever was last assigned, or null if nothing was, in which case
                // lookups follow the thread's UI culture.
                return resourceCulture;
            }
            set {
                // The backing field is static, so this setting applies to every thread and every
                // caller of this class, not just the one that set it.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each property passes a key equal to its own name. Lookup walks the culture chain: for a
        /// culture of de-AT it tries de-AT, then de, then the neutral resources. It returns null if
        /// no level holds the key.
        /// </summary>
        public static string AddSourceWizard_AddedSourceIsSigned {
            get {
                return ResourceManager.GetString("AddSourceWizard_AddedSourceIsSigned", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys are matched case-sensitively because IgnoreCase on the manager is left at its
        /// default of false, so the key text must match the resource entry character for character.
        /// </summary>
        public static string DatabasePasswordControlPassword {
            get {
                return ResourceManager.GetString("DatabasePasswordControlPassword", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DecryptAndRepairCtrlErrorText entries are separate keys rather than one formatted
        /// string, so the caller chooses which message to show. Adding a new error case needs both
        /// a resource entry and a property here.
        /// </summary>
        public static string DecryptAndRepairCtrlErrorTextCorruptedOrIncorrectSourceFiles {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlErrorTextCorruptedOrIncorrectSourceFiles", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlErrorTextDecryptUncompress {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlErrorTextDecryptUncompress", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlErrorTextMissingSourceFiles {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlErrorTextMissingSourceFiles", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlErrorTextRepair {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlErrorTextRepair", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlErrorTextRepairNotAccepted {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlErrorTextRepairNotAccepted", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlErrorTextUnknown {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlErrorTextUnknown", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlErrorTextUnsupportedAlgorithm {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlErrorTextUnsupportedAlgorithm", resourceCulture);
            }
        }
        
        /// <summary>
        /// Completed, Failed, PreText and Processing are distinct keys. Switching between them is
        /// up to the caller; nothing in this class tracks the current status.
        /// </summary>
        public static string DecryptAndRepairCtrlStatusCompleted {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlStatusCompleted", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlStatusFailed {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlStatusFailed", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlStatusPreText {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlStatusPreText", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlStatusProcessing {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlStatusProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        /// This header and the instruction below are looked up independently, so a missing
        /// translation for one still lets the other come back in the requested culture.
        /// </summary>
        public static string DecryptAndRepairCtrlWizardBarHeader {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlWizardBarHeader", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairCtrlWizardBarInstruction {
            get {
                return ResourceManager.GetString("DecryptAndRepairCtrlWizardBarInstruction", resourceCulture);
            }
        }
        
        public static string DecryptAndRepairProcessingText {
            get {
                return ResourceManager.GetString("DecryptAndRepairProcessingText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The failed and succeeded headers come from different keys, and a caller that wants the
        /// matching header must pick the key itself.
        /// </summary>
        public static string FinishCtrlWizardFailedBarHeader {
            get {
                return ResourceManager.GetString("FinishCtrlWizardFailedBarHeader", resourceCulture);
            }
        }
        
        public static string FinishCtrlWizardIdenticalItemAdded {
            get {
                return ResourceManager.GetString("FinishCtrlWizardIdenticalItemAdded", resourceCulture);
            }
        }
        
        public static string FinishCtrlWizardSucceededBarHeader {
            get {
                return ResourceManager.GetString("FinishCtrlWizardSucceededBarHeader", resourceCulture);
            }
        }
        
        /// <summary>
        /// A missing key in a translated resource file still resolves through the neutral
        /// resources, so a partially translated language mixes languages rather than returning
        /// null.
        /// </summary>
        public static string PasswordCtrlPassword {
            get {
                return ResourceManager.GetString("PasswordCtrlPassword", resourceCulture);
            }
        }
        
        public static string PasswordCtrlProjectPassword {
            get {
                return ResourceManager.GetString("PasswordCtrlProjectPassword", resourceCulture);
            }
        }
        
        public static string PasswordCtrlProjectPasswordText {
            get {
                return ResourceManager.GetString("PasswordCtrlProjectPasswordText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read queries the manager again. Comparing two reads of the same property after
        /// Culture changes can therefore yield different text.
        /// </summary>
        public static string PasswordCtrlRetypeProjectPassword {
            get {
                return ResourceManager.GetString("PasswordCtrlRetypeProjectPassword", resourceCulture);
            }
        }
        
        public static string PasswordCtrlUseProjectPassword {
            get {
                return ResourceManager.GetString("PasswordCtrlUseProjectPassword", resourceCulture);
            }
        }
        
        public static string PasswordCtrlWizardBarHeader {
            get {
                return ResourceManager.GetString("PasswordCtrlWizardBarHeader", resourceCulture);
            }
        }
        
        public static string PasswordCtrlWizardBarInstruction {
            get {
                return ResourceManager.GetString("PasswordCtrlWizardBarInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore is part of both the property name and the key string. Renaming the
        /// property without also changing the literal, or the other way round, breaks the link to
        /// the resource entry.
        /// </summary>
        public static string SelectSourceCtrl_NotSigned {
            get {
                return ResourceManager.GetString("SelectSourceCtrl_NotSigned", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrl_Signed {
            get {
                return ResourceManager.GetString("SelectSourceCtrl_Signed", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlCamera {
            get {
                return ResourceManager.GetString("SelectSourceCtrlCamera", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlContent {
            get {
                return ResourceManager.GetString("SelectSourceCtrlContent", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlCorruptedTime {
            get {
                return ResourceManager.GetString("SelectSourceCtrlCorruptedTime", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each getter returns only the stored text, and any placeholder it contains is passed
        /// through unformatted, so a caller that expects substitution must format the result
        /// itself.
        /// </summary>
        public static string SelectSourceCtrlDeviceNA {
            get {
                return ResourceManager.GetString("SelectSourceCtrlDeviceNA", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlEndTime {
            get {
                return ResourceManager.GetString("SelectSourceCtrlEndTime", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlMetadataDevice {
            get {
                return ResourceManager.GetString("SelectSourceCtrlMetadataDevice", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlMicrophone {
            get {
                return ResourceManager.GetString("SelectSourceCtrlMicrophone", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlSequences {
            get {
                return ResourceManager.GetString("SelectSourceCtrlSequences", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every property here, this one is read-only. Changing what it shows means editing
        /// the resource file, not assigning to the property.
        /// </summary>
        public static string SelectSourceCtrlSignedHeader {
            get {
                return ResourceManager.GetString("SelectSourceCtrlSignedHeader", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlSpeaker {
            get {
                return ResourceManager.GetString("SelectSourceCtrlSpeaker", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlStartTime {
            get {
                return ResourceManager.GetString("SelectSourceCtrlStartTime", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlWizardBarHeader {
            get {
                return ResourceManager.GetString("SelectSourceCtrlWizardBarHeader", resourceCulture);
            }
        }
        
        public static string SelectSourceCtrlWizardBarInstruction {
            get {
                return ResourceManager.GetString("SelectSourceCtrlWizardBarInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        /// The wizard button captions are ordinary keys like the rest, so a button label follows
        /// the Culture setting at the moment the caption is read, not when the button was created.
        /// </summary>
        public static string WizardButtonCancel {
            get {
                return ResourceManager.GetString("WizardButtonCancel", resourceCulture);
            }
        }
        
        public static string WizardButtonClose {
            get {
                return ResourceManager.GetString("WizardButtonClose", resourceCulture);
            }
        }
        
        public static string WizardButtonHelp {
            get {
                return ResourceManager.GetString("WizardButtonHelp", resourceCulture);
            }
        }
        
        public static string WizardButtonNext {
            get {
                return ResourceManager.GetString("WizardButtonNext", resourceCulture);
            }
        }
        
        public static string WizardButtonPrevious {
            get {
                return ResourceManager.GetString("WizardButtonPrevious", resourceCulture);
            }
        }
        
        /// <summary>
        /// The restart caption comes from two keys, one for a failed run and one for a successful
        /// run, and the caller picks which one applies.
        /// </summary>
        public static string WizardButtonRestartOnFailed {
            get {
                return ResourceManager.GetString("WizardButtonRestartOnFailed", resourceCulture);
            }
        }
        
        public static string WizardButtonRestartOnSuccess {
            get {
                return ResourceManager.GetString("WizardButtonRestartOnSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        /// The title is read through the same shared manager and culture as every other property,
        /// so it changes language together with the rest of the text.
        /// </summary>
        public static string WizardTitle {
            get {
                return ResourceManager.GetString("WizardTitle", resourceCulture);
            }
        }
    }
}
