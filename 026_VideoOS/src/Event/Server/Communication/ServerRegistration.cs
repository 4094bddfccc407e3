/*
 * Registers this event server with the management server's service registration service so it can
 * be reached at a published URL. RegisterServer retries Register every two seconds until it
 * succeeds or Close clears the shared _run flag, while RegisterServerSingleAttempt tries once;
 * both honour the SkipRegistration app setting. Register reads or creates a persistent instance id
 * in the registry, builds this server's URL, removes older event server registrations, registers
 * itself when no matching one remains and then writes version data. Failures inside an attempt are
 * logged and reported as false instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;

using Microsoft.Win32;

using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Registration;
using VideoOS.EventServer.Util.Resources;
using VideoOS.ServiceHost.EventServer;
using VideoOS.WebService.Common.ServiceRegistrationService;
using VideoOS.Common.EnvironmentServices;

namespace VideoOS.Event.Server.Communication
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class ServerRegistration
    {
        readonly private EventServer.Common.Domain.ConfigHost _configHost;
        /// <summary>
        /// Loop flag read by RegisterServer and cleared by Close, possibly from another thread;
        /// volatile makes the cleared value visible to the waiting loop.
        /// </summary>
        private volatile bool _run;
        /// <summary>
        /// Used only to choose between https and http for the published URL.
        /// </summary>
        private readonly CertificateRepository _certificateRepository;

        public ServerRegistration(EventServer.Common.Domain.ConfigHost configHost)
        {
            _configHost = configHost;
            _certificateRepository = new CertificateRepository(
                OemResources.DataDirectory,
                new FileService(),
                new EventServerCommunicationServiceHostLog());
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "ServiceRegistrationServiceProxy - The object is only needed in the code block scope where it is used")]
        public void RegisterServer()
        {
            // Only the first attempt and the first retry message are logged; later attempts run
            // with logging off, so a long outage does not flood the log.
            bool doLog = true;

            // TRUE in any casing skips registration; a missing, blank or other value does not.
            string skipRegistration = ConfigurationManager.AppSettings["SkipRegistration"];
            if (string.IsNullOrWhiteSpace(skipRegistration) == false && skipRegistration.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
            {
                Log.Info(nameof(ServerRegistration), "Skipping server registration, by app.config setting.");
                return;
            }

            // The flag is set here, so a Close made before this call does not stop the loop.
            _run = true;
            while (_run)
            {
                if (Register(doLog))
                {
                    break;
                }
                else
                {
                    if (doLog)
                    {
                        Log.Info(nameof(ServerRegistration), $"Retrying server registration...");
                        doLog = false;
                    }
                }
                // The pause follows each failed attempt; a Close during the sleep takes effect
                // when the loop next checks _run.
                Thread.Sleep(2000);
            }

            _run = false;
        }

        /// <summary>
        /// Stops RegisterServer only after its current attempt or sleep; it does not interrupt an
        /// attempt in progress.
        /// </summary>
        public void Close()
        {
            _run = false;
        }

        /// <summary>
        /// Makes a single attempt to register this EventServer instance with the management server.
        /// </summary>
        /// <returns>true if registered or if registration is skipped by configuration, otherwise false</returns>
        public bool RegisterServerSingleAttempt()
        {
            // Returns true when skipped, so callers cannot tell a skipped registration from a
            // successful one.
            string skipRegistration = ConfigurationManager.AppSettings["SkipRegistration"];
            if (string.IsNullOrWhiteSpace(skipRegistration) == false && skipRegistration.Equals("TRUE", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return Register(true);
        }

        private static bool UrlsHaveSameProtocol(string urla, string urlb)
        {
            return urla.StartsWith(urlb.Substring(0, 6), StringComparison.OrdinalIgnoreCase);
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "ServiceRegistrationServiceProxy - The object is only needed in the code block scope where it is used")]
        private bool Register(bool doLog)
        {
            if (doLog)
            {
                Log.Info(nameof(ServerRegistration), $"Server registration has started.");
            }

            try
            {
                // The fresh id is kept when the registry has no ServiceInstance value; a valid
                // stored value replaces it through TryParse.
                Guid serviceInstance = Guid.NewGuid();


                // Uses the 32-bit registry view of HKLM, so the same key is read whatever the
                // bitness of the process, and creates the install key if it is absent.
                RegistryKey installRegistry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(EventServer.Shared.ProductConstants.InstallRegistryLocation);
                var serviceInstanceValue = installRegistry.GetValue("ServiceInstance") as string;
                if (serviceInstanceValue != null && Guid.TryParse(serviceInstanceValue, out serviceInstance) == false)
                {
                    //guid not valid string
                    if (doLog)
                    {
                        Log.Error(this, $"Error reading service instance from registry, either this is a first time installation, or the data is corrupt.");
                    }
                }
                // Writing the id back makes later attempts and restarts reuse the same instance,
                // which the matching loop below relies on.
                installRegistry.SetValue("ServiceInstance", serviceInstance.ToString(), RegistryValueKind.String);

                // The proxy targets the default URI of the configuration host and is disposed when
                // the block ends.
                using (var serviceRegistrationServiceProxy = ServiceRegistrationServiceProxy.CreateNew(_configHost.URIs.Default.Host, _configHost.URIs.Default.Port, new WebServiceExceptionHandler()))
                {
                    ServiceInfo[] services;
                    try
                    {
                        // Disabled registrations are fetched as well so they can be cleaned up; if
                        // this call throws, the plain service list is used instead.
                        services = serviceRegistrationServiceProxy.GetServicesIncludingDisabled();
                    }
                    catch (System.Exception)
                    {
                        //fallback to legacy 8.0c
                        services = serviceRegistrationServiceProxy.GetServices();
                    }
                    string fullHostName;
                    string hostName = Environment.MachineName; //this is the name used to reach your machine
                    // A resolved fully qualified name is preferred for the URL; on failure the
                    // bare machine name is published instead.
                    if (!TryGetHostName(hostName, out fullHostName, doLog))
                    {
                        if (doLog)
                        {
                            Log.Error(nameof(ServerRegistration), $"Failed to get fullHostName. Using hostName: {hostName}");
                        }
                        fullHostName = hostName;
                    }

                    var settings = new WebServiceSettings(new EventServerCommunicationServiceHostLog());

                    var portnotHttp = _certificateRepository.HasCertificate ? "https" : "http";
                    //manual construction of URL string is prone to errors so changing to format.
                    var portHttpx = $"{portnotHttp}://{fullHostName}:{settings.WebServicePort}/";

                    // Default address list for a new registration; the loop below may replace it.
                    List<string> url = new List<string> { portHttpx };

                    if (doLog)
                    {
                        Log.Info(nameof(ServerRegistration), $"Got registered services, found {services.Length.ToString(CultureInfo.InvariantCulture)} services allready registered.");
                    }

                    bool found = false;
                    foreach (ServiceInfo serviceInfo in services)
                    {
                        // Only event server registrations are examined; other service types are
                        // left alone.
                        if (serviceInfo.type == EventServer.Shared.ServiceTypes.ServiceTypeEventServerService)
                        {
                            // If this instance is already registered with the same scheme, that
                            // entry is kept and nothing new is registered. With a different
                            // scheme, it is unregistered so it can be registered again with the
                            // current URL, and if it was enabled the address list is reset to this
                            // server's own URL.
                            if (serviceInfo.instance.Equals(serviceInstance))
                            {
                                //check if correct port
                                if (UrlsHaveSameProtocol(serviceInfo.uri.FirstOrDefault(), portHttpx))
                                {
                                    if (doLog)
                                    {
                                        Log.Info(nameof(ServerRegistration), $"Found existing Event Server registration with same service instance. Skipping further registration.");
                                    }

                                    // Setting found only prevents a new registration; the loop
                                    // still continues and unregisters other event server entries.
                                    found = true;
                                }
                                else
                                {
                                    //wrong protocol scheme (http, https)
                                    if (serviceInfo.enabled)
                                    {
                                        url = new List<string>(new string[] { portHttpx });
                                    }
                                    //unregister the existing registration of this instance
                                    try
                                    {
                                        // Failures are logged inside UnregisterService and ignored
                                        // here, so one stale entry does not fail the attempt.
                                        UnregisterService(serviceInfo.instance, _configHost.URIs.Default, doLog);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                            else
                            {
                                // preserve addresses of an enabled registration
                                if (serviceInfo.enabled)
                                {
                                    // For an enabled registration of another instance, its URIs
                                    // become the address list, so its published addresses carry
                                    // over before it is removed. When several are enabled, the
                                    // last one seen wins. Example: an enabled old entry with two
                                    // URIs and no entry for this instance leads to both URIs being
                                    // registered under this instance and the old entry being
                                    // removed.
                                    url = new List<string>(serviceInfo.uri);
                                }

                                try
                                {
                                    UnregisterService(serviceInfo.instance, _configHost.URIs.Default, doLog);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    // Registers under the persisted instance id with whatever address list the
                    // loop left.
                    if (!found)
                    {
                        //not found: add with portHttpX
                        if (doLog)
                        {
                            Log.Info(nameof(ServerRegistration), $"Attempting to register service with instance {serviceInstance} and name {VideoOS.Utilities.Network.IPHelper.GetFullCumputerName()}");
                        }

                        serviceRegistrationServiceProxy.RegisterService(
                            EventServer.Shared.ServiceTypes.ServiceTypeEventServerService,
                            serviceInstance,
                            url.ToArray(),
                            "Event Server service",
                            "Event Server Service",
                            String.Empty
                        );
                    }
                }

                // Runs even when an existing registration was found. Its return value is ignored,
                // so a failure here does not fail the attempt.
                SetEventServerCustomData(serviceInstance, _configHost.URIs.Default, doLog);

                Log.Info(nameof(ServerRegistration), $"Server registration completed successfully.");

                return true;
            }
            catch (Exception error)
            {
                // Any exception from the registry, the proxy or the registration ends the attempt
                // with false, so RegisterServer can retry.
                if (doLog)
                {
                    Log.Error(nameof(ServerRegistration), $"Service registration failed with error message: {error.Message}, retrying...", error);
                }
            }

            return false;

        }

        /// <summary>
        /// Opens its own proxy for each call and returns false after logging instead of throwing.
        /// </summary>
        private static bool UnregisterService(Guid instance, Uri uri, bool doLog)
        {
            try
            {
                using (var serviceRegistrationServiceProxy = ServiceRegistrationServiceProxy.CreateNew(uri.Host, uri.Port, new WebServiceExceptionHandler()))
                {
                    if (doLog)
                    {
                        Log.Info(nameof(ServerRegistration), String.Format(CultureInfo.CurrentCulture, "Attempting to unregister service with instance {0}", instance.ToString()));
                    }
                    serviceRegistrationServiceProxy.UnregisterService(instance);
                }
            }
            catch (Exception error)
            {
                if (doLog)
                {
                    Log.Error(nameof(ServerRegistration), String.Format(CultureInfo.CurrentCulture, "Service unregistration failed with message: {0}", error.Message), error);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// This will attempt to find the fully qualified hostname from the given hostNameOrAddress to be used as the published service URI
        /// This is needed because the Management Client might not be able to connect to 
        /// the machine using local unqualifed name from the machine that the service was started from.
        /// </summary>
        /// <param name="hostNameOrAddress">string - hostname or dns lookup</param>
        private static bool TryGetHostName(string hostNameOrAddress, out string fullHostName, bool doLog)
        {
            // A null name skips the lookup and returns false with fullHostName set to null.
            if (hostNameOrAddress != null)
            {
                try
                {
                    // Dns.GetHostEntry resolves the name, and its HostName is the name reported
                    // back by the resolver.
                    IPHostEntry hostEntry = Dns.GetHostEntry(hostNameOrAddress);
                    fullHostName = hostEntry.HostName;
                    return true;
                }
                catch (Exception error)
                {
                    if (doLog)
                    {
                        Log.Error(nameof(ServerRegistration), String.Format(CultureInfo.CurrentCulture, "Error getting host name with message: {0}", error.ToString()), error);
                    }
                }
            }
            fullHostName = null;
            return false;
        }

        /// <summary>
        /// Set Event Server Custom data
        /// </summary>
        private static bool SetEventServerCustomData(Guid instance, Uri uri, bool doLog)
        {
            try
            {
                using (var serviceRegistrationServiceProxy = ServiceRegistrationServiceProxy.CreateNew(uri.Host, uri.Port, new WebServiceExceptionHandler()))
                {
                    var customData = EventServerCustomData.GetEventServerServiceData(
                        EventServer.Server.AssemblyInfo.Major,
                        EventServer.Server.AssemblyInfo.Minor,
                        EventServer.Server.AssemblyInfo.Revision);

                    if (doLog)
                    {
                        Log.Info(nameof(ServerRegistration), String.Format(CultureInfo.CurrentCulture, "Attempting to write custom data to service with instance {0}", instance.ToString()));
                    }
                    serviceRegistrationServiceProxy.SetServiceData(instance, customData);
                }
            }
            catch (Exception error)
            {
                if (doLog)
                {
                    Log.Error(nameof(ServerRegistration), String.Format(CultureInfo.CurrentCulture, "Writing service custom data failed with message: {0}", error.Message), error);
                }
                return false;
            }
            return true;
        }
    }
}
