/*
 * Loads cleanup callbacks registered in other assemblies and returns them keyed by endpoint id.
 * Each concrete proxy only chooses which ImplementationDefinition of an endpoint or configuration
 * element to load, and which unwrap type wraps it. The shared work is in
 * GetEndpointInterfacesBase. For each endpoint it remaps the definition's file location to a
 * folder and creates a CleanUpWrapper there through the common activator. The wrapper loads the
 * registered type, and a new TUnwrap wraps it and is initialized with the registration logger.
 * Only endpoints whose initialization succeeds end up in the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Interfaces;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// Register callback to </summary>
    public class ApplyCertificateCleanUpProxy : BaseCleanupProxy<ServerCleanUpUnwrap, IServerCleanup>
    {
        /// <summary>
        /// Loads each server endpoint's CertificateRegistrar as an IServerCleanup.
        /// </summary>
        internal static Dictionary<Guid, IServerCleanup> GetEndpointInterfaces(IEnumerable<ServerEndpointConfiguration> endpoints, Interfaces.ILogger logger,
            ILogger registrationLogger, bool contiueOnError, out StatusCode result)
        {
            return GetEndpointInterfacesBase(endpoints, x => x.CertificateRegistrar, logger, registrationLogger, contiueOnError, out result);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class RegisterServiceCleanUpProxy : BaseCleanupProxy<ServerCleanUpUnwrap, IServerCleanup>
    {
        /// <summary>
        /// Loads each server endpoint's ThisServerRegistrar as an IServerCleanup.
        /// </summary>
        internal static Dictionary<Guid, IServerCleanup> GetEndpointInterfaces(IEnumerable<ServerEndpointConfiguration> endpoints, Interfaces.ILogger logger,
            ILogger registrationLogger, bool contiueOnError, out StatusCode result)
        {
            return GetEndpointInterfacesBase(endpoints, x => x.ThisServerRegistrar, logger, registrationLogger, contiueOnError, out result);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class SetSqlServerCleanUpProxy : BaseCleanupProxy<ServerCleanUpUnwrap, IServerCleanup>
    {
        /// <summary>
        /// Loads each server endpoint's SqlServerRegistrar as an IServerCleanup.
        /// </summary>
        internal static Dictionary<Guid, IServerCleanup> GetEndpointInterfaces(IEnumerable<ServerEndpointConfiguration> endpoints, Interfaces.ILogger logger,
            ILogger registrationLogger, bool contiueOnError, out StatusCode result)
        {
            return GetEndpointInterfacesBase(endpoints, x => x.SqlServerRegistrar, logger, registrationLogger, contiueOnError, out result);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class RegisterClientCleanUpProxy : BaseCleanupProxy<ClientCleanUpUnwrap, IClientCleanup>
    {
        /// <summary>
        /// Loads each client endpoint's ClientRegistrar as an IClientCleanup.
        /// </summary>
        internal static Dictionary<Guid, IClientCleanup> GetEndpointInterfaces(IEnumerable<ClientEndpointConfiguration> endpoints, Interfaces.ILogger logger,
            ILogger registrationLogger, bool contiueOnError, out StatusCode result)
        {
            return GetEndpointInterfacesBase(endpoints, x => x.ClientRegistrar, logger, registrationLogger, contiueOnError, out result);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class SetServerAddressCleanUpProxy : BaseCleanupProxy<ClientCleanUpUnwrap, IClientCleanup>
    {
        /// <summary>
        /// Loads each client endpoint's ServerAddressRegistrar as an IClientCleanup.
        /// </summary>
        internal static Dictionary<Guid, IClientCleanup> GetEndpointInterfaces(IEnumerable<ClientEndpointConfiguration> endpoints, Interfaces.ILogger logger,
            ILogger registrationLogger, bool contiueOnError, out StatusCode result)
        {
            return GetEndpointInterfacesBase(endpoints, x => x.ServerAddressRegistrar, logger, registrationLogger, contiueOnError, out result);
        }
    }

    /// <summary>
    /// Register callback to </summary>
    public class SystemConfigurationCleanupProxy : BaseCleanupProxy<SystemConfigurationCleanUpUnwrap, ISystemConfigurationCleanUp>
    {
        /// <summary>
        /// Loads each configuration element's ConfigurationImplementation as an
        /// ISystemConfigurationCleanUp.
        /// </summary>
        internal static Dictionary<Guid, ISystemConfigurationCleanUp> GetEndpointInterfaces(IEnumerable<SystemConfigurationElement> configurationElements, Interfaces.ILogger logger,
            ILogger registrationLogger, bool contiueOnError, out StatusCode result)
        {
            return GetEndpointInterfacesBase(configurationElements, x => x.ConfigurationImplementation, logger, registrationLogger, contiueOnError, out result);
        }
    }

    /// <summary>
    /// Proxy to callback to previously registered methods in assemblies
    /// </summary>
    public abstract class BaseCleanupProxy<TUnwrap, TInterface> : MarshalByRefObject where TUnwrap : IUnwrap, TInterface, new()
    {
        /// <summary>
        /// Throws ArgumentNullException when endpoints or registrar is null; logger may be null
        /// because it is only used with the null-conditional operator. The out status starts as
        /// Success and is changed only by an initialization, so it is still Success when no
        /// endpoint reached that step.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "5#", Justification = "The least clutered way to get the result and the dictionary")]
        protected internal static Dictionary<Guid, TInterface> GetEndpointInterfacesBase<TEndpointConfiguration>(IEnumerable<TEndpointConfiguration> endpoints, Func<TEndpointConfiguration, ImplementationDefinition> registrar, Interfaces.ILogger logger,
            ILogger registrationLogger, bool continueOnError, out StatusCode result) where TEndpointConfiguration : EndpointConfiguration
        {
            if (endpoints == null) throw new ArgumentNullException(nameof(endpoints));
            if (registrar == null) throw new ArgumentNullException(nameof(registrar));

            Common.IActivator activator = Common.Activator.Instance;

            Dictionary<Guid, TInterface> ret = new Dictionary<Guid, TInterface>();
            result = StatusCode.Success;
            // Receives whether the activator created a new instance; it is not read here.
            bool instanceFlag = false;
            foreach (var endpointConfiguration in endpoints)
            {
                var registrarElement = registrar(endpointConfiguration);
                // Endpoints without this kind of registrar are skipped without logging and leave
                // the status unchanged.
                if (registrarElement == null) continue;

                var folder = Remapper.Instance.GetRemMappedPath(registrarElement.FileLocation);
                // A location that cannot be remapped is logged and skipped. Without
                // continueOnError the loop stops here and returns what was collected so far, and
                // this path does not change result.
                if (folder == null)
                {
                    logger?.LogError($"Unable to Remap {registrarElement.FileLocation} load {registrarElement.AssemblyQualifiedName}. This type is ignored at uninstall");
                    if (!continueOnError) break;
                    continue;
                }

                // The wrapper is created through the shared activator, and the remapped folder is
                // passed along.
                var unwrapper = activator.CreateInstance<CleanUpWrapper>(typeof(CleanUpWrapper).AssemblyQualifiedName, null, logger, false, out instanceFlag, folder, false, Common.DefaultCompatibilityProvider.Instance);
                // The wrapper loads the registered type by its assembly-qualified name from that
                // folder. The unwrap object created next only forwards calls to it.
                unwrapper.CreateInnerImplementation(registrarElement.AssemblyQualifiedName, folder);

                // SetInnerItem on the unwrap type tells the wrapper which interface and member
                // names to call, so it must run before Initialize.
                TUnwrap certificateUnwrapper = new TUnwrap();
                certificateUnwrapper.SetInnerItem(unwrapper);

                // Each initialization overwrites result, so after the loop it reflects the last
                // endpoint tried. For example, with continueOnError true, if endpoint A fails and
                // endpoint B succeeds, result is Success and the dictionary holds only B.
                result = certificateUnwrapper.Initialize(registrationLogger).StatusCode;
                if (result.IsSuccess())
                {
                    // The indexer assignment means a repeated endpoint id replaces the earlier
                    // entry instead of throwing.
                    ret[endpointConfiguration.Id] = certificateUnwrapper;
                }
                else
                {
                    // Without continueOnError the first failed initialization ends the loop, and
                    // result carries that failure.
                    if (!continueOnError) break;
                }
            }

            return ret;
        }
    }
}
