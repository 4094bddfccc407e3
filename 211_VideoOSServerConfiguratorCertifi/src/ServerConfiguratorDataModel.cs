/*
 * Keeps the configurator's in-memory model of certificate groups, server endpoints, client
 * endpoints and system configuration elements. Each kind of item has an "installed" dictionary and
 * a "to be installed" (staged) dictionary, both keyed by Id. Callers stage items with the
 * Set...ToBeInstalled methods. The apply, configure and commit methods then move them into the
 * installed set, after any registration they run. Registration is built as a chain of handler
 * objects, each passed the previous one as its inner registration, and only the outermost
 * handler's Register is called. Management server, old management server and authorization server
 * addresses are kept per secure flag, and are rewritten to the local host name while a local
 * management server element is installed and not overridden.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.CertificateUtilities;
using VideoOS.ServerConfigurator.RegistrationProxy;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.EnvironmentServices.Web;
using ILogger = VideoOS.ServerConfigurator.Interfaces.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    /// <summary>
    /// The API class to use to interact with system configurator
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "It should be considered to split the datamodel. This is however not the time")]
    public sealed class ServerConfiguratorDataModel : ICertificateCmdModel, ICertificateQueryModel, IServerCertificateQueryModel, INonvolatileServerCertificateQueryModel, IClientRegistrationQueryModel, INonvolatileClientRegistrationQueryModel, IApplicationSettingsQueryModel, IDisposable
    {
        /// <summary>
        /// Sink for the logging helpers at the end of the class, which call it null-conditionally.
        /// It is also passed to every registration and cleanup handler.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Built from _logger in the constructor. It is passed, together with _logger, to every
        /// registration and cleanup handler, whose logger parameter is the CertificateRegistration
        /// ILogger type.
        /// </summary>
        private VideoOS.ServerConfigurator.CertificateRegistration.ILogger _registrationLogger;
        /// <summary>
        /// Set only by SetPersistedHostName, and only when the persisted name differs from the
        /// current local host name. GetOldManagementServer uses it as the host of the old
        /// management server address while a local management server is in use. While null, that
        /// method falls back to LocalHost.
        /// </summary>
        private string _oldHostName;

        /// <summary>
        /// Source of the certificates a group may select. AddCertificateGroup uses it to fill a
        /// group's available certificates, and SetCertificate uses it to resolve a thumbprint to a
        /// certificate.
        /// </summary>
        private readonly ICertificateProvider _certificateProvider;
        /// <summary>
        /// Used only by the LocalHost property, which resolves "localhost" through it on every
        /// read.
        /// </summary>
        private readonly IDnsService _dnsService;

        /// <summary>
        /// Answers whether a remote management server is secure, through IsManagementServerSecure.
        /// Dispose also disposes it, including when it was supplied by the caller.
        /// </summary>
        private readonly IManagementServerHelper _managementServerHelper;
        /// <summary>
        /// Null until SetPreferredSecureState is called. GetSecureState falls back to it when no
        /// server group decides security. The SetServerAddressHandler constructions pass
        /// "_preferredSecureState == true", so null counts as false there.
        /// </summary>
        private bool? _preferredSecureState;

        /// <summary>
        /// Ctor for datamodel
        /// </summary>
        /// <param name="logger">logger</param>
        /// <param name="certificateProvider">certificateProvider</param>
        /// <param name="dnsService">The IDnsService</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "It is disposed in the class dispose method")]
        public ServerConfiguratorDataModel(ILogger logger, ICertificateProvider certificateProvider, IDnsService dnsService)
            : this(logger, certificateProvider, dnsService, new ManagementServerHelper(logger, new HttpClientFactory()))
        {
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="logger">logger</param>
        /// <param name="certificateProvider">certificateprovider</param>
        public ServerConfiguratorDataModel(ILogger logger, ICertificateProvider certificateProvider, IDnsService dnsService, IManagementServerHelper managementServerHelper)
        {
            _logger = logger;
            // Wraps the same logger so the handlers that expect the registration logger type write
            // to the logger given here.
            _registrationLogger = new LoggerWrapper(logger);
            _certificateProvider = certificateProvider;
            _dnsService = dnsService;
            _managementServerHelper = managementServerHelper;
        }

        /// <summary>
        /// Installed server endpoints keyed by Id. Entries are added by AddServerEndpointInstalled,
        /// which overwrites duplicates with a warning, and by
        /// ApplyCertificatesForEndpointsToBeInstalled. RemoveServerEndpointInstalled removes them.
        /// </summary>
        private readonly Dictionary<Guid, ServerEndpointConfiguration> _serverEndpointsInstalled = new Dictionary<Guid, ServerEndpointConfiguration>();

        /// <see cref="ICertificateQueryModel.ServerEndpointsInstalled"/>
        public IEnumerable<ServerEndpointConfiguration> ServerEndpointsInstalled
        {
            // Returns the dictionary's live value collection, so callers see later changes.
            // Modifying the model while a caller enumerates this collection makes that enumeration
            // throw.
            get { return _serverEndpointsInstalled.Values; }
        }

        /// <summary>
        /// Not readonly because SetServerEndpointsToBeInstalled replaces the whole dictionary. A
        /// collection obtained earlier from the property keeps reading the replaced dictionary.
        /// </summary>
        private Dictionary<Guid, ServerEndpointConfiguration> _serverEndpointsToBeInstalled = new Dictionary<Guid, ServerEndpointConfiguration>();

        /// <see cref="ICertificateQueryModel.ServerEndpointsToBeInstalled"/>
        public IEnumerable<ServerEndpointConfiguration> ServerEndpointsToBeInstalled
        {
            get { return _serverEndpointsToBeInstalled.Values; }
        }

        /// <summary>
        /// Installed client endpoints keyed by Id. ConfigureClientEndpointsToBeInstalled moves
        /// staged entries here whatever the registration result.
        /// </summary>
        private readonly Dictionary<Guid, ClientEndpointConfiguration> _clientEndpointsInstalled = new Dictionary<Guid, ClientEndpointConfiguration>();

        /// <see cref="ICertificateQueryModel.ClientEndpointsInstalled"/>
        public IEnumerable<ClientEndpointConfiguration> ClientEndpointsInstalled
        {
            // Live value collection of the installed client dictionary. This dictionary is
            // readonly and never replaced.
            get { return _clientEndpointsInstalled.Values; }
        }

        /// <summary>
        /// Replaced wholesale by SetClientEndpointsToBeInstalled, so an earlier enumeration from
        /// the property keeps reading the old dictionary.
        /// </summary>
        private Dictionary<Guid, ClientEndpointConfiguration> _clientEndpointsToBeInstalled = new Dictionary<Guid, ClientEndpointConfiguration>();

        /// <see cref="ICertificateQueryModel.ClientEndpointsToBeInstalled"/>
        public IEnumerable<ClientEndpointConfiguration> ClientEndpointsToBeInstalled
        {
            // The returned values reflect whichever dictionary instance is current at the moment
            // of the call.
            get { return _clientEndpointsToBeInstalled.Values; }
        }

        /// <summary>
        /// Groups keyed by Id. Server endpoints refer to a group through CertificateGroupId and
        /// client endpoints through ServerGroupDependency. RemoveCertificateGroup refuses to remove
        /// a group while any installed or staged server endpoint refers to it.
        /// </summary>
        private readonly Dictionary<Guid, ModifiableCertificateGroup> _certificateGroups = new Dictionary<Guid, ModifiableCertificateGroup>();

        /// <summary>
        /// Installed configuration elements keyed by Id. An element whose SystemFeature is
        /// ManagementServer makes IsLocalManagementServerPresent true, which switches address
        /// lookups to the local host name.
        /// </summary>
        private readonly Dictionary<Guid, SystemConfigurationElement> _configurationElementsInstalled = new Dictionary<Guid, SystemConfigurationElement>();

        /// <see cref="ICertificateQueryModel.ConfigurationElementsInstalled"/>
        public IEnumerable<SystemConfigurationElement> ConfigurationElementsInstalled
        {
            // Live value collection of the installed configuration elements.
            get { return _configurationElementsInstalled.Values; }
        }

        /// <summary>
        /// Replaced wholesale by SetConfigurationElementsToBeInstalled.
        /// CommitConfigurationElementsToBeInstalled moves entries from it into the installed
        /// dictionary.
        /// </summary>
        private Dictionary<Guid, SystemConfigurationElement> _configurationElementsToBeInstalled = new Dictionary<Guid, SystemConfigurationElement>();

        /// <see cref="ICertificateQueryModel.ConfigurationElementsToBeInstalled"/>
        public IEnumerable<SystemConfigurationElement> ConfigurationElementsToBeInstalled
        {
            // Reflects the current staged dictionary instance at the moment of the call.
            get { return _configurationElementsToBeInstalled.Values; }
        }

        /// <see cref="ICertificateQueryModel.CertificateGroups"/>
        public IEnumerable<CertificateGroup> CertificateGroups { get { return _certificateGroups.Values; } }

        /// <see cref="ICertificateQueryModel.CertificateGroupsModified"/>
        public event EventHandler<EventArgs> CertificateGroupsModified;

        /// <see cref="ICertificateQueryModel.ServerEndpointsModified"/>
        public event EventHandler<EventArgs> ServerEndpointsModified;

        /// <see cref="ICertificateQueryModel.ClientEndpointsModified"/>
        public event EventHandler<EventArgs> ClientEndpointsModified;

        /// <see cref="ICertificateQueryModel.ConfigurationElementsModified"/>
        public event EventHandler<EventArgs> ConfigurationElementsModified;

        /// <see cref="ICertificateQueryModel.ClientRegistrationServerModified"/>
        public event EventHandler<EventArgs> ClientRegistrationServerModified;

        /// <see cref="ICertificateCmdModel.AddServerEndpointInstalled"/>
        public void AddServerEndpointInstalled(ServerEndpointConfiguration serverEndpoint)
        {
            // A null argument is logged as an error before the ArgumentNullException is thrown.
            if (serverEndpoint == null)
            {
                throw ArgumentNullExceptionAndLog("serverEndpoint");
            }

            // The "id = ..." entry is logged before validation, so rejected endpoints also leave a
            // log line.
            LogInfo($"id = {serverEndpoint.Id} ({serverEndpoint.DisplayName}");

            // Rejects the endpoint when its group reference fails
            // EnsureValidGroupIdAndCertificateRegistrar. Nothing is stored and no event is raised
            // in that case.
            if (!EnsureValidGroupIdAndCertificateRegistrar(serverEndpoint))
            {
                throw ExceptionAndLog<InvalidOperationException>($"The Server With ID = '{serverEndpoint.Id}' refers a Certificate Group that does not exist (Group with Id '{serverEndpoint.CertificateGroupId}')");
            }

            // A duplicate Id is not an error: it logs a warning, and the new configuration
            // replaces the old one in the assignment below.
            if (_serverEndpointsInstalled.ContainsKey(serverEndpoint.Id))
            {
                LogWarning(LogString($"Server Endpoint with Id {serverEndpoint.Id} already exists"));
            }
            _serverEndpointsInstalled[serverEndpoint.Id] = serverEndpoint;
            _logger.LogInfo($"Added server endpoint {serverEndpoint.Id}");
            // Subscribers are notified for both new and replaced endpoints.
            ServerEndpointsModified?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Example: CertificateGroupId empty with no registrar returns true. CertificateGroupId
        /// empty with a registrar returns false. A non-empty Id returns true only when that group
        /// is already in _certificateGroups, so groups must be added before the endpoints that use
        /// them.
        /// </summary>
        private bool EnsureValidGroupIdAndCertificateRegistrar(ServerEndpointConfiguration serverEndpoint)
        {
            if (serverEndpoint.CertificateGroupId == Guid.Empty)
            {
                return serverEndpoint.CertificateRegistrar == null;
            }

            return _certificateGroups.ContainsKey(serverEndpoint.CertificateGroupId);
        }

        /// <see cref="ICertificateCmdModel.AddClientEndpointInstalled"/>
        public void AddClientEndpointInstalled(ClientEndpointConfiguration clientEndpoint)
        {
            // A null argument is logged as an error and an ArgumentNullException is returned for
            // throwing.
            if (clientEndpoint == null)
            {
                throw ArgumentNullExceptionAndLog("clientEndpoint");
            }

            LogInfo($"id = {clientEndpoint.Id} ({clientEndpoint.DisplayName}");

            // Only the ServerGroupDependency reference is checked here; client endpoints have no
            // registrar check.
            if (!EnsureValidGroupIdAndClientRegistrar(clientEndpoint))
            {
                throw ExceptionAndLog<InvalidOperationException>($"The Client Endpoint With ID = '{clientEndpoint.Id}' refers a Certificate Group that does not exist (Group with Id '{clientEndpoint.ServerGroupDependency}')");
            }

            // As with server endpoints, a duplicate Id is warned about and then overwritten.
            if (_clientEndpointsInstalled.ContainsKey(clientEndpoint.Id))
            {
                LogWarning(LogString($"Client Endpoint with Id {clientEndpoint.Id} already exists"));
            }
            _clientEndpointsInstalled[clientEndpoint.Id] = clientEndpoint;
            LogInfo($"Added client endpoint {clientEndpoint.Id}");
            ClientEndpointsModified?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// An empty dependency always passes. A non-empty dependency passes only when that group
        /// exists.
        /// </summary>
        private bool EnsureValidGroupIdAndClientRegistrar(ClientEndpointConfiguration clientEndpoint)
        {
            return clientEndpoint.ServerGroupDependency == Guid.Empty ||
                _certificateGroups.ContainsKey(clientEndpoint.ServerGroupDependency);
        }

        /// <see cref="ICertificateCmdModel.AddConfigurationElementInstalled"/>
        public void AddConfigurationElementInstalled(SystemConfigurationElement configurationElement)
        {
            // Configuration elements carry no group reference, so null is the only input rejected.
            if (configurationElement == null)
            {
                throw ArgumentNullExceptionAndLog("configurationElement");
            }

            LogInfo($"id = {configurationElement.Id} ({configurationElement.DisplayName}");

            // A duplicate Id is logged as a warning, then overwritten.
            if (_configurationElementsInstalled.ContainsKey(configurationElement.Id))
            {
                LogWarning(LogString($"ConfigurationElement Id {configurationElement.Id} already exists"));
            }

            _configurationElementsInstalled[configurationElement.Id] = configurationElement;
            LogInfo($"Added configuration element {configurationElement.Id}");
            ConfigurationElementsModified?.Invoke(this, new EventArgs());
        }

        /// <see cref="ICertificateCmdModel.SetServerEndpointsToBeInstalled"/>
        public void SetServerEndpointsToBeInstalled(IEnumerable<ServerEndpointConfiguration> serverEndpoints)
        {
            // The Where query is lazy, so it is evaluated once by Any and again by First. The
            // exception names only the first invalid endpoint. A null sequence fails inside LINQ
            // with an ArgumentNullException.
            var invalidGroups = serverEndpoints.Where(
                x => !EnsureValidGroupIdAndCertificateRegistrar(x));

            if (invalidGroups.Any())
            {
                var first = invalidGroups.First();
                throw ExceptionAndLog<InvalidOperationException>($"The Server With ID = '{first.Id}' refers a Certificate Group that does not exist (Group with Id '{first.CertificateGroupId}')");
            }

            // The staged dictionary is replaced only after validation passes. If two endpoints
            // share an Id, ToDictionary throws ArgumentException before the assignment, leaving
            // the previous staged set in place.
            _serverEndpointsToBeInstalled =
                    serverEndpoints.ToDictionary(x => x.Id);

            // Group locks are recomputed against the new staged list, not the stored dictionary.
            // UpdateServerGroupLocks explains the rule.
            UpdateServerGroupLocks(serverEndpoints);

            ServerEndpointsModified?.Invoke(this, new EventArgs());
        }

        /// <see cref="ICertificateCmdModel.SetClientEndpointsToBeInstalled"/>
        public void SetClientEndpointsToBeInstalled(IEnumerable<ClientEndpointConfiguration> clientEndpoints)
        {
            // Same two-pass lazy validation as for server endpoints, using the
            // ServerGroupDependency rule.
            var invalidGroups = clientEndpoints.Where(
                x => !EnsureValidGroupIdAndClientRegistrar(x));

            if (invalidGroups.Any())
            {
                var first = invalidGroups.First();
                throw ExceptionAndLog<InvalidOperationException>($"The Client Endpoint With ID = '{first.Id}' refers a Certificate Group that does not exist (Group with Id '{first.ServerGroupDependency}')");
            }

            // A duplicate Id makes ToDictionary throw before the old staged set is replaced.
            // Unlike the server variant, no lock update follows.
            _clientEndpointsToBeInstalled
                = clientEndpoints.ToDictionary(x => x.Id);
            ClientEndpointsModified?.Invoke(this, new EventArgs());
        }

        /// <see cref="ICertificateCmdModel.SetConfigurationElementsToBeInstalled"/>
        public void SetConfigurationElementsToBeInstalled(IEnumerable<SystemConfigurationElement> configurationElements)
        {
            // No validation and no null check happen here. Duplicate Ids throw from ToDictionary
            // and leave the previous staged set untouched.
            _configurationElementsToBeInstalled
                        = configurationElements.ToDictionary(x => x.Id);
            ConfigurationElementsModified?.Invoke(this, new EventArgs());
        }

        /// <see cref="ICertificateCmdModel.RemoveServerEndpointInstalled"/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We do not want any exception to prevent uninstallation")]
        public void RemoveServerEndpointInstalled(Guid id)
        {
            // Removing an unknown Id only logs, and raises no event.
            LogInfo($"id = {id}");
            if (_serverEndpointsInstalled.ContainsKey(id))
            {
                var endpointConfiguration = _serverEndpointsInstalled[id];
                // The endpoint leaves the dictionary before cleanup runs, so it counts as removed
                // even when cleanup fails.
                _serverEndpointsInstalled.Remove(id);
                try
                {
                    // Cleanup runs in this order: certificate, service, then SQL server. An
                    // exception stops the later steps, is logged, and is swallowed so that
                    // uninstallation continues.
                    CertificateRegistration.Cleanup(endpointConfiguration, _registrationLogger, _logger);
                    ServiceRegistration.Cleanup(endpointConfiguration, _registrationLogger, _logger);
                    SetSqlServerHandler.Cleanup(endpointConfiguration, _registrationLogger, _logger);
                }
                catch (Exception exception)
                {
                    _logger?.LogError($"Error occurred during ServerCleanup: {exception}");
                }

                // Raised after cleanup whether or not cleanup succeeded.
                ServerEndpointsModified?.Invoke(this, new EventArgs());
            }
            else
            {
                LogInfo($"The Server Endpoint With ID = {id} does not exist. This message should be expected only when upgrading from a non-server configurator installation");
            }
        }

        /// <see cref="ICertificateCmdModel.RemoveClientEndpointInstalled"/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We do not want any exception to prevent uninstallation")]
        public void RemoveClientEndpointInstalled(Guid id)
        {
            // Unknown Ids are logged and otherwise ignored.
            LogInfo($"id = {id}");
            if (_clientEndpointsInstalled.ContainsKey(id))
            {
                var endpointConfiguration = _clientEndpointsInstalled[id];
                // Removed before cleanup, so a failed cleanup still leaves the client endpoint out
                // of the model.
                _clientEndpointsInstalled.Remove(id);
                try
                {
                    // Client registration is cleaned up first, then the server address setting. An
                    // exception from the first step skips the second, and both failures are only
                    // logged.
                    ClientRegistration.Cleanup(endpointConfiguration, _registrationLogger, _logger);
                    SetServerAddressHandler.Cleanup(endpointConfiguration, _registrationLogger, _logger);
                }
                catch (Exception exception)
                {
                    _logger?.LogError($"Error occurred during ClientCLeanup: {exception}");
                }
                LogInfo(LogString($"Removed Client Endpoint {id} _clientEndpoints"));
                // Raised for every removal of an existing entry, even when cleanup threw.
                ClientEndpointsModified?.Invoke(this, new EventArgs());
            }
            else
            {
                LogInfo($"The Client Endpoint With ID = {id} does not exist. This message should be expected only when upgrading from a non-server configurator installation");
            }
        }

        /// <see cref="ICertificateCmdModel.RemoveConfigurationElementInstalled"/>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We do not want any exception to prevent uninstallation")]
        public void RemoveConfigurationElementInstalled(Guid id)
        {
            // Unknown Ids only produce a log entry.
            LogInfo($"id = {id}");
            if (_configurationElementsInstalled.ContainsKey(id))
            {
                var systemConfiguration = _configurationElementsInstalled[id];
                // Removed before cleanup. If this was the management server element,
                // IsLocalManagementServerPresent can become false at this point.
                _configurationElementsInstalled.Remove(id);
                try
                {
                    // If this cleanup throws, the override reset after it is skipped and
                    // OverrideLocalManagementServer keeps its previous value.
                    SystemConfigurationHandler.Cleanup(systemConfiguration, _registrationLogger, _logger);

                    // When removing SystemConfiguration, make sure that we are not going into
                    // override local MS mode
                    OverrideLocalManagementServer = false;
                }
                catch (Exception exception)
                {
                    _logger?.LogError($"Error occurred during System Configuration Cleanup: {exception}");
                }
                LogInfo(LogString($"Removed Configuration Element {id} _clientEndpoints"));
                // Raised even when cleanup failed.
                ConfigurationElementsModified?.Invoke(this, new EventArgs());
            }
            else
            {
                LogInfo($"The Client Endpoint With ID = {id} does not exist. This message should be expected only when upgrading from a non-server configurator installation");
            }
        }

        /// <see cref="ICertificateCmdModel.SetLocationOnEndpointToBeInstalled"/>
        public void SetLocationOnEndpointToBeInstalled(Guid endpointId, string location)
        {
            // Searches the staged sets in this order: client, server, configuration. If the same
            // Id were staged in more than one set, only the first match gets the location.
            // Installed items are never searched.
            if (_clientEndpointsToBeInstalled.ContainsKey(endpointId))
            {
                _clientEndpointsToBeInstalled[endpointId].SetRegistrarFileLocation(location);
            }
            else if (_serverEndpointsToBeInstalled.ContainsKey(endpointId))
            {
                _serverEndpointsToBeInstalled[endpointId].SetRegistrarFileLocation(location);
            }
            else if (_configurationElementsToBeInstalled.ContainsKey(endpointId))
            {
                _configurationElementsToBeInstalled[endpointId].SetRegistrarFileLocation(location);
            }
            else
            {
                // Nothing is updated when the Id is not staged, and the success log entry below is
                // skipped because of the throw.
                throw ExceptionAndLog<KeyNotFoundException>($"The Endpoint With ID = {endpointId} does not exist");
            }
            _logger.LogInfo($"Endpoint Location of endd point with ID {endpointId} is set to {location}");
        }

        /// <see cref="ICertificateCmdModel.SetGroupPresenterLocation"/>
        public void SetGroupPresenterLocation(Guid certificateGroupId, string location)
        {
            // Only existing groups can receive a presenter location; an unknown Id throws
            // KeyNotFoundException after logging.
            if (_certificateGroups.ContainsKey(certificateGroupId))
            {
                _certificateGroups[certificateGroupId].SetPresenterFileLocation(location);
            }
            else
            {
                throw ExceptionAndLog<KeyNotFoundException>($"The Group With ID = {certificateGroupId} does not exist");
            }
            _logger.LogInfo($"Presenter Location of group with ID {certificateGroupId} is set to {location}");
        }

        /// <see cref="ICertificateCmdModel.ApplyCertificatesForEndpointsToBeInstalled"/>
        public ApplyStatus ApplyCertificatesForEndpointsToBeInstalled(IEnumerable<Guid> serverEndpointIds)
        {
            // The projection is lazy: each Id is looked up in the staged dictionary when
            // enumerated. An Id that is not staged throws KeyNotFoundException at that point. Ids
            // must be distinct, because the loop below removes each entry after its first lookup.
            var endpoints = serverEndpointIds.Select(x => _serverEndpointsToBeInstalled[x]);

            // Certificate registration runs alone here, with no inner handler, so no service or
            // client registration happens for these endpoints.
            var propagateCertificate = new CertificateRegistration(endpoints, _certificateGroups, _registrationLogger, _logger, null);
            var result = propagateCertificate.Register();
            // Endpoints move to the installed set only on success or warning. On any other result
            // they stay staged for another attempt.
            if (result.ResultType.SuccessOrWarning())
            {
                // Re-enumerating "endpoints" re-runs the lookups. Each lookup happens before its
                // own removal, so distinct Ids are found.
                foreach (var serverEndpoint in endpoints)
                {
                    _serverEndpointsInstalled[serverEndpoint.Id]
                        = _serverEndpointsToBeInstalled[serverEndpoint.Id];
                    _serverEndpointsToBeInstalled.Remove(serverEndpoint.Id);
                }
            }

            // The status is read from the result's ApplyStatus entry.
            return result.GetResult<ApplyStatus>().Value;
        }

        /// <see cref="ICertificateCmdModel.ConfigureClientEndpointsToBeInstalled"/>
        public RegistrationResult ConfigureClientEndpointsToBeInstalled(IEnumerable<Guid> clientEndpointIds, bool offlineRegistration)
        {
            // A lazy lookup into the staged client dictionary. An unknown Id throws when the query
            // is first enumerated.
            var endpoints = clientEndpointIds.Select(x => _clientEndpointsToBeInstalled[x]);
            RegistrationResult registrationResult = null;

            // In offline mode nothing is contacted, and the endpoints are still moved to the
            // installed set below.
            if (offlineRegistration)
            {
                // Create fake result (only to make sure computers is de-registered with the management server
                registrationResult = new RegistrationResult(
                    new Dictionary<Type, object> {
                        { typeof(RegisterClientStatus), RegisterClientStatus.OK },
                        { typeof(SetServerAddressStatus), SetServerAddressStatus.OK }
                    });
            }
            else
            {
                // Innermost handler: registers the clients with the authorization server, with
                // null credentials and no inner registration.
                IInnerRegistration registerClientsInner = new ClientRegistration(endpoints, null, GetAuthorizationServer(), _registrationLogger, _logger, null);

                // Outermost handler: receives the http and https management server addresses,
                // whether the preferred secure state is true, and the group list. Its Register
                // call is the only one made.
                var registerServerAddress = new SetServerAddressHandler(endpoints,
                    _registrationLogger, _logger, registerClientsInner, GetManagementServer(false), GetManagementServer(true),
                    _preferredSecureState == true, _certificateGroups.Values);
                registrationResult = registerServerAddress.Register();
            }

            // Staged entries move to installed whatever registrationResult reports, unlike
            // ApplyCertificatesForEndpointsToBeInstalled.
            foreach (var endpoint in endpoints)
            {
                _clientEndpointsInstalled[endpoint.Id] = _clientEndpointsToBeInstalled[endpoint.Id];
                _clientEndpointsToBeInstalled.Remove(endpoint.Id);
            }

            return registrationResult;
        }

        /// <see cref="ICertificateCmdModel.CommitConfigurationElementsToBeInstalled"/>
        public SystemConfigurationStatus CommitConfigurationElementsToBeInstalled(IEnumerable<Guid> configurationElementIds)
        {
            // Only the Id sequence is null-checked. Each Id must be staged, otherwise the indexer
            // throws KeyNotFoundException and the Ids processed before it stay moved.
            if (configurationElementIds == null)
            {
                throw new ArgumentNullException(nameof(configurationElementIds));
            }
            // No registration is performed for configuration elements; committing only moves them
            // between dictionaries.
            foreach (var configurationElementId in configurationElementIds)
            {
                _configurationElementsInstalled[configurationElementId]
                    = _configurationElementsToBeInstalled[configurationElementId];
                _configurationElementsToBeInstalled.Remove(configurationElementId);
            }

            // Returns OK whenever the loop completes.
            return SystemConfigurationStatus.OK;
        }

        /// <see cref="ICertificateCmdModel.ApplyCertificatesAndRegisterAllEndpointsInstalled"/>
        public RegistrationResult ApplyCertificatesAndRegisterAllEndpointsInstalled(NetworkCredential credentials)
        {
            // Covers every installed server endpoint, and, through the handler chain, every
            // installed client endpoint and search configuration element.
            return ApplyCertificatesAndRegisterEndpoints(_serverEndpointsInstalled.Values, credentials);
        }

        /// <see cref="ICertificateCmdModel.ApplyCertificatesAndRegisterAllEndpointsRelatedToGroup"/>
        public RegistrationResult ApplyCertificatesAndRegisterAllEndpointsRelatedToGroup(Guid groupId, NetworkCredential credentials)
        {
            // Lazy filter on CertificateGroupId. An unknown group Id simply yields no server
            // endpoints.
            var serverEndpoints
                = _serverEndpointsInstalled.Values.Where(x => x.CertificateGroupId == groupId);

            return ApplyCertificatesAndRegisterEndpoints(serverEndpoints, credentials);
        }

        /// <summary>
        /// Builds a chain of five handlers from the inside out: client re-registration, server
        /// address, service registration, system configuration, then certificate registration. Only
        /// the outermost handler's Register is called here.
        /// </summary>
        private RegistrationResult ApplyCertificatesAndRegisterEndpoints(IEnumerable<ServerEndpointConfiguration> serverEndpoints, NetworkCredential credentials)
        {
            // A non-OK consistency result is returned as is, before any handler is built or any
            // registration runs.
            RegistrationResult registrationResult = VerifySystemConsistency();
            if (registrationResult.ResultType != RegistrationResultType.OK)
            {
                return registrationResult;
            }

            // The variable is still null when passed to the constructor below, so this innermost
            // handler gets no inner registration.
            IInnerRegistration registerClientsInner = null;
            // CertificateAffectedClientRegistration receives the server endpoints being updated
            // together with all installed client endpoints.
            registerClientsInner = new CertificateAffectedClientRegistration(serverEndpoints,
                _clientEndpointsInstalled.Values, credentials, GetAuthorizationServer(), _registrationLogger, _logger,
                registerClientsInner);

            // Passed the client handler as its inner registration; it uses the installed client
            // endpoints and both management server addresses.
            var registerServerAddress = new SetServerAddressHandler(_clientEndpointsInstalled.Values,
                _registrationLogger, _logger, registerClientsInner, GetManagementServer(false), GetManagementServer(true),
                _preferredSecureState == true, _certificateGroups.Values);

            // Registers services for the given server endpoints only. It receives the
            // secure-state-dependent management server, the http one, the identity provider and
            // the service host.
            var registerServices = new ServiceRegistration(serverEndpoints, _registrationLogger, _logger, registerServerAddress
                   , credentials, GetServerToRegisterServiceTo(), GetUnsecureServerToRegisterServiceTo(), GetIdentityProvider(), GetServiceHost(), _certificateGroups.Values);

            // Only elements whose Purpose is Search take part. The old management server host is
            // taken null-safely, so a missing old address passes null.
            var systemConfigurationHandler = new SystemConfigurationHandler(
                            _configurationElementsInstalled.Values.Where(x => x.Purpose == ConfigurationPurpose.Search),
                            _registrationLogger, _logger, registerServices, GetOldManagementServer()?.Host,
                             GetManagementServer(false), GetManagementServer(), GetAuthorizationServer(), credentials);

            // Outermost handler. Certificate registration wraps the whole chain for the given
            // server endpoints.
            var propagateCertificate = new CertificateRegistration(serverEndpoints, _certificateGroups, _registrationLogger, _logger, systemConfigurationHandler);

            return propagateCertificate.Register();
        }

        /// <see cref="ICertificateCmdModel.RegisterAllEndpointsInstalled"/>
        public RegistrationResult RegisterAllEndpointsInstalled(NetworkCredential credentials)
        {
            // Same consistency gate as the certificate path: no registration happens unless it
            // reports OK.
            RegistrationResult registrationResult = VerifySystemConsistency();
            if (registrationResult.ResultType != RegistrationResultType.OK)
            {
                return registrationResult;
            }

            IInnerRegistration registerClientsInner = null;
            // The variable is still null here, so client registration is the innermost handler and
            // has no inner registration.
            registerClientsInner = new ClientRegistration(_clientEndpointsInstalled.Values, credentials, GetAuthorizationServer(), _registrationLogger, _logger, registerClientsInner);

            var registerServerAddress = new SetServerAddressHandler(_clientEndpointsInstalled.Values,
                _registrationLogger, _logger, registerClientsInner, GetManagementServer(false), GetManagementServer(true),
                _preferredSecureState == true, _certificateGroups.Values);

            // Inserted between the server address and service handlers. It is given the local host
            // name as the SQL connection host for all installed server endpoints.
            var registerSqlServerAddress = new SetSqlServerHandler(_serverEndpointsInstalled.Values, _registrationLogger,
                _logger, registerServerAddress, new ConnectionStringParameters { Host = LocalHost });

            // Wraps the SQL handler. It registers services for every installed server endpoint.
            var registerServices = new ServiceRegistration(_serverEndpointsInstalled.Values,
                _registrationLogger, _logger, registerSqlServerAddress, credentials, GetServerToRegisterServiceTo(),
                GetUnsecureServerToRegisterServiceTo(), GetIdentityProvider(), GetServiceHost(), _certificateGroups.Values);


            // Outermost handler for this path; no certificate registration takes part.
            var systemConfigurationHandler = new SystemConfigurationHandler(
               _configurationElementsInstalled.Values.Where(x => x.Purpose == ConfigurationPurpose.Search),
               _registrationLogger, _logger, registerServices, GetOldManagementServer()?.Host,
                GetManagementServer(false), GetManagementServer(), GetAuthorizationServer(), credentials);

            return systemConfigurationHandler.Register();
        }

        /// <see cref="ICertificateQueryModel.VerifySystemConsistency"/>
        public RegistrationResult VerifySystemConsistency()
        {
            // The security decided by the server group, or the preferred state when no group
            // decides it.
            var serverGroupSecureState = GetSecureState();

            (bool? managementServerSecureState, bool isLocalMsPresent) = serverGroupSecureState.HasValue
                ? IsManagementServerSecure()
                : (null, false);

            // Is secure but no certificate present for clients to trust the server
            if (isLocalMsPresent)
            {
                // Returned when the helper reports isLocalMsPresent as true.
                // IsManagementServerSecure never asks the helper while a local management server
                // element is installed.
                return new RegistrationResult(ConsistencyStatus.ManagementServerIsSecureButNotAvailableForRemoteComputers);
            }

            // Mismatch needs both states known. Example: the group has UseEncryption true and the
            // helper reports false, giving a mismatch. If the helper reports true, or reports
            // null, the result is OK.
            if (serverGroupSecureState != null && managementServerSecureState != null &&
                serverGroupSecureState != managementServerSecureState)
            {
                return new RegistrationResult(ConsistencyStatus.ClientServerGroupAndManagementServerStateMismatch);
            }
            return new RegistrationResult(ConsistencyStatus.OK);
        }

        #region ManagementServer

        /// <summary>
        /// Indexed by the secure flag (true means https). Both keys are created with null up front,
        /// so the indexer never throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<bool, Uri> _managementServer = new Dictionary<bool, Uri> { { false, null }, { true, null } };
        /// <summary>
        /// The previous address per secure flag. GetOldManagementServer falls back to the current
        /// address when an entry is null.
        /// </summary>
        private readonly Dictionary<bool, Uri> _oldManagementServer = new Dictionary<bool, Uri> { { false, null }, { true, null } };
        /// <summary>
        /// Authorization (IDP) address per secure flag. SetAuthorizationServer fills it, with the
        /// path IdpPath.
        /// </summary>
        private readonly Dictionary<bool, Uri> _authorizationServer = new Dictionary<bool, Uri> { { false, null }, { true, null } };

        /// <see cref="ICertificateCmdModel.SetManagementServer(Uri, bool)"/>
        public void SetManagementServer(Uri managementServer, bool secureState)
        {
            // The old address for a scheme is replaced only when the new value differs from the current address.
            // Setting the same address twice therefore does not overwrite the remembered previous
            // address with the current one.
            if (_managementServer[secureState] != managementServer)
            {
                // Uses reference inequality on Uri, which compares values, so only a changed
                // address moves the current one into the old slot.
                _oldManagementServer[secureState] = _managementServer[secureState];
            }
            // A null address throws ArgumentNullException here.
            _managementServer[secureState] = managementServer ?? throw new ArgumentNullException(nameof(managementServer));
            if (!IsAbsolutePathEmpty(managementServer))
            {
                throw ExceptionAndLog<InvalidOperationException>(
                    $"Path of {nameof(managementServer)} is {managementServer.AbsolutePath}, this is not allowed, only empty path is allowed");
            }

            // The authorization slot is chosen by the URI's scheme inside SetAuthorizationServer,
            // not by secureState.
            SetAuthorizationServer(_managementServer[secureState]);
            _logger.LogInfo($"ManagementServer for {(secureState ? "Secure" : "Unsecure")} communication is set to {_managementServer[secureState].AbsoluteUri}, with Port set to {_managementServer[secureState].Port}");
        }

        /// <see cref="ICertificateCmdModel.SetManagementServer(Uri)"/>
        public void SetManagementServer(Uri managementServer)
        {
            // Validated here as well, because the scheme and host are read before the delegated
            // call.
            if (managementServer == null)
            {
                throw new ArgumentNullException(nameof(managementServer));
            }

            if (!IsAbsolutePathEmpty(managementServer))
            {
                throw ExceptionAndLog<InvalidOperationException>(
                    $"Path of {nameof(managementServer)} is {managementServer.AbsolutePath}, this is not allowed, only empty path is allowed");
            }
            // Uri schemes are lower-case, so a plain Equals against "https" decides the secure
            // slot.
            var secureState = managementServer.Scheme.Equals(Uri.UriSchemeHttps);

            // Stores the given address, which also updates the old address and the authorization
            // address for its slot.
            SetManagementServer(managementServer, secureState);

            // Construct also the other uri based on the provided one
            string otherScheme = _managementServer[!secureState]?.Scheme ?? (secureState ? Uri.UriSchemeHttp : Uri.UriSchemeHttps);
            // The port is reused from the other slot when set. Otherwise the defaults are 80 for
            // http and 443 for https. Example: an https URI on port 8443 with both slots empty
            // also yields http on port 80 for the same host.
            int otherPort = _managementServer[!secureState]?.Port ?? (secureState ? 80 : 443);
            // The other address copies only the host from the given URI.
            Uri otherUri = new UriBuilder(otherScheme, managementServer.Host, otherPort).Uri;
            SetManagementServer(otherUri, !secureState);
        }

        /// <see cref="ICertificateCmdModel.SetPreferredSecureState"/>
        public void SetPreferredSecureState(bool secure)
        {
            // Only stored here. It affects GetSecureState and the secure flag handed to
            // SetServerAddressHandler.
            _preferredSecureState = secure;
        }

        /// <see cref="ICertificateQueryModel.GetManagementServer"/>
        public Uri GetManagementServer()
        {
            // An unknown secure state (null) selects the http address.
            var secureState = GetSecureState();
            return GetManagementServer(secureState == true);
        }

        /// <see cref="IServerCertificateQueryModel.GetManagementServer"/>
        public Uri GetManagementServer(bool secureState)
        {
            // While a local management server is in use, the stored address is rebuilt with
            // LocalHost as its host, keeping scheme and port. It is written back, so the rewritten
            // address remains after the override changes.
            if (UseLocalManagementServer())
            {
                // An empty slot stays null; no address is invented for it.
                if (_managementServer[secureState] == null)
                {
                    return null;
                }
                var port = _managementServer[secureState].Port;
                var scheme = _managementServer[secureState].Scheme;
                var hostName = LocalHost;
                _managementServer[secureState] = new UriBuilder(scheme, hostName, port).Uri;
            }
            return _managementServer[secureState];
        }

        /// <summary>
        /// Returns the remote management server's host when the local one is overridden, otherwise
        /// the local host name.
        /// </summary>
        private string GetServiceHost()
        {
            if (OverrideLocalManagementServer)
            {
                return GetManagementServer().Host;
            }
            return LocalHost;
        }

        /// <see cref="IServerCertificateQueryModel.GetOldManagementServer()"/>
        public Uri GetOldManagementServer()
        {
            // As with GetManagementServer, an unknown state selects the http slot.
            var secureState = GetSecureState();
            return GetOldManagementServer(secureState == true);
        }

        /// <see cref="IServerCertificateQueryModel.GetOldManagementServer(bool)"/>
        public Uri GetOldManagementServer(bool secureState)
        {
            // With a local management server, the old address is rebuilt from the old slot's
            // scheme and port, or the current slot's when the old slot is empty. This needs at
            // least one of the two slots to be set.
            if (UseLocalManagementServer())
            {
                var port = _oldManagementServer[secureState]?.Port ?? _managementServer[secureState].Port;
                var scheme = _oldManagementServer[secureState]?.Scheme ?? _managementServer[secureState].Scheme;
                // A differing persisted host name wins over the current one, so the old address
                // names the machine's previous host.
                var hostName = _oldHostName ?? LocalHost;
                _oldManagementServer[secureState] = new UriBuilder(scheme, hostName, port).Uri;
            }
            // Without an old address, the current address is returned, so callers see no change of
            // host.
            return _oldManagementServer[secureState] ?? _managementServer[secureState];
        }

        /// <summary>
        /// Only purpose is to set the AuthorizationServer to some port that makes idiotic logic work
        /// </summary>
        /// <param name="managementServer"></param>
        public void SetAuthorizationServer(DnsEndPoint managementServer, bool secureState)
        {
            // Null endpoints are rejected before any slot is written.
            if (managementServer == null)
            {
                throw new ArgumentNullException(nameof(managementServer));
            }

            // A secure call updates only the https slot. The http slot keeps its earlier value.
            if (secureState)
            {
                _authorizationServer[secureState] = new UriBuilder(Uri.UriSchemeHttps, managementServer.Host, managementServer.Port, IdpPath).Uri;
            }
            else 
            {
                _authorizationServer[false] = new UriBuilder(Uri.UriSchemeHttp, managementServer.Host, managementServer.Port, IdpPath).Uri;
                // The unsecure branch also fills the https slot on the same host, using the
                // current https management server port or 443 when that slot is empty.
                _authorizationServer[true] = new UriBuilder(Uri.UriSchemeHttps, managementServer.Host, _managementServer[true]?.Port ?? 443, IdpPath).Uri;
            }
        }

        public void SetAuthorizationServer(Uri managementServer)
        {
            if (managementServer == null)
            {
                throw new ArgumentNullException(nameof(managementServer));
            }

            // The slot is decided by scheme alone, independent of the caller's secure state.
            var secureState = managementServer.Scheme == Uri.UriSchemeHttps;

            _authorizationServer[secureState] = new UriBuilder(managementServer.Scheme, managementServer.Host, managementServer.Port, IdpPath).Uri;
            _logger.LogInfo($"AuthorizationServer for {(secureState ? "Secure" : "Unsecure")} communication is set to {_authorizationServer[secureState].AbsoluteUri}");
        }

        /// <see cref="ICertificateQueryModel.GetAuthorizationServer"/>
        public Uri GetAuthorizationServer()
        {
            // An unknown secure state selects the http authorization address.
            var secureState = GetSecureState();
            return GetAuthorizationServer(secureState == true);
        }

        /// <see cref="ICertificateQueryModel.GetAuthorizationServer"/>
        public Uri GetAuthorizationServer(bool secureState)
        {
            // While local, the host, scheme and port come from the rewritten management server
            // address. The existing stored path is kept, and the rebuilt address is written back
            // to the slot.
            if (UseLocalManagementServer())
            {
                _authorizationServer[secureState] = new UriBuilder(GetManagementServer(secureState))
                { Path = _authorizationServer[secureState].AbsolutePath }.Uri;
            }
            return _authorizationServer[secureState];
        }

        /// <summary>
        /// The http management server, used for unsecure service registration.
        /// </summary>
        private Uri GetUnsecureServerToRegisterServiceTo()
        {
            return GetManagementServer(false);
        }

        /// <summary>
        /// The management server chosen by GetSecureState.
        /// </summary>
        private Uri GetServerToRegisterServiceTo()
        {
            return GetManagementServer();
        }

        /// <summary>
        /// The authorization address chosen by GetSecureState serves as identity provider.
        /// </summary>
        private Uri GetIdentityProvider()
        {
            return GetAuthorizationServer();
        }

        /// <summary>
        /// True only when the path is exactly "/". Query and fragment are not inspected.
        /// </summary>
        private static bool IsAbsolutePathEmpty(Uri clientRegistrationServer)
        {
            if (clientRegistrationServer.AbsolutePath.Equals("/", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <see cref="ICertificateQueryModel.IsValidThumbprint"/>
        public bool IsValidThumbprint(string thumbprint, Guid certificateGroupId)
        {
            // Only thumbprints in the group's ValidCertificates list count. A missing list gives
            // false.
            try
            {
                // GetCertificateGroup logs an error before throwing for an unknown group, so a
                // false result here also leaves an error log entry.
                var certificateGroup = GetCertificateGroup(certificateGroupId);
                return certificateGroup.ValidCertificates?.Contains(thumbprint) ?? false;
            }
            catch (KeyNotFoundException)
            {
                // The certificate group does not exist, so no valid thumbprint
                return false;
            }
        }

        /// <see cref="IClientRegistrationQueryModel.GetSecureState"/>
        public bool? GetSecureState()
        {
            // A security value decided by a server group takes precedence over the preferred
            // state.
            var resolvedSecureState = GetServerGroupSecureState();

            return resolvedSecureState ?? _preferredSecureState;
        }

        /// <see cref="IClientRegistrationQueryModel.GetServerGroupSecureState"/>
        public bool? GetServerGroupSecureState()
        {
            // Installed client endpoints are enumerated before staged ones, and only those
            // depending on a group are kept.
            var endpointConfigsUsingServerGroup = _clientEndpointsInstalled.Concat(_clientEndpointsToBeInstalled)
                .Where(x => x.Value.ServerGroupDependency != Guid.Empty);
            if (endpointConfigsUsingServerGroup.Any())
            {
                // Only the first dependent client endpoint's group is considered. Other clients
                // depending on other groups do not affect the result.
                var certificateGroupId = endpointConfigsUsingServerGroup.First().Value.ServerGroupDependency;
                // The group must exist and be used by at least one installed or staged server
                // endpoint. Otherwise the result is null, and callers fall back to the preferred
                // state.
                if (_certificateGroups.ContainsKey(certificateGroupId) && _serverEndpointsInstalled.Concat(_serverEndpointsToBeInstalled)
                        .Any(x => x.Value.CertificateGroupId == certificateGroupId))
                {
                    // Example: a client depends on group G, a server endpoint is in G, and G has
                    // UseEncryption true; the result is true.
                    return _certificateGroups[certificateGroupId].UseEncryption;
                }
            }

            return null;
        }

        /// <see cref="IServerCertificateQueryModel.UseLocalManagementServer"/>
        public bool UseLocalManagementServer()
        {
            // False when the override is set, even though a local management server element is
            // installed.
            return !OverrideLocalManagementServer && IsLocalManagementServerPresent();
        }

        /// <see cref="IServerCertificateQueryModel.IsLocalManagementServerPresent"/>
        public bool IsLocalManagementServerPresent()
        {
            // True when any installed configuration element has the ManagementServer feature.
            // Staged elements do not count.
            return _configurationElementsInstalled.Values.Any(x => x.SystemFeature == SystemFeature.ManagementServer);
        }

        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nicely wrapped in the language")]

        /// <see cref="IServerCertificateQueryModel.IsManagementServerSecure"/>
        public (bool? secureState, bool isLocalMsPresent) IsManagementServerSecure()
        {
            // With a local management server installed, no remote query is made and the state is
            // reported as unknown with no local flag.
            if (IsLocalManagementServerPresent())
            {
                return (null, false);
            }
            // Asks the helper with the secure-state-dependent address and the http address.
            return _managementServerHelper.IsSecure(GetManagementServer(), GetManagementServer(false));
        }

        /// <see cref="IServerCertificateQueryModel.OverrideLocalManagementServer"/>
        public bool OverrideLocalManagementServer { get; private set; } = false;

        /// <see cref="IServerCertificateQueryModel.SetOverrideLocalManagementServer"/>
        public void SetOverrideLocalManagementServer(bool value)
        {
            // Turning the override on requires an installed local management server. Turning it
            // off is always allowed.
            if (value && !IsLocalManagementServerPresent())
            {
                throw new InvalidOperationException("You cannot override Local Management server, since there is no local management server");
            }
            OverrideLocalManagementServer = value;
        }

        #endregion ManagementServer

        /// <summary>
        /// Resolved through DNS on every read, so the value follows the machine's current host
        /// name.
        /// </summary>
        private string LocalHost => _dnsService.GetHostEntry("localhost").HostName;

        /// <see cref="IServerCertificateQueryModel.HostName"/>
        public string HostName => LocalHost;

        /// <see cref="IServerCertificateQueryModel.SetPersistedHostName"/>
        public void SetPersistedHostName(string persistedHostName)
        {
            // Case-insensitive comparison. An equal name leaves any earlier _oldHostName unchanged
            // rather than clearing it.
            if (string.Compare(LocalHost, persistedHostName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                _oldHostName = persistedHostName;
            }
        }

        /// <see cref="INonvolatileServerCertificateQueryModel.AddCertificateGroup"/>
        public void AddCertificateGroup(CertificateGroup certificateGroup)
        {
            // Null is logged and rejected with ArgumentNullException.
            if (certificateGroup == null)
            {
                throw ArgumentNullExceptionAndLog("certificateGroup");
            }

            // Adding an existing Id merges the incoming group into the stored instance instead of
            // replacing it, so references held elsewhere stay valid.
            if (_certificateGroups.ContainsKey(certificateGroup.Id))
            {
                // Checking for certificate control shows that a certificate group can be created several times
                // In this case we should just merge the requests
                _certificateGroups[certificateGroup.Id].Merge(certificateGroup);

                _logger.LogInfo($"Merged instances of group {certificateGroup.Id}");
            }
            else
            {
                // An incoming ModifiableCertificateGroup is stored as the same instance; any other
                // group is wrapped in a new ModifiableCertificateGroup.
                var modifiableCertificateGroup = certificateGroup as ModifiableCertificateGroup ?? new ModifiableCertificateGroup(certificateGroup);
                _certificateGroups[certificateGroup.Id] = modifiableCertificateGroup;
                _logger.LogInfo($"Added group {certificateGroup.Id}");
            }
            // Filters come from the incoming group, and the available certificates are refreshed
            // on every add, including merges.
            var thumbprintFilters = FilterProvider.GetFilters<ICertificate>(certificateGroup);
            _certificateGroups[certificateGroup.Id]
                        .SetAvailableCertificates(_certificateProvider.GetValidCertificates(thumbprintFilters));
            // A selection that has a thumbprint but no X509Certificate is resolved through the
            // provider. If the provider finds nothing, the stored selection is left as it was.
            if (certificateGroup.SelectedCertificate != null &&
                certificateGroup.SelectedCertificate.X509Certificate == null)
            {
                var selectedCertificate = _certificateProvider.GetCertificate(certificateGroup.SelectedCertificate.Thumbprint);
                if (selectedCertificate != null)
                {
                    _certificateGroups[certificateGroup.Id].SetSelectedCertificate(selectedCertificate);
                }
            }
            // Raised for both new and merged groups.
            CertificateGroupsModified?.Invoke(this, new EventArgs());
        }

        /// <see cref="INonvolatileServerCertificateQueryModel.RemoveCertificateGroup"/>
        public void RemoveCertificateGroup(Guid id)
        {
            // An unknown Id is logged and rejected with KeyNotFoundException.
            if (!_certificateGroups.ContainsKey(id))
            {
                throw ExceptionAndLog<KeyNotFoundException>($"The Certificate Group with Id = {id} does not exist.");
            }

            // The lazy query is evaluated by Any and again when building the message. Both
            // installed and staged server endpoints block removal, and the message lists their
            // Ids.
            var endpointConfigs = _serverEndpointsInstalled.Values.Where(x => x.CertificateGroupId == id);
            endpointConfigs = endpointConfigs.Concat(_serverEndpointsToBeInstalled.Values.Where(x => x.CertificateGroupId == id));
            if (endpointConfigs.Any())
            {
                throw ExceptionAndLog<InvalidOperationException>($"The Certificate Group with Id = {id} cannot be removed, it is referred by these Servers: {string.Join("; ", endpointConfigs.Select(x => x.Id))}");
            }
            // Client endpoints that depend on the group do not block its removal.
            _certificateGroups.Remove(id);
            CertificateGroupsModified?.Invoke(this, new EventArgs());
        }

        /// <see cref="ICertificateQueryModel.SetCertificate"/>
        public void SetCertificate(string thumbprint, Guid certificateGroupId)
        {
            // Throws KeyNotFoundException, after logging, for an unknown group.
            var certficateGroup = GetCertificateGroup(certificateGroupId);
            ICertificate certificate = null;
            // A null thumbprint clears the selection. A non-null one must appear in the group's
            // ValidCertificates list before the provider is asked for it.
            if (thumbprint != null)
            {
                if (certficateGroup.ValidCertificates is null ||
                    !certficateGroup.ValidCertificates.Contains(thumbprint))
                {
                    throw ExceptionAndLog<InvalidOperationException>($"The Certificate (Thumbprint = {thumbprint}) is not valid for the certificate group with Id = {certificateGroupId}");
                }
                certificate = _certificateProvider.GetCertificate(thumbprint);
            }
            // The provider's result is stored even when it is null.
            certficateGroup.SetSelectedCertificate(certificate);
            CertificateGroupsModified?.Invoke(this, new EventArgs());
        }

        /// <see cref="ICertificateQueryModel.SetUseEncryption"/>
        public void SetUseEncryption(bool newValue, Guid certificateGroupId)
        {
            // Throws for an unknown group before any event is raised.
            GetCertificateGroup(certificateGroupId).SetUseEncryption(newValue);

            // Always raised, even when the value did not change.
            CertificateGroupsModified?.Invoke(this, new EventArgs());

            // If this server group (certificate group) is referenced my any installed client endpoint then we need to reregister clients.    
            if (_clientEndpointsInstalled.Concat(_clientEndpointsToBeInstalled)
                   .Any(c => c.Value.ServerGroupDependency == certificateGroupId))
            {
                // Raised only when an installed or staged client endpoint depends on this group.
                ClientRegistrationServerModified?.Invoke(this, new EventArgs());
            }
        }

        /// <see cref="ICertificateQueryModel.SetLockEncryption"/>
        public void SetLockEncryption(bool encryptionValue, bool lockValue, Guid certificateGroupId)
        {
            // The lock is stored first. SetUseEncryption then stores the value and raises the
            // events.
            GetCertificateGroup(certificateGroupId).SetLockEncryption(lockValue);

            SetUseEncryption(encryptionValue, certificateGroupId);
        }

        /// <summary>
        /// CallerMemberName is forwarded to ExceptionAndLog, so the error log names the public
        /// method that asked for the group.
        /// </summary>
        private ModifiableCertificateGroup GetCertificateGroup(Guid certificateGroupId, [CallerMemberName] string methodName = "")
        {
            if (!_certificateGroups.ContainsKey(certificateGroupId))
            {
                throw ExceptionAndLog<KeyNotFoundException>($"The Certificate Group with Id = {certificateGroupId} does not exist.", methodName: methodName);
            }
            return _certificateGroups[certificateGroupId];
        }

        /// <summary>
        /// Set Locked parameter according to information about ServerEndpoints targeting the
        /// CertificateGroups.
        /// </summary>
        /// <param name="serverEndpointsToBeInstalled">Verify against that group instead of the internal state</param>
        private void UpdateServerGroupLocks(IEnumerable<ServerEndpointConfiguration> serverEndpointsToBeInstalled)
        {
            // A group is locked when an installed server endpoint in it is missing from the new
            // staged list for that group. Example: installed A and B in G, staged A only, gives
            // locked (B would be dropped). Staged A and B, or nothing installed in G, gives
            // unlocked.
            foreach (var certificateGroup in _certificateGroups.Values)
            {
                var installedServerEndpoints = _serverEndpointsInstalled.Values.Where(x => x.CertificateGroupId == certificateGroup.Id).Select(x => x.Id);
                var toBeInstalled = serverEndpointsToBeInstalled.Where(x => x.CertificateGroupId == certificateGroup.Id).Select(x => x.Id);
                var isLock = installedServerEndpoints.Except(toBeInstalled).Any();
                certificateGroup.SetLock(isLock);
            }
        }

        ////////////////////////// Logging functions ////////////////////////////////////

        /// <summary>
        /// Throw exception utility
        /// </summary>
        /// <param name="variableName"></param>
        /// <param name="methodName"></param>
        /// <returns></returns>
        private Exception ArgumentNullExceptionAndLog(string variableName, [CallerMemberName] string methodName = "")
        {
            // Builds the message from the caller's name and the parameter name; the result is
            // returned for the caller to throw.
            return ExceptionAndLog<ArgumentNullException>($"Method '{methodName}' called with '{variableName}' = null", methodName);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We don't care which exception is thrown, this is already last resort")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "We don't know better than creating a general exception in this case")]
        private Exception ExceptionAndLog<T>(string errormessage, [CallerMemberName] string methodName = "")
            where T : Exception
        {
            // The error is logged before the exception object is created, so every exception built
            // here has a log entry.
            _logger?.LogError(LogString(errormessage, methodName));
            Exception exception = null;
            try
            {
                // Requires T to have a public constructor taking one string argument.
                exception = (Exception)Activator.CreateInstance(typeof(T), errormessage);
            }
            catch (Exception)
            {
                // When T cannot be built that way, a plain Exception is used, with T's name
                // prefixed to the message.
                exception = new Exception($"{typeof(T).Name}: {errormessage}");
            }
            return exception;
        }

        private string LogString(string message, [CallerMemberName] string methodName = "")
        {
            // Produces "ServerConfiguratorDataModel.Method: message", with the method name filled
            // in by CallerMemberName.
            return $"{GetType().Name}.{methodName}: {message}";
        }

        private void LogInfo(string message, [CallerMemberName] string methodName = "")
        {
            // Null-conditional, so the model can log without a logger.
            _logger?.LogInfo(LogString(message, methodName));
        }

        private void LogWarning(string message, [CallerMemberName] string methodName = "")
        {
            // Same prefixing as LogInfo, at warning level.
            _logger?.LogWarning(LogString(message, methodName));
        }

        /// <summary>
        /// Only stored by SetApplicationUICulture; nothing in this class reads it.
        /// </summary>
        public CultureInfo ApplicationUICulture { get; private set; }

        /// <see cref="ICertificateCmdModel.SetApplicationUICulture"/>
        public void SetApplicationUICulture(CultureInfo cultureInfo)
        {
            // Null is accepted and stored as is.
            ApplicationUICulture = cultureInfo;
        }

        /// <summary>
        /// Dispose managementServerHelper if it has been created
        /// </summary>
        public void Dispose()
        {
            // Disposes the helper, whether it was created by the first constructor or supplied by
            // the caller.
            _managementServerHelper?.Dispose();
        }

        /// <summary>
        /// Path segment that SetAuthorizationServer puts on every authorization address.
        /// </summary>
        private const string IdpPath = "IDP";
    }
}
