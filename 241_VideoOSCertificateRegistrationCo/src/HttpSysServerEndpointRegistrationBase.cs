using System;
using System.Security.Principal;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.Utilities.Formatting;

namespace VideoOS.CertificateRegistration.Common
{
    public abstract class HttpSysServerEndpointRegistrationBase : ServerEndpointRegistrarBase
    {
        /// <summary>
        /// Null when the constructor without a service user is used; that null is then written into
        /// the settings.
        /// </summary>
        private readonly SecurityIdentifier _serviceUser;

        protected IHttpSysSettingsFactory HttpSysSettingsFactory { get; private set; }

        ///<summary>
        /// Constructor with settings based on an existing certificate.
        ///</summary>
        ///<param name="httpSysSettingsFactory">The http sys settings factory.</param>
        ///<param name="serviceName">
        ///Name of the endpoint service.
        ///</param>
        ///<param name="serviceUser">
        ///The SecurityIdentifier for the service account
        ///</param>
        public HttpSysServerEndpointRegistrationBase(IHttpSysSettingsFactory httpSysSettingsFactory, string serviceName, SecurityIdentifier serviceUser)
            : this(httpSysSettingsFactory, serviceName)
        {
            _serviceUser = serviceUser ?? throw new ArgumentNullException(nameof(serviceUser));
        }

        ///<summary>
        /// Constructor with settings based on an existing certificate.
        ///</summary>
        ///<param name="httpSysSettingsFactory">The http sys settings factory.</param>
        ///<param name="serviceName">
        ///Name of the endpoint service.
        ///</param>
        public HttpSysServerEndpointRegistrationBase(IHttpSysSettingsFactory httpSysSettingsFactory, string serviceName)
            : base(serviceName)
        {
            HttpSysSettingsFactory = httpSysSettingsFactory ?? throw new ArgumentNullException(nameof(httpSysSettingsFactory));
        }

        ///<summary>
        /// Constructor that doesn't require any services to be started.
        ///</summary>
        ///<param name="httpSysSettingsFactory">The http sys settings factory.</param>
        public HttpSysServerEndpointRegistrationBase(IHttpSysSettingsFactory httpSysSettingsFactory)
        {
            // This constructor calls the parameterless base constructor, so no service name
            // reaches the base class.
            HttpSysSettingsFactory = httpSysSettingsFactory ?? throw new ArgumentNullException(nameof(httpSysSettingsFactory));
        }

        /// <exception cref="ArgumentOutOfRangeException">Cannot parse the thumbprint to a certificate hash</exception>
        ///<summary>
        /// Sets encryption parameters
        ///</summary>
        ///<param name="thumbprint">
        ///Thumbprint of the certificate to use during encryption or null/empty to clear parameters
        ///</param>
        ///<return>The status</return>
        protected override Status Execute(string thumbprint)
        {
            // Update http.sys configuration for the new certificate.
            var enabled = !string.IsNullOrEmpty(thumbprint);
            // The settings are saved first, then the base steps run; if saving throws, the base
            // steps do not run.
            var settings = HttpSysSettingsFactory.Create();
            settings.ServiceUserSid = _serviceUser;
            settings.EncryptionEnabled = enabled;
            // An empty thumbprint is parsed rather than set to null; only a null thumbprint gives
            // a null hash. ParseAsBytes throws ArgumentOutOfRangeException for text it cannot
            // parse.
            settings.CertificateHash = thumbprint != null
                ? thumbprint.ParseAsBytes()
                : null;
            settings.SaveSettings(true);

            // Do the rest of the normal encryption settings steps.
            return base.Execute(thumbprint);
        }

        /// <summary>
        /// This method supports the VideoOS.CertificateRegistration.Common.IServerRegistration infrastructure
        /// and is not intended to be used directly from your code.
        /// </summary>
        /// <remarks>Removes the common parameters that was applied during encryption<p>This method is called from command line and the DRARIVELPluginCertificateRegistrationService when uninstalling</p></remarks>
        /// <returns>The status</returns>
        protected override Status ExcecuteCleanup()
        {
            // The settings are deleted before the base cleanup runs.
            HttpSysSettingsFactory.Create().DeleteSettings();

            // Do the rest of the normal encryption settings steps.
            return base.ExcecuteCleanup();
        }
    }
}
