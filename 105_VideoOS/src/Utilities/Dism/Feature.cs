/*
 * Pairs a DISM feature name with its PackageFeatureState, as built by DismSession.QueryFeatures,
 * and publishes the feature names the program works with as static readonly strings. These names
 * can be passed to DismSession.EnsureFeaturesAreInstalled or EnableFeatures.
 * EnsureFeaturesAreInstalled compares them with the image's feature names ignoring case, while
 * EnableFeature hands them to DISM as given.
 */
namespace VideoOS.Utilities.Dism
{
    /// <summary>
    /// Represents a Windows Feature.
    /// </summary>
    public class Feature
    {
        /// <summary>
        /// Private, so outside code has to supply both a name and a state, though the public
        /// setters still allow changing them afterwards.
        /// </summary>
        private Feature() { }

        /// <summary>
        /// Creates a new instance of the <see cref="Feature"/> class.
        /// </summary>
        public Feature(string name, PackageFeatureState state)
        {
            Name = name;
            State = state;
        }

        /// <summary>
        /// Gets or sets the name of the feature.
        /// </summary>
        /// <returns>The feature name.</returns>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the state of the feature.
        /// </summary>
        /// <returns>The feature state.</returns>
        public PackageFeatureState State { get; set; }

        /// <summary>
        /// Static readonly rather than const, so callers read the value from this class at run time
        /// instead of compiling a copy into their own assembly.
        /// </summary>
        static public readonly string IISCommonHttpFeature = "IIS-CommonHttpFeatures";
        static public readonly string IISWebserverRole = "IIS-WebServerRole";
        static public readonly string IISWebserver = "IIS-WebServer";
        static public readonly string IISStaticContent = "IIS-StaticContent";
        static public readonly string IISDefaultDocument = "IIS-DefaultDocument";
        static public readonly string IISDirectoryBrowsing = "IIS-DirectoryBrowsing";
        static public readonly string IISHttpErrors = "IIS-HttpErrors";
        static public readonly string IISApplicationDevelopment = "IIS-ApplicationDevelopment";
        static public readonly string IISHealthAndDiagnostics = "IIS-HealthAndDiagnostics";
        static public readonly string IISHttpLogging = "IIS-HttpLogging";
        static public readonly string IISRequestMonitor = "IIS-RequestMonitor";
        static public readonly string IISSecurity = "IIS-Security";
        static public readonly string IISBasicAuthentication = "IIS-BasicAuthentication";
        static public readonly string IISWindowsAuthentication = "IIS-WindowsAuthentication";
        static public readonly string IISRequestFiltering = "IIS-RequestFiltering";
        static public readonly string IISPerformance = "IIS-Performance";
        static public readonly string IISHttpCompressionStatic = "IIS-HttpCompressionStatic";
        static public readonly string IISWebserverManagementTools = "IIS-WebServerManagementTools";
        static public readonly string IISManagementConsole = "IIS-ManagementConsole";

        /// <summary>
        /// When EnsureFeaturesAreInstalled is used, each of these strings must equal an image
        /// feature name apart from case; an unmatched name is reported back as FeatureNotAvailable.
        /// </summary>
        static public readonly string WasWindowsActivationService = "WAS-WindowsActivationService";
        static public readonly string WasProcessModel = "WAS-ProcessModel";
        static public readonly string WasConfigurationApi = "WAS-ConfigurationAPI";

        static public readonly string IIS_ISApiFilter = "IIS-ISAPIFilter";
        static public readonly string IIS_ISApiExtensions = "IIS-ISAPIExtensions";
        static public readonly string IISAspNet45 = "IIS-ASPNET45";
        static public readonly string IISNetFxExtensibility45 = "IIS-NetFxExtensibility45";
        static public readonly string WcfHttpActivation45 = "WCF-HTTP-Activation45";
        static public readonly string IISApplicationInit = "IIS-ApplicationInit";
        static public readonly string ServerMediaFoundation = "ServerMediaFoundation";
        static public readonly string IISWebSockets = "IIS-WebSockets";

    }

}
