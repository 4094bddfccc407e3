namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Runtime.CompilerServices;
    using Microsoft.Xaml.Behaviors;
    using System.Xaml;
    using System.Reflection;
    using System.CodeDom.Compiler;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// Interaction logic for WaitCurtain.xaml
    /// </summary>
    public partial class WaitCurtain : System.Windows.Controls.UserControl {
        
        public WaitCurtain() {
            InitializeComponent();
        }
    }
}

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;
    
    
    public class UriValidator : System.Windows.Controls.ValidationRule {
        
        private static readonly string[] ValidSchemes = new string[] {
                System.Uri.UriSchemeHttp,
                System.Uri.UriSchemeHttps};
        
        /// <summary>
        /// Null is rejected with an exception rather than reported as a validation failure. Any
        /// other value is validated through its string form.
        /// </summary>
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo) {
            if ((value == null)) {
                throw new System.ArgumentNullException("value");
            }
            System.Uri uri;
            // Only absolute URIs are accepted; a relative path or a bare host name such as
            // "server01" fails here.
            if ((System.Uri.TryCreate(value.ToString(), System.UriKind.Absolute, out uri) 
                        == false)) {
                // The error content is the rejected text itself, not a message; the displayed
                // message must come from the binding or template that uses this rule.
                return new System.Windows.Controls.ValidationResult(false, value.ToString());
            }
            if ((System.Linq.Enumerable.Contains(VideoOS.ServerConfigurator.CertificateConfigurator.UI.UriValidator.ValidSchemes, uri.Scheme) == false)) {
                return new System.Windows.Controls.ValidationResult(false, value.ToString());
            }
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    
    
    /// <summary>
    /// Provides information about supported cultures.
    /// </summary>
    public class CultureProvider : VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization.ICultureProvider {
        
        /// <summary>
        /// en-US is always the first entry of cultures discovered from satellite folders.
        /// </summary>
        private static System.Globalization.CultureInfo DEFAULT_CULTUREINFO = new System.Globalization.CultureInfo("en-US");
        
        private readonly System.Reflection.Assembly _languageDepententAssembly;
        
        private System.Collections.Generic.IEnumerable<System.Globalization.CultureInfo> _supportedCultures;
        
        private static readonly System.Globalization.CultureInfo[] _defaultCultures = new System.Globalization.CultureInfo[] {
                DEFAULT_CULTUREINFO};
        
        private readonly System.Collections.Generic.List<System.Exception> _exceptions = new System.Collections.Generic.List<System.Exception>();
        
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CultureProvider"/> class based on a resource file.
        /// </summary>
        public CultureProvider(System.Reflection.Assembly languageDependentAssembly) {
			this._languageDepententAssembly = languageDependentAssembly ?? throw new System.ArgumentNullException(nameof(languageDependentAssembly));
        }
        
        /// <summary>
        /// Initializes a new instance of type <see cref="CultureProvider"/> class
        /// with the specified collection of language specifiers.
        /// </summary>
        /// <param name="languages">
        /// Collection of language specifiers (e.g. "en", or "en-GB") of the
        /// languages used in the product.
        /// </param>
        /// <param name="throwOnUnsupported">
        /// A flag describing the action taken if an unsupported language specifier
        /// is encountered.
        /// <para>If 'true', an exception is thrown,</para>
        /// <para>if 'false', the exception is caught and the violating language specifier is ignored. </para>
        /// In both cases, the list of language specifiers is continued.
        /// </param>
        /// <remarks>
        /// The first culture in the list will be the default.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// A language specifier in the collection is unsupported.
        /// </exception>
        public CultureProvider(System.Collections.Generic.IEnumerable<string> languages, bool throwOnUnsupported) {
            if ((languages == null)) {
                throw new System.ArgumentNullException("languages");
            }
            // The language list is resolved eagerly here, so unsupported specifiers either throw
            // from the constructor or are recorded in Exceptions before any caller reads
            // SupportedCultures.
            this._supportedCultures = VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization.CultureProvider.CreateCultures(languages, throwOnUnsupported, this._exceptions);
        }

        /// <summary>
        /// Holds only the specifier errors collected by the language-list constructor; it stays
        /// empty for the assembly-based constructor, because the folder scan swallows its load
        /// failures without recording them.
        /// </summary>
        public IEnumerable<Exception> Exceptions => _exceptions;

        public IEnumerable<CultureInfo> SupportedCultures {
            get {
                // Lazily computed on first access and cached. With the language-list constructor
                // this is already set, so the folder scan never runs; with the assembly
                // constructor the scan runs once, and an exception from it leaves the cache empty
                // so the next access retries.
                if ((this._supportedCultures == null)) {
                    this._supportedCultures = VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization.CultureProvider.LoadAvailableCultures(this._languageDepententAssembly);
                }
                return this._supportedCultures;
            }
        }

        private static CultureInfo[] LoadAvailableCultures(Assembly languageDependentAssembly)
        {
            // Subfolder names are upper-cased invariantly into a set so the culture match below is
            // case-insensitive and each lookup is constant time. The null-conditional fallback to
            // the executing assembly has no effect in practice, because the constructor rejects
            // null and the attribute lookup below dereferences the assembly directly.
            var subDirs = new HashSet<string>(Directory.GetDirectories(System.IO.Path.GetDirectoryName(languageDependentAssembly?.Location ?? Assembly.GetExecutingAssembly().Location)).Select(subDir => System.IO.Path.GetFileName(subDir).ToUpperInvariant()));

            // When the assembly declares a satellite contract version, satellites are requested at
            // that version; otherwise the default satellite lookup is used.
            Version satelliteContractVersion = null;
            object[] attributes =
                languageDependentAssembly.GetCustomAttributes(
                    typeof(SatelliteContractVersionAttribute), false);
            if (attributes.Length > 0)
            {
                // Only the first attribute is read; the attribute is declared with inherit false,
                // so inherited declarations are ignored.
                var attribute = attributes[0] as SatelliteContractVersionAttribute;
                satelliteContractVersion = new Version(attribute.Version);
            }

            // The result always starts with en-US, then adds every culture whose name matches a
            // subfolder beside the assembly, compared case-insensitively (for example a "de-DE"
            // folder matches culture "de-DE"). en-US is not deduplicated, so an "en-US" folder
            // with a loadable satellite makes it appear twice.
            return _defaultCultures.Concat(CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(culture => subDirs.Contains(culture.Name.ToUpperInvariant()))
                .Where(culture => {
                    // A folder name alone is not enough: the culture is kept only if a satellite
                    // assembly actually loads for it and reports the same LCID, so an empty or
                    // unrelated folder with a culture-like name is skipped.
                    try {
                        var satelliteAssembly =
                            satelliteContractVersion != null
                            ? languageDependentAssembly.GetSatelliteAssembly(culture, satelliteContractVersion)
                            : languageDependentAssembly.GetSatelliteAssembly(culture);
                        var lcid = satelliteAssembly?.GetName().CultureInfo.LCID;
                        return (lcid != null) && (lcid == culture.LCID);
                    } catch (FileNotFoundException) {
                    } catch (FileLoadException) {
                    } catch (BadImageFormatException) { }
                    // Missing, unloadable or malformed satellite assemblies exclude the culture
                    // instead of failing the whole lookup; any other exception propagates to the
                    // caller of SupportedCultures.
                    return false;
                })
            ).ToArray();
        }
        
        /// <summary>
        /// Order of the input is kept, so the first valid language stays first. Duplicates are not
        /// removed, and an empty input yields an empty array rather than the en-US default.
        /// </summary>
        private static System.Globalization.CultureInfo[] CreateCultures(System.Collections.Generic.IEnumerable<string> languages, bool throwOnUnsupported, List<Exception> exceptions) {
            var cultures = new System.Collections.Generic.List<System.Globalization.CultureInfo>();
            foreach (string current in languages)
            {
                try
                {
                    cultures.Add(new System.Globalization.CultureInfo(current));
                }
                catch (System.ArgumentException e)
                {
                    // With throwOnUnsupported the first bad specifier aborts construction;
                    // otherwise it is recorded and the loop continues with the next one.
                    if (throwOnUnsupported)
                    {
                        throw;
                    }
                    exceptions.Add(e);
                }
            }
            return cultures.ToArray();
        }
    }
}

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The unsynchronised check can build more than one ResourceManager under
                // concurrent first access; whichever is assigned last is kept, and the others are
                // equivalent.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.ServerConfigurator.CertificateConfigurator.UI.Properties.Resource" +
                            "s", typeof(Resources).Assembly);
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
                // When this is null, lookups fall back to the current thread's UI culture.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A problem was encountered while installing the certificate on some or all of the servers..
        /// </summary>
        public static string ApplyStatus_Success {
            get {
                return ResourceManager.GetString("ApplyStatus_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The certificate was successfully installed on all servers but one or more servers could not be contacted using the supplied credentials..
        /// </summary>
        public static string ApplyStatus_SuccessInsufficientCredentials {
            get {
                return ResourceManager.GetString("ApplyStatus_SuccessInsufficientCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The certificate was successfully installed on all servers but one or more servers could not be contacted using the supplied credentials..
        /// </summary>
        public static string ApplyStatus_SuccessInvalidCredentials {
            get {
                return ResourceManager.GetString("ApplyStatus_SuccessInvalidCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The certificate was successfully installed on all servers but the registration servers associated with one or more recording servers could not be found on the network..
        /// </summary>
        public static string ApplyStatus_SuccessRegistrationServerNotFound {
            get {
                return ResourceManager.GetString("ApplyStatus_SuccessRegistrationServerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A problem was encountered while creating the VMS client connection file..
        /// </summary>
        public static string ApplyStatus_SuccessUnableToRegister {
            get {
                return ResourceManager.GetString("ApplyStatus_SuccessUnableToRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred..
        /// </summary>
        public static string ApplyStatus_UnspecifiedError {
            get {
                return ResourceManager.GetString("ApplyStatus_UnspecifiedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Details.
        /// </summary>
        public static string CertificateGroupControl_Details {
            get {
                return ResourceManager.GetString("CertificateGroupControl_Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption: off.
        /// </summary>
        public static string CertificateGroupControl_EncryptionOff {
            get {
                return ResourceManager.GetString("CertificateGroupControl_EncryptionOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption: on.
        /// </summary>
        public static string CertificateGroupControl_EncryptionOn {
            get {
                return ResourceManager.GetString("CertificateGroupControl_EncryptionOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate Information.
        /// </summary>
        public static string CertificateView_DisplayInfo {
            get {
                return ResourceManager.GetString("CertificateView_DisplayInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No certificate selected.
        /// </summary>
        public static string CertificateView_NoCertificateSelected {
            get {
                return ResourceManager.GetString("CertificateView_NoCertificateSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Certificate.
        /// </summary>
        public static string CertificateView_SelectCertificate {
            get {
                return ResourceManager.GetString("CertificateView_SelectCertificate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The certificate on the server does not have the same encryption settings as the local certificate..
        /// </summary>
        public static string ConsistencyStatus_SecuritySchemeDoesNotMatch {
            get {
                return ResourceManager.GetString("ConsistencyStatus_SecuritySchemeDoesNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server certificate is not trusted by the client computer..
        /// </summary>
        public static string ConsistencyStatus_ServerCertificateIsNotTrusted {
            get {
                return ResourceManager.GetString("ConsistencyStatus_ServerCertificateIsNotTrusted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Credentials.
        /// </summary>
        public static string CredentialDialogCaption {
            get {
                return ResourceManager.GetString("CredentialDialogCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter credentials suitable for accessing the Management Server..
        /// </summary>
        public static string CredentialDialogMessage {
            get {
                return ResourceManager.GetString("CredentialDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not start one or more services. The services may require manual restart on the local computer or other servers in the cluster..
        /// </summary>
        public static string GeneralStatus_CouldNotStartServer {
            get {
                return ResourceManager.GetString("GeneralStatus_CouldNotStartServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not stop one or more services, the configuration did not take effect..
        /// </summary>
        public static string GeneralStatus_CouldNotStopServer {
            get {
                return ResourceManager.GetString("GeneralStatus_CouldNotStopServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        public static string GeneralStatus_Success {
            get {
                return ResourceManager.GetString("GeneralStatus_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An unexpected error occurred..
        /// </summary>
        public static string GeneralStatus_UnexpectedError {
            get {
                return ResourceManager.GetString("GeneralStatus_UnexpectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply.
        /// </summary>
        public static string MessageBox_Apply {
            get {
                return ResourceManager.GetString("MessageBox_Apply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server encryption settings will be changed. Some services might need manual start or restart. Clients may be disconnected during this process..
        /// </summary>
        public static string MessageBox_ApplyCertificate_Text {
            get {
                return ResourceManager.GetString("MessageBox_ApplyCertificate_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change encryption.
        /// </summary>
        public static string MessageBox_ApplyCertificates_Title {
            get {
                return ResourceManager.GetString("MessageBox_ApplyCertificates_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string MessageBox_Cancel {
            get {
                return ResourceManager.GetString("MessageBox_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change.
        /// </summary>
        public static string MessageBox_Change {
            get {
                return ResourceManager.GetString("MessageBox_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The hostname of the server has changed. Please apply the changes below before closing this application..
        /// </summary>
        public static string MessageBox_ForceEditHostname_Text {
            get {
                return ResourceManager.GetString("MessageBox_ForceEditHostname_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update required.
        /// </summary>
        public static string MessageBox_ForceEditHostname_Title {
            get {
                return ResourceManager.GetString("MessageBox_ForceEditHostname_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Register.
        /// </summary>
        public static string MessageBox_Register {
            get {
                return ResourceManager.GetString("MessageBox_Register", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The servers will be registered with the new base address. Some services might need manual start. Clients may be disconnected during this process..
        /// </summary>
        public static string MessageBox_RegisterServers_Text {
            get {
                return ResourceManager.GetString("MessageBox_RegisterServers_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Register servers.
        /// </summary>
        public static string MessageBox_RegisterServers_Title {
            get {
                return ResourceManager.GetString("MessageBox_RegisterServers_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Disabling encryption....
        /// </summary>
        public static string ProgressControl_DisablingEncryption {
            get {
                return ResourceManager.GetString("ProgressControl_DisablingEncryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enabling encryption....
        /// </summary>
        public static string ProgressControl_EnablingEncryption {
            get {
                return ResourceManager.GetString("ProgressControl_EnablingEncryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registering Servers....
        /// </summary>
        public static string ProgressControl_RegisteringServers {
            get {
                return ResourceManager.GetString("ProgressControl_RegisteringServers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some services might need manual start or restart..
        /// </summary>
        public static string ProgressControl_SomeServicesMayRestart {
            get {
                return ResourceManager.GetString("ProgressControl_SomeServicesMayRestart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server was successfully registered with the new URL, but the supplied credentials did not give sufficient privileges to allow all VMS clients to connect..
        /// </summary>
        public static string RegisterClientStatus_InsufficientCredentials {
            get {
                return ResourceManager.GetString("RegisterClientStatus_InsufficientCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server was successfully registered with the new URL, but the supplied credentials were invalid and will not allow VMS clients to connect..
        /// </summary>
        public static string RegisterClientStatus_InvalidCredentials {
            get {
                return ResourceManager.GetString("RegisterClientStatus_InvalidCredentials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The management server could not be reached while trying to infer credentials. The server was successfully registered, but its URL not be created..
        /// </summary>
        public static string RegisterClientStatus_ManagementServerNotFound {
            get {
                return ResourceManager.GetString("RegisterClientStatus_ManagementServerNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server was successfully registered with the new URL. VMS clients should be able to connect..
        /// </summary>
        public static string RegisterClientStatus_Success {
            get {
                return ResourceManager.GetString("RegisterClientStatus_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server could not be registered at this time..
        /// </summary>
        public static string RegisterClientStatus_UnspecifiedError {
            get {
                return ResourceManager.GetString("RegisterClientStatus_UnspecifiedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server has not been registered.  The Service Registration Tool may not be installed..
        /// </summary>
        public static string RegisterService_ServiceRegistrationNotFound {
            get {
                return ResourceManager.GetString("RegisterService_ServiceRegistrationNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Register Servers.
        /// </summary>
        public static string RegisterTabText {
            get {
                return ResourceManager.GetString("RegisterTabText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption.
        /// </summary>
        public static string ServerConfiguratorControl_Encryption {
            get {
                return ResourceManager.GetString("ServerConfiguratorControl_Encryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language Selection.
        /// </summary>
        public static string ServerConfiguratorControl_LanguageSelection {
            get {
                return ResourceManager.GetString("ServerConfiguratorControl_LanguageSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registering Servers.
        /// </summary>
        public static string ServerConfiguratorControl_RegisteringServers {
            get {
                return ResourceManager.GetString("ServerConfiguratorControl_RegisteringServers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encryption.
        /// </summary>
        public static string ServerEncryptionControl_Encryption {
            get {
                return ResourceManager.GetString("ServerEncryptionControl_Encryption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more.
        /// </summary>
        public static string ServerEncryptionControl_LearnMore {
            get {
                return ResourceManager.GetString("ServerEncryptionControl_LearnMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select this option to encrypt all traffic between client and server..
        /// </summary>
        public static string ServerEncryptionControl_Recommendation {
            get {
                return ResourceManager.GetString("ServerEncryptionControl_Recommendation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid URI: only URIs with the http or https schemes are supported..
        /// </summary>
        public static string ServerRegistrationControl_InvalidManagementServerAddress {
            get {
                return ResourceManager.GetString("ServerRegistrationControl_InvalidManagementServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learn more.
        /// </summary>
        public static string ServerRegistrationControl_LearnMore {
            get {
                return ResourceManager.GetString("ServerRegistrationControl_LearnMore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Management Server Address:.
        /// </summary>
        public static string ServerRegistrationControl_ManagementServerAddress {
            get {
                return ResourceManager.GetString("ServerRegistrationControl_ManagementServerAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Register.
        /// </summary>
        public static string ServerRegistrationControl_Register {
            get {
                return ResourceManager.GetString("ServerRegistrationControl_Register", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Registering Servers.
        /// </summary>
        public static string ServerRegistrationControl_RegisteringServers {
            get {
                return ResourceManager.GetString("ServerRegistrationControl_RegisteringServers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server address may not be set when configuring on the management server..
        /// </summary>
        public static string SetServerAddress_NotAllowedWhenManagementServerIsLocal {
            get {
                return ResourceManager.GetString("SetServerAddress_NotAllowedWhenManagementServerIsLocal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The server encryption configuration could not be updated at this time..
        /// </summary>
        public static string SetServerAddress_UnspecifiedError {
            get {
                return ResourceManager.GetString("SetServerAddress_UnspecifiedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Language.
        /// </summary>
        public static string SettingsControl_ChooseLanguage {
            get {
                return ResourceManager.GetString("SettingsControl_ChooseLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language Selection.
        /// </summary>
        public static string SettingsControl_LanguageSelection {
            get {
                return ResourceManager.GetString("SettingsControl_LanguageSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applying configuration....
        /// </summary>
        public static string WaitCurtain_ApplyingConfiguration {
            get {
                return ResourceManager.GetString("WaitCurtain_ApplyingConfiguration", resourceCulture);
            }
        }
    }
}

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Region-free culture provider
    /// </summary>
    public sealed class RegionFreeCultures : ICultureProvider
    {
        private readonly ICultureProvider _supportedCultureProvider;
        private IEnumerable<CultureInfo> _supportedCultures;

        public RegionFreeCultures(ICultureProvider supportedCultureProvider)
        {
			this._supportedCultureProvider = supportedCultureProvider ?? throw new ArgumentNullException(nameof(supportedCultureProvider));
        }

        public IEnumerable<CultureInfo> SupportedCultures {
            // Computed once from the wrapped provider and cached; later changes in that provider
            // are not reflected.
            get { return (_supportedCultures ?? (_supportedCultures = GetRegionFreeCultures(_supportedCultureProvider.SupportedCultures))); }
        }

        /// <summary>
        /// Exceptions come straight from the wrapped provider; this wrapper adds none of its own.
        /// </summary>
        public IEnumerable<Exception> Exceptions => _supportedCultureProvider.Exceptions;
        
        /// <summary>
        /// Cultures are grouped by two-letter language. A language with a single culture is shown
        /// by its neutral language name, for example "de-DE" alone displays as German without the
        /// region. A language with several cultures keeps each regional name, title-cased, so
        /// entries such as "en-US" and "en-GB" stay distinguishable.
        /// </summary>
        private static CultureInfo[] GetRegionFreeCultures(IEnumerable<CultureInfo> supportedCultures) {
            return supportedCultures.GroupBy<CultureInfo, string>(ci => ci.TwoLetterISOLanguageName).SelectMany<IGrouping<string, CultureInfo>, CultureInfo>(g => {
                // A group from GroupBy is never empty, so First is safe here.
                if (g.Count() <= 1) {
                    return new[] {new RegionFreeDisplayCultureInfo(g.First())};
                }
                return g.Select(ci => new TitleCaseDisplayCultureInfo(ci));
            }).ToArray();
        }
        
        /// <summary>
        /// Region-free culture info with text in Title Case i.e. first letter upper-cased, other letters lower-cased
        /// </summary>
        private sealed class TitleCaseDisplayCultureInfo : CultureInfo
        {
            public TitleCaseDisplayCultureInfo(string name) : base(name) { }
            public TitleCaseDisplayCultureInfo(CultureInfo baseInfo) : base(baseInfo.Name) { }

            public override string NativeName {
                get {
                    Debug.Assert(TextInfo != null);
                    // ToTitleCase follows this culture's casing rules and leaves words that are
                    // entirely upper case unchanged.
                    return TextInfo.ToTitleCase(base.NativeName);
                }
            }
        }


        /// <summary>
        /// Culture info backed by another culture info, but erased of any region-specifics
        /// </summary>
        private sealed class RegionFreeDisplayCultureInfo : CultureInfo
        {
            private readonly TitleCaseDisplayCultureInfo _displayCulture;
            /// <summary>
            /// The culture keeps the full regional name for formatting and resources, while only
            /// the display names come from the neutral language culture.
            /// </summary>
            public RegionFreeDisplayCultureInfo(CultureInfo baseInfo) : base(baseInfo.Name) {
                this._displayCulture = new TitleCaseDisplayCultureInfo(baseInfo.TwoLetterISOLanguageName);
            }

            public override string EnglishName {
                // The null checks cover calls made by the base CultureInfo constructor before
                // _displayCulture has been assigned.
                get { return this._displayCulture?.EnglishName; }
            }

            public override string DisplayName {
                get { return this._displayCulture?.DisplayName; }
            }

            public override string NativeName {
                get { return this._displayCulture?.NativeName; }
            }
        }
    }
}
