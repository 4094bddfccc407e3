/*
 * Keeps the cached registered-service lists and config hosts for a management server and its
 * nested child sites in step with that server, using a worker thread that wakes every three
 * seconds until stopped. Every ten minutes it connects through VmoClient and walks the site tree
 * recursively. It queues each site's addresses for a service refresh and puts sites that vanished
 * since the previous pass on a removal list. After a tree pass, and then at most once a minute
 * while entries remain queued, it asks each queued site's service registration endpoint for its
 * services, trying its addresses in turn. Sites that answer leave the queue, and removed sites are
 * purged from both caches; all of this state is touched only from the worker thread.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Shared;
using VideoOS.Management.VmoClient;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServiceRegistrationService;

namespace VideoOS.EventServer.Common.Cache.StatusSessionServerAction
{
    /// <summary>
    /// The constructor starts the worker thread, so creating an instance begins polling at once;
    /// Stop and Dispose only signal that thread and do not wait for it to finish.
    /// </summary>
    internal sealed class ServersChangesUpdater : IDisposable
    {
        /// <summary>
        /// Minimum gap between two reads of the site tree: ten minutes.
        /// </summary>
        private const int MASTER_SLAVE_CHECK_INTERVAL = 600000; // ms
        /// <summary>
        /// Minimum gap between two rounds of registered-service requests: one minute.
        /// </summary>
        private const int REGISTERED_SERVICES_CHECK_INTERVAL = 60000; // ms

        private readonly Guid _serverId;
        private readonly Domain.ConfigHost _configHost;
        private readonly Infrastructure.Communication.ServerRegisteredServices _serverRegisteredServices;
        private readonly Infrastructure.Communication.ServerChildSites _serverChildSites;
        private readonly Domain.IServerConfigManager _serverConfigManager;
        private readonly ILogger _logger;

        //List of pairs of server guid and its registered services that needs an update
        private readonly Dictionary<Guid, ReadOnlyAddressCollection> _registeredServicesQueue = new Dictionary<Guid, ReadOnlyAddressCollection>();
        /// <summary>
        /// Ids of servers present in an earlier tree pass but missing from the latest one; their
        /// cached service info and config host are deleted during the next service round.
        /// </summary>
        private readonly List<Guid> _registeredServicesRemovalList = new List<Guid>();

        //Dictionary of master - slave(s) servers
        private readonly Dictionary<Guid, ReadOnlyAddressCollection> _masterSlaves = new Dictionary<Guid, ReadOnlyAddressCollection>();

        //Last time the group of this server was updated for changes from VMO
        private DateTime _lastMasterSlaveCheck = DateTime.MinValue;
        //Last time the list of registered services was updated from VMO
        private DateTime lastRegisteredServicesCheck = DateTime.MinValue;

        /// <summary>
        /// WaitOne(0) polls the event without blocking, which lets the retry loop give up between
        /// attempts once Stop has been called.
        /// </summary>
        private bool IsStopping => _stopping.WaitOne(0);
        private readonly ManualResetEvent _stopping = new ManualResetEvent(false);

        public ServersChangesUpdater(Guid serverId, Domain.ConfigHost configHost, Infrastructure.Communication.ServerRegisteredServices serverRegisteredServices,
            Infrastructure.Communication.ServerChildSites serverChildSites, Domain.IServerConfigManager serverConfigManager, ILogger logger)
        {
            _serverId = serverId;
            _configHost = configHost;
            _serverRegisteredServices = serverRegisteredServices;
            // Only this argument is null-checked; the others are stored as given.
            _serverChildSites = serverChildSites ?? throw new ArgumentNullException(nameof(serverChildSites));
            _logger = logger;
            _serverConfigManager = serverConfigManager;
            //make sure we are going to check masterslaves on startup
            _lastMasterSlaveCheck = DateTime.UtcNow - TimeSpan.FromMilliseconds(MASTER_SLAVE_CHECK_INTERVAL);

            var thread = new Thread(Run) { Name = "ServerChangesUpdater" };
            thread.Start();
        }

        public void Stop()
        {
            // The manual-reset event stays set, so once stopped the loop ends at its next wait and
            // this instance cannot be restarted.
            _stopping.Set();
        }

        private void Run()
        {
            // WaitOne(3000) returns false after three quiet seconds, running one more cycle, and
            // returns true as soon as Stop has signalled, which ends the thread.
            while (!_stopping.WaitOne(3000))
            {
                try
                {
                    // Exceptions are logged and swallowed here so that one failed cycle does not
                    // end the thread.
                    CheckToUpdate();
                }
                catch(Exception ex)
                {
                    const string logerr = "ServerChangesUpdater error: ";
                    _logger.LogError(logerr, ex);
                }
            }
        }

        private void CheckToUpdate()
        {
            //Check every n-th minute to se if the group has been changed
            var earliest = _lastMasterSlaveCheck.AddMilliseconds(MASTER_SLAVE_CHECK_INTERVAL);
            // A negative CompareTo means earliest lies before now, so the interval has fully
            // elapsed.
            if (earliest.CompareTo(DateTime.UtcNow) < 0)
            {
                // The timestamp is taken before the attempt, so a pass that fails all its retries
                // still waits ten minutes before the next one.
                _lastMasterSlaveCheck = DateTime.UtcNow;

                try
                {
                    var childSites = new List<ISite>();
                    // retry only advances in the catch block and success breaks out, giving at
                    // most three attempts; a Stop between attempts ends the loop without an
                    // exception.
                    for (var retry = 0; retry < 3 && !IsStopping;)
                    {
                        try
                        {
                            // The lists are cleared on every attempt, so a failed attempt leaves
                            // no partial entries behind for the next one.
                            _registeredServicesQueue.Clear();
                            _registeredServicesRemovalList.Clear();
                            childSites.Clear();

                            using (var serverConnection = new ServerConnection(_configHost.Address)
                            {
                                ServerPort = _configHost.Port
                            })
                            using (
                                var vmoClient = new VmoClient(serverConnection))
                            {
                                vmoClient.ServerConnection.Connect();
                                var masterSite = vmoClient.ManagementServer;
                                if (masterSite == null || masterSite.Addresses.Count == 0)
                                {
                                    throw new Exception("Error retrieving the master site address collection, unable to continue retrieving slave sites.");
                                }
                                // Addresses are copied with the highest AddressType first, which
                                // decides which address the service round tries first.
                                var orderedByAddressType =
                                    ((ISite)masterSite).Addresses.OrderByDescending(adr => adr.AddressType);
                                var adrs = new ReadOnlyAddressCollection();
                                foreach (var adr in orderedByAddressType)
                                {
                                    adrs.Add(adr);
                                }

                                // The management server's own addresses are queued under this
                                // updater's _serverId rather than under the site's id.
                                _registeredServicesQueue.Add(_serverId, adrs);
                                //Address of master has been determined (the server connection used), so tell configManager to remember, and also set name
                                _configHost.EngineName = masterSite.Name;
                                _serverConfigManager.SetConfigHost(_configHost);

                                foreach (var cs in masterSite.ChildSites)
                                {
                                    // GetSlaveSites flattens each child's whole subtree, so nested
                                    // sites at any depth are collected.
                                    childSites.AddRange(GetSlaveSites(cs));
                                }
                                foreach (var site in childSites)
                                {
                                    // Null sites and ids already queued are skipped, so for a
                                    // repeated id, or one equal to _serverId, the first entry
                                    // queued wins.
                                    if (site != null && !_registeredServicesQueue.ContainsKey(site.Id))
                                    {
                                        _registeredServicesQueue.Add(site.Id, site.Addresses.Clone());
                                    }
                                }
                                // ToDictionary throws on a repeated site id, which makes this
                                // whole attempt count as a failure and be retried.
                                _serverChildSites.UpdateChildSites(childSites.ToDictionary(site => site.Id, site => site));

                                vmoClient.ServerConnection.Disconnect();
                            }

                            //Check to se if a server existed before but not right now
                            var tempRemovalList = new List<Guid>();
                            // Removal candidates go to a temporary list first because
                            // _masterSlaves cannot be modified while its keys are being
                            // enumerated.
                            foreach (var server in _masterSlaves.Keys)
                            {
                                if (!_registeredServicesQueue.ContainsKey(server))
                                {
                                    tempRemovalList.Add(server);
                                }
                            }
                            foreach (var server in tempRemovalList)
                            {
                                _masterSlaves.Remove(server);
                                _registeredServicesRemovalList.Add(server);
                            }

                            // Afterwards _masterSlaves holds exactly the servers of this pass with
                            // their latest addresses, ready for the next comparison.
                            foreach (var server in _registeredServicesQueue)
                            {
                                if (_masterSlaves.ContainsKey(server.Key))
                                {
                                    _masterSlaves[server.Key] = server.Value;
                                }
                                else
                                {
                                    _masterSlaves.Add(server.Key, server.Value);
                                }
                            }

                            //if changes exist in _registeredServicesQueue or _registeredServicesRemovalList, process it!
                            lastRegisteredServicesCheck = DateTime.MinValue;
                            break;
                        }
                        catch (Exception)
                        {
                            // On the third failure the queue and removal list are emptied so no
                            // half-built data reaches the service round, and the exception is
                            // rethrown to the outer handlers, which log it.
                            if (retry == 2)
                            {
                                _registeredServicesQueue.Clear();
                                _registeredServicesRemovalList.Clear();
                                throw;
                            }
                            retry++;
                        }
                    }
                }
                catch (System.ServiceModel.CommunicationException e1)
                {
                    // Communication failures and every other failure are both logged at
                    // Information level, differing only in wording.
                    _logger.LogInformation($"Error opening VMO connection to: {_configHost.URIs.Default.Authority} with communication error message: " +
                                              $"{Domain.ExceptionTools.GetInnerMessage(e1)}");
                }
                catch (Exception e2)
                {
                    _logger.LogInformation($"Error opening VMO connection to: {_configHost.URIs.Default.Authority} with message: " +
                                              $"{Domain.ExceptionTools.GetInnerMessage(e2)}");
                }
            }

            // Removals are also processed only inside this branch, so they wait until at least one
            // server is queued; a successful pass always queues _serverId.
            if (_registeredServicesQueue.Count > 0)
            {
                //time to update registered services for master and slave servers
                earliest = lastRegisteredServicesCheck.AddMilliseconds(REGISTERED_SERVICES_CHECK_INTERVAL);
                // Right after a tree pass lastRegisteredServicesCheck is MinValue, so this test
                // passes at once; sites that failed then get retried only once a minute.
                if (earliest.CompareTo(DateTime.UtcNow) < 0)
                {
                    lastRegisteredServicesCheck = DateTime.UtcNow;

                    // Answered ids are collected and removed after the loop because removing from
                    // _registeredServicesQueue while enumerating it would throw.
                    var removelist = new List<Guid>();
                    foreach (var kvp in _registeredServicesQueue)
                    {
                        // The addresses' ServerUrl values form a collection whose Default is tried
                        // first; the do-while moves on with NextDefault until one address answers
                        // or NextDefault returns false.
                        using (var hostAdrsColl =
                                new Domain.ConfigHostAddressCollection(
                                    kvp.Value.Select(x => x.ServerUrl).ToArray()))
                        {
                            do
                            {
                                // The cached info is passed in only so GetRegisteredServices can
                                // decide whether the result is worth logging.
                                var serviceInfo = _serverRegisteredServices.GetServiceInfo(kvp.Key);
                                var newServices = GetRegisteredServices(hostAdrsColl.Default, serviceInfo);
                                // A null result means the request to this address failed; if every
                                // address fails the site stays queued for the next round.
                                if (newServices != null)
                                {
                                    _serverRegisteredServices.UpdateServiceInfo(kvp.Key, newServices);
                                    removelist.Add(kvp.Key);
                                    // This server itself is skipped; another site gets a config
                                    // host only when its fresh services include the event server
                                    // service type.
                                    if (!kvp.Key.Equals(_serverId) &&
                                        _serverRegisteredServices.ServiceInfoExists(kvp.Key, ServiceTypes.ServiceTypeEventServerService))
                                    {
                                        //This server is a master or a slave server
                                        //update serverConfigManager with the new state that may or may not have been changed. Current config may be reused!
                                        var hostAddr = hostAdrsColl.Default;
                                        var configHost = new Domain.ConfigHost(kvp.Key, hostAdrsColl,
                                            null, hostAdrsColl.Default.Host,
                                            Domain.ConfigHost.ServerType.Server)
                                        {
                                            Credentials = System.Net.CredentialCache.DefaultCredentials
                                        };
                                        // URIs is replaced with a collection holding only the
                                        // address that answered, while the address collection
                                        // passed to the constructor keeps them all.
                                        configHost.URIs = new Domain.ConfigHostAddressCollection(new Domain.ConfigHostAddress(hostAddr));
                                        _serverConfigManager.SetConfigHost(configHost);
                                    }
                                    break;
                                }
                            } while (hostAdrsColl.NextDefault());
                        }
                    }
                    foreach (var id in removelist)
                    {
                        _registeredServicesQueue.Remove(id);
                    }

                    // Each removed server loses both its cached service info and its config host,
                    // then the list is emptied so removals happen once.
                    foreach (var id in _registeredServicesRemovalList)
                    {
                        _serverRegisteredServices.RemoveServiceInfo(id);
                        //Could possibly be that server was not registered at all
                        _serverConfigManager.DeleteConfigHost(id);
                    }
                    _registeredServicesRemovalList.Clear();
                }
            }
        }

        /// <summary>
        /// Recursion yields a pre-order list, each site before its descendants: site A with
        /// children B (whose child is C) and D gives A, B, C, D.
        /// </summary>
        private static ChildSite[] GetSlaveSites(ChildSite site)
        {
            var result = new List<ChildSite> { site };
            foreach (var cs in site.ChildSites)
            {
                result.AddRange(GetSlaveSites(cs));
            }
            return result.ToArray();
        }
        /// <summary>
        /// Calls GetServiceData once for each instance returned by GetServices, pairs each result
        /// with its entry, and returns null when any step throws.
        /// </summary>
        private RegisteredServiceInfo[] GetRegisteredServices(Uri uri, RegisteredServiceInfo[] current)
        {
            RegisteredServiceInfo[] rslt = null;
            try
            {
                var host = uri.Host;
                int port = uri.Scheme == Uri.UriSchemeHttps ? 80 : uri.Port;
                using (IServiceRegistrationServiceProxy svc = ServiceRegistrationServiceProxy.CreateNew(host, port, new WebServiceExceptionHandler()))
                {
                    var services = svc.GetServices();
                    var servicesWithData = new List<RegisteredServiceInfo>();
                    foreach (var info in services)
                    {
                        var data = svc.GetServiceData(info.instance);
                        servicesWithData.Add(new RegisteredServiceInfo(info, data));
                    }
                    rslt = servicesWithData.ToArray();
                }

                // Log only changes to avoid continuous 'flooding'
                if (!AreSimilar(rslt, current))
                {
                    // Success is logged only when the new list differs from the cached one, so a
                    // steady service set produces no repeated entries.
                    _logger.LogInformation(
                        $"Successful getting registered services from: {uri}");
                }
            }
            catch (Exception ex)
            {
                var errmsg = Domain.ExceptionTools.GetInnerMessage(ex);
                // Failures are logged on every attempt and return null, which sends the caller on
                // to the next address.
                _logger.LogError($"Error getting registered services from: {uri} with message: {errmsg}");
            }
            return rslt;
        }

        /// <summary>
        /// Compares position by position, so the same services returned in a different order count
        /// as different and cause one extra log line.
        /// </summary>
        private static bool AreSimilar(RegisteredServiceInfo[] l1, RegisteredServiceInfo[] l2)
        {
            //Note: service data may be equal even if one or both are null. This compare is only used for purpose of avoiding log flooding
            // so does not need to take all possible combinations of nulls, zero-sided arrays etc. into account - typically only null input
            if (l1 == null && l2 == null)
                return true;
            if (l1 == null || l2 == null)
                return false;
            if (l1.Length != l2.Length)
                return false;
            for (int i = 0; i < l1.Length; i++)
            {
                if (!l1[i].SimilarTo(l2[i]))
                    return false;
            }
            return true;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposing only signals the worker thread; it neither waits for the thread nor releases
        /// the event.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        #endregion
    }
}
