/*
 * Writes a new management server address into the API Gateway's appsettings.json, whose folder is
 * read from the registry key for the installation destination. The config helper is created in
 * ExecuteInitialize, not in a constructor, so Execute depends on initialization having run first.
 * The base registrar is given no first argument, the service controller and web request factories,
 * and a timeout, which is three minutes in the parameterless constructor.
 */
using System;
using VideoOS.CertificateRegistration.Common;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.GatewayService.Utilities;
using VideoOS.GatewayService.Utilities.Oem;
using VideoOS.ServerConfigurator.CertificateRegistration;
using System.IO;
using IServiceControllerFactory = VideoOS.Common.EnvironmentServices.IServiceControllerFactory;

namespace VideoOS.GatewayService.Registrars
{
    /// <summary>
    /// Registrar which sets the new ManagemenServer address in the ApiGateway appsettings.json.
    /// </summary>
    public class GatewayServiceSetManagementServerRegistrar : SetManagementServerRegistrarBase
    {
        internal IRegistryHelper RegistryHelper { get; set; }
        internal IConfigFileHelper ConfigFileHelper { get; set; }

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public GatewayServiceSetManagementServerRegistrar()
            : this(new RegistryHelper(new GatewayServiceOemResource()), new TimeSpan(0, 3, 0),
                  new ServiceControllerFactory(),
                  new WebRequestFactory())
        {
        }

        /// <summary>
        /// Constructor with registry helper
        /// </summary>
        /// <param name="registryHelper">Registry helper</param>
        /// <param name="timeout">Timeout setting</param>
        /// <param name="serviceControllerFactory">Instance of service controller factory.</param>
        /// <param name="webRequestFactory">Instance of web request factory.</param>
        public GatewayServiceSetManagementServerRegistrar(IRegistryHelper registryHelper, TimeSpan timeout, IServiceControllerFactory serviceControllerFactory, IWebRequestFactory webRequestFactory)
            : base(null, timeout, serviceControllerFactory, webRequestFactory)
        {
            RegistryHelper = registryHelper;
        }

        /// <inheritdoc />
        protected override Status ExecuteInitialize()
        {
            // Built here because it takes the base Logger; until this runs the property stays null
            // unless it has been set directly.
            ConfigFileHelper = new ConfigFileHelper(Logger);
            return base.ExecuteInitialize();
        }

        /// <inheritdoc />
        protected override Status Execute(Uri newManagementServerAddress)
        {
            base.Logger.LogInfo("GatewayServiceSetManagementServerRegistrar.Execute, parameter: " + newManagementServerAddress.ToString());
            var appConfigPath = Path.Combine(RegistryHelper.ReadKey(RegistryKeys.DestinationFolder), "appsettings.json");
            // The helper reports success as a bool instead of throwing, which selects the status
            // below.
            bool updateSuccessfull = ConfigFileHelper.UpdateManagementServerUri(appConfigPath, newManagementServerAddress);
            if (updateSuccessfull)
            {
                // Success is a status carrying StatusCode.OK, logged with a message.
                return LoggedStatus(Status.ErrorStatus(StatusCode.OK), "ManagementServer address successfully changed.");
            }

            // Failure returns an error status without a log entry of its own.
            return Status.ErrorStatus(StatusCode.GatewayServiceUpdateRegistrationFailedError);
        }
    }
}
