/*
 * Starts the log server process. It builds logging, OEM resources, SQL connection handling, user
 * authentication, a log-reader cache, log configuration and performance counters. It then gives a
 * Service a delegate that creates four WCF hosts: reader, writer, legacy writer and configuration.
 * Before any of that, it makes sure a certificate exists and, in up to five tries, reconciles the
 * log server's entry on the management server under a GUID kept in the registry. The nested using
 * blocks keep the shared objects alive until the service run ends, and a configuration event
 * starts or stops the legacy host at runtime.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceProcess;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using VideoOS.Common.UserAuthentication;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.AuditLog;
using VideoOS.LogServer.Authentication;
using VideoOS.LogServer.Cache;
using VideoOS.LogServer.Configuration;
using VideoOS.LogServer.Logging;
using VideoOS.LogServer.PerformanceCounters;
using VideoOS.LogServer.Readers;
using VideoOS.LogServer.Storage;
using VideoOS.LogServer.UI;
using VideoOS.LogServer.Utilities.Oem;
using VideoOS.LogServer.WebService;
using VideoOS.LogServer.WebService.LegacyLogServer;
using VideoOS.Utilities;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.OemResource;
using VideoOS.Utilities.Telemetry;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.LogServer
{
    /// <summary>
    /// Holds the entry point plus the certificate-registration and WCF client helpers; every member
    /// is static.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "required")]
    internal static class Program
    {
        /// <summary>
        /// Registry value, under the OEM-specific key, that stores this installation's service
        /// instance GUID.
        /// </summary>
        private const string ServiceInstanceRegistryValueName = "ServiceInstance";
        /// <summary>
        /// Replaces whatever path the management server URI carries when the registration client's
        /// address is built.
        /// </summary>
        private const string ServiceRegistrationServicePath = "/ManagementServer/ServiceRegistrationService.svc";
        /// <summary>
        /// Name handed to CertificateHandler; the certificate it provides is exported and sent as
        /// registration custom data.
        /// </summary>
        private const string LogServerCertificateName = "VideoOSLogServer";

        /// <summary>
        /// Type GUID used to pick log server entries out of the management server's service list
        /// and to register this instance under.
        /// </summary>
        private static Guid LogServerServiceType = new Guid("3D6F1153-92AD-43F1-B467-9482FFD291B2");

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "Ownership is passed to Service")]
        private static void Main(string[] args)
        {
            // Supplies the company name and install directory that form the registry key, and is
            // also passed to logging and URI lookup.
            var oemResources = new LogServerOemResources(new ResourcesFolderLocator());

            var sqlConnectionSecureStorage = new SqlConnectionSecureStorage(SqlConnectionServerType.LogServer);
            // One connection manager is shared by the configuration handler and the SQL storage
            // factory.
            var sqlConnectionManager = new SqlConnectionManager(sqlConnectionSecureStorage);

            using (var logFactory = new LogFactory(oemResources))
            {
                var logger = logFactory.CreateDefaultLogger();

                // The same management server URI is used for registration and for user
                // authentication.
                var managementServerUri = new UriProvider().Get(oemResources, logger);

                // Runs synchronously before anything is hosted. Timeouts and communication errors
                // are retried and then given up on without throwing, so startup continues.
                UpdateServiceInstanceCertificate(oemResources, managementServerUri);

                using (var userAuthentication = UserAuthenticationFactory.Create(managementServerUri, new LegacyLogWrapper(logger)))
                {
                    using (var userAuthenticationWrapper = new UserAuthenticationWrapper(userAuthentication))
                    {
                        using (var cache = new MemoryCacheWrapper<ILogReader>())
                        {
                            using (var logConfigurationHandler = LogConfigurationFactory.Create(logger, sqlConnectionManager))
                            {
                                using (var performanceCountersHandler = new PerformanceCountersHandler())
                                {
                                    // The hosts are built inside a delegate handed to Service,
                                    // which decides when it runs. The names it returns must match
                                    // the strings passed to StartSingleService and
                                    // StopSingleService below.
                                    using (var logService = new Service(logger,
                                        () =>
                                        {
                                            // Waits synchronously for the handler to start before
                                            // the storage and services that use it are built; a
                                            // failure surfaces here as an AggregateException from
                                            // Wait.
                                            logConfigurationHandler.StartAsync().Wait();
                                            var storageFactory = new SqlServerFactory(logger, performanceCountersHandler, sqlConnectionManager);

                                            // Each consumer gets its own writer from
                                            // CreateLogWriter: the audit logger, the writer
                                            // service and the legacy service.
                                            var auditLogger = new AuditLogger(storageFactory.CreateLogWriter());
                                            // Query sessions share the memory cache created above,
                                            // so cached readers live as long as the process.
                                            var sessionLogReader =
                                                new QuerySessionLogReader(cache, storageFactory);

                                            var logReaderService = new LogReaderService(logger, sessionLogReader,
                                                userAuthenticationWrapper, auditLogger);

                                            var logWriterService = new LogWriterService(logger,
                                                storageFactory.CreateLogWriter(), userAuthenticationWrapper);

                                            var legacyLogServerService =
                                                new LegacyLogServerService(logger, storageFactory.CreateLogWriter());

                                            var logConfigurationService = new LogConfigurationService(logger,
                                                logConfigurationHandler, userAuthenticationWrapper);

                                            // Each service object is passed as the host's
                                            // singleton instance, so one object serves all calls
                                            // to that host.
                                            var logReaderServiceHost = new ServiceHost(logReaderService);
                                            var logWriterServiceHost = new ServiceHost(logWriterService);
                                            var legacyLogServerServiceHost = new ServiceHost(legacyLogServerService);
                                            var logConfigurationServiceHost =
                                                new ServiceHost(logConfigurationService);

                                            // Prefix filtering lets a host accept messages whose
                                            // To address extends its endpoint address rather than
                                            // matching it exactly.
                                            SetAddressFilterModeToPrefix(logReaderServiceHost);
                                            SetAddressFilterModeToPrefix(logWriterServiceHost);
                                            SetAddressFilterModeToPrefix(legacyLogServerServiceHost);
                                            SetAddressFilterModeToPrefix(logConfigurationServiceHost);

                                            // Blocks on the loaded configuration; its
                                            // AnonymousLogging flag decides whether the legacy
                                            // host starts with the others.
                                            var logConfiguration = logConfigurationHandler.LoadConfigurationAsync().Result;

                                            return new[]
                                            {
                                                new NamedCommunicationObject
                                                {
                                                    // A host with ShouldBeStarted false is still created
                                                    // and returned, so the event below can start the
                                                    // legacy host later by name.
                                                    Service = logReaderServiceHost,
                                                    ServiceName = "LogReader",
                                                    ShouldBeStarted = true
                                                },
                                                new NamedCommunicationObject
                                                {
                                                    Service = logWriterServiceHost,
                                                    ServiceName = "LogWriter",
                                                    ShouldBeStarted = true
                                                },
                                                new NamedCommunicationObject
                                                {
                                                    Service = legacyLogServerServiceHost,
                                                    ServiceName = "LegacyLogServer",
                                                    ShouldBeStarted = logConfiguration.AnonymousLogging
                                                },
                                                new NamedCommunicationObject
                                                {
                                                    Service = logConfigurationServiceHost,
                                                    ServiceName = "LogConfiguration",
                                                    ShouldBeStarted = true
                                                }
                                            };
                                        }))
                                    {
                                        // Toggles only the legacy host by name when anonymous
                                        // logging is switched. The other three hosts are
                                        // unaffected.
                                        logConfigurationHandler.AnonymousLoggingChanged += (sender, e) =>
                                        {
                                            if (e.Enabled)
                                            {
                                                logService.StartSingleService("LegacyLogServer");
                                            }
                                            else
                                            {
                                                logService.StopSingleService("LegacyLogServer");
                                            }
                                        };
                                        // Only an exact "-x" as the first argument selects the
                                        // window; any other arguments run as a Windows service.
                                        if (args.Length > 0 && args[0] == "-x")
                                        {
                                            StartDialogMode(logService);
                                        }
                                        else
                                        {
                                            StartServiceMode(logService);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void StartServiceMode(Service logService)
        {
            // ServiceBase.Run blocks until the service control manager stops the service, so
            // Main's using blocks stay open until then.
            ServiceBase[] servicesToRun = { logService };
            ServiceBase.Run(servicesToRun);
        }

        private static void StartDialogMode(Service logService)
        {
            var viewModel = new ServiceWindowViewModel(logService);
            // The service is started before the window exists, so it runs even while the window is
            // still being created.
            viewModel.StartService();
            // WPF windows must run on an STA thread, which this dedicated thread provides.
            var noneSTAThread = new Thread(() =>
            {
                var serviceWindow = new ServiceWindow { DataContext = viewModel };
                serviceWindow.ShowDialog();
            });
            noneSTAThread.SetApartmentState(ApartmentState.STA);
            noneSTAThread.Start();
            // Join keeps Main inside its using blocks until the window closes; returning earlier
            // would dispose the shared objects.
            noneSTAThread.Join();
        }

        /// <summary>
        /// Sets AddressFilterMode to Prefix on the behavior found in the host's description.
        /// </summary>
        private static void SetAddressFilterModeToPrefix(ServiceHost serviceHost)
        {
            var serviceBehavior =
                serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>() ?? new ServiceBehaviorAttribute();

            serviceBehavior.AddressFilterMode = AddressFilterMode.Prefix;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "We call Abort() and that is enough.")]
        private static void UpdateServiceInstanceCertificate(LogServerOemResources oemResources, Uri managementServerUri)
        {
            var certificateHandler = new CertificateHandler(LogServerCertificateName);
            // Creates the certificate only when CertificateHandler reports that one is needed.
            certificateHandler.CreateCertificateIfNeeded();

            ServiceRegistrationServiceClient client = null;
            // Up to five attempts, one second apart. Timeouts and communication errors retry.
            // Unauthorized access aborts the client and stops. Success closes the client. Any
            // other exception leaves the method.
            const int attempts = 5;
            var i = 0;
            while (i < attempts)
            {
                try
                {
                    client = CreateClient(managementServerUri);
                    // The certificate is exported as DER and base64-encoded, and that string
                    // becomes the registration's custom data.
                    RegisterService(oemResources, client, Convert.ToBase64String(certificateHandler.Certificate.Export(X509ContentType.Cert)));
                    client.Close();
                }
                catch (Exception ex) when (ex is System.TimeoutException || ex is CommunicationException)
                {
                    i++;
                    // Abort drops the channel without the graceful close that Close would attempt
                    // on a failed channel.
                    client.Abort();
                    // For example, after the fifth failure i is 5, so the loop ends at once
                    // without sleeping.
                    if (i >= attempts)
                    {
                        break;
                    }

                    Thread.Sleep(1000);
                    continue;
                }
                catch (Exception ex) when (ex is UnauthorizedAccessException)
                {
                    client.Abort();
                }

                // Reached after a successful registration or after unauthorized access; neither
                // case retries.
                break;
            }
        }

        private static void RegisterService(LogServerOemResources oemResources, ServiceRegistrationServiceClient client,
            string customData)
        {
            // Builds a path of the form SOFTWARE\<company short name>\<default install directory>,
            // opened under HKLM.
            var registryKey = "SOFTWARE\\" + oemResources.CompanyNameShort + "\\" + oemResources.DefaultInstallDirectory;

            // Uses the same GUID across restarts, so the management server sees a stable instance
            // identity.
            var serviceInstance = GetOrSetServiceInstance(registryKey, ServiceInstanceRegistryValueName);

            var allServices = client.GetServicesIncludingDisabled();

            ServiceInfo removedService = null;
            // Removes every log-server-type entry whose instance differs from the local GUID. If
            // the list holds entries A and B, both with other GUIDs, both are unregistered and B
            // is remembered.
            foreach (var obsoleteService in allServices.Where(s => s.type == LogServerServiceType && s.instance != serviceInstance))
            {
                removedService = obsoleteService;
                client.UnregisterService(obsoleteService.instance);
            }

            // When no differing entry exists, nothing is registered: registration here only ever
            // replaces an entry that was removed.
            if (removedService == null)
            {
                return;
            }

            // Re-registers under the local GUID, reusing the last removed entry's URI, name and
            // description with the new certificate data.
            client.RegisterService(LogServerServiceType,
                serviceInstance,
                removedService.uri,
                removedService.name,
                removedService.description,
                customData);
        }

        private static Guid GetOrSetServiceInstance(string registryKey, string serviceInstanceRegistryValueName)
        {
            // Uses the 64-bit registry view whether the process runs as 32-bit or 64-bit.
            using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                // CreateSubKey opens the key if it exists and creates it otherwise, returning it
                // writable.
                using (var key = baseKey.CreateSubKey(registryKey))
                {
                    // A missing value gives null, and null or unparsable text makes TryParse fail,
                    // so a fresh GUID is generated and stored.
                    if (!Guid.TryParse(key.GetValue(serviceInstanceRegistryValueName) as string, out var serviceInstance))
                    {
                        serviceInstance = Guid.NewGuid();
                        key.SetValue(serviceInstanceRegistryValueName, serviceInstance);
                    }

                    return serviceInstance;
                }
            }
        }

        /// <summary>
        /// Two-minute close, send and receive timeouts, maximum message and reader quotas, and
        /// Windows credentials at message level.
        /// </summary>
        private static System.ServiceModel.Channels.Binding CreateWsHttpBinding()
        {
            return new WSHttpBinding
            {
                MaxBufferPoolSize = int.MaxValue,
                MaxReceivedMessageSize = int.MaxValue,
                CloseTimeout = TimeSpan.FromMinutes(2),
                ReceiveTimeout = TimeSpan.FromMinutes(2),
                SendTimeout = TimeSpan.FromMinutes(2),
                BypassProxyOnLocal = false,
                TransactionFlow = false,
                HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                MessageEncoding = System.ServiceModel.WSMessageEncoding.Text,
                TextEncoding = System.Text.Encoding.UTF8,
                UseDefaultWebProxy = true,
                AllowCookies = false,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                Security =
                {
                    Message = { ClientCredentialType = MessageCredentialType.Windows }
                }
            };
        }

        private static ServiceRegistrationServiceClient CreateClient(Uri managementServerUri)
        {
            // UriBuilder keeps the scheme, host and port from the management server URI and
            // replaces only the path.
            var serverUriWithPath = new UriBuilder(managementServerUri)
            {
                Path = ServiceRegistrationServicePath
            }.Uri;

            var binding = CreateWsHttpBinding();
            // The SPN identity lets Windows authentication verify the management server that the
            // endpoint points to.
            var identity = EndpointIdentity.CreateSpnIdentity(SpnFactory.GetSpn(serverUriWithPath));

            var endpoint = new EndpointAddress(serverUriWithPath, identity);

            return new ServiceRegistrationServiceClient(binding, endpoint);
        }
    }
}
