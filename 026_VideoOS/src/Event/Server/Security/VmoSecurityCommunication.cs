using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.EventServer.Events.Infrastructure;
using VideoOS.EventServer.Security.Data;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.Common.UserAuthentication;
using Identity = VideoOS.Management.Common.Identity;
using UserType = VideoOS.Common.UserAuthentication.UserType;

namespace VideoOS.Event.Server.Security
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    /// <summary>
    /// Base class for the Video Management Operations communication to verify security usage.
    /// </summary>
    internal class VmoSecurityCommunication : ISecurityCommunication
    {
        #region Const

        // Timeout applies to: connection, send, receive
        // call to managment server has to complete in this time
        // channelfactory in servicemodel config
        // httpTransportBindingElement in code, transportBinding in UC
        // divide by 2 to avoid problems with Certificate Validation timeout (if handshake takes longer than 50% of timeout, it doesn't work)
        // DefaultCadTimeoutMsec in ClientCommon project indicates the client timeout,
        private const int SINGLE_ITEM_INITIAL_TIMEOUT = 30000; // Set the same timeout value as in the Management Client.

        //Retry count value is 2 for connect exception. We've added this to address challenges faced with Corporate infra.
        private const int SINGLE_ITEM_RETRY_COUNT = 2;

        /// <summary>
        /// Bulk calls get twice the single-item timeout: 30000 * 2 = 60000 ms, unless the app
        /// setting overrides it.
        /// </summary>
        private const int DEFAULT_MULTIPLE_ITEMS_INITIAL_TIMEOUT = SINGLE_ITEM_INITIAL_TIMEOUT * 2; // Set the same timeout value as in the Management Client.
        /// <summary>
        /// Upper bound on ids sent in one permission call; a configured split is clamped into
        /// 1..1000.
        /// </summary>
        private const int DEFAULT_MULTIPLE_ITEMS_SPLIT = 1000;
        private const int MULTIPLE_ITEMS_RETRY_COUNT = 3;

        #endregion Const

        #region Fields

        private readonly ConfigHost _configHost;
        private readonly System.Net.NetworkCredential _networkCredentials;
        private readonly Dictionary<Guid, Guid> _namespaceIds = new Dictionary<Guid, Guid>();
        private readonly int _multipleItemsCommunicationSplit;
        private readonly int _multipleItemsTimeout;
        /// <summary>
        /// Volatile so that Close from another thread is seen by a check loop already running.
        /// </summary>
        private volatile bool _close;
        private readonly String _userRightActionId;

        #endregion Fields

        /// <summary>
        /// VmoSecurityCommunication constructor.
        /// </summary>
        /// <param name="configHost"></param>
        public VmoSecurityCommunication(ConfigHost configHost, IReadOnlyDictionary<Guid, Guid> namespaceIds, string userRightActionId)
        {
            _configHost = configHost;
            // The cast gives null when the credentials are not a NetworkCredential, and that null
            // is passed on to every client created.
            _networkCredentials = _configHost.CreateCredentials() as NetworkCredential;

            // The default communication split can be overridden by the system configuration file for Event Server
            var bulkSplit = DEFAULT_MULTIPLE_ITEMS_SPLIT;
            string userConfigSplit = ConfigurationManager.AppSettings["DeviceAuthorizationRetrievalBulkSplit"];
            // A value that is not a number leaves bulkSplit at the default because the
            // branch is skipped. Only a parsed value is clamped, for example "0" becomes 1 and
            // "5000" becomes 1000.
            if (!string.IsNullOrWhiteSpace(userConfigSplit) && int.TryParse(userConfigSplit, out var parsedSplit))
            {
                bulkSplit = parsedSplit;
                if (bulkSplit < 1)
                {
                    bulkSplit = 1;
                }
                else if (bulkSplit > DEFAULT_MULTIPLE_ITEMS_SPLIT)
                {
                    bulkSplit = DEFAULT_MULTIPLE_ITEMS_SPLIT;
                }
            }

            _multipleItemsCommunicationSplit = bulkSplit;

            // The default timeout value can be overridden by the system configuration file for Event Server
            string userConfigBulkTimeout = ConfigurationManager.AppSettings["DeviceAuthorizationRetrievalBulkTimeout"];
            var bulkTimeout = DEFAULT_MULTIPLE_ITEMS_INITIAL_TIMEOUT;
            // Like the split, a value that is not a number leaves the default in place. A value of
            // zero or less also falls back to 60000.
            if (!string.IsNullOrWhiteSpace(userConfigBulkTimeout) && int.TryParse(userConfigBulkTimeout, out var parsedTimeout))
            {
                bulkTimeout = parsedTimeout;
                if (bulkTimeout <= 0)
                {
                    bulkTimeout = DEFAULT_MULTIPLE_ITEMS_INITIAL_TIMEOUT;
                }
            }

            _multipleItemsTimeout = bulkTimeout;

            // Create namespace ids
            if (namespaceIds == null)
            {
                throw new ArgumentNullException(nameof(namespaceIds));
            }

            // Copies the table, so later changes to the caller's dictionary do not affect this
            // instance. A duplicate key would throw.
            namespaceIds.ToList().ForEach(kvp =>
            {
                _namespaceIds.Add(kvp.Key, kvp.Value);
            });

            // Validate user right action id
            if (string.IsNullOrWhiteSpace(userRightActionId))
            {
                throw new ArgumentNullException(nameof(userRightActionId));
            }

            _userRightActionId = userRightActionId;
        }

        private static void CloseSecurityServiceClient(SecurityServiceClient client)
        {
            try
            {
                // Close is only valid in the Created or Opened state. In any other state (for
                // example Faulted) the client must be aborted instead.
                if (client.State == CommunicationState.Opened || client.State == CommunicationState.Created)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
            catch (Exception)
            {
                // ignore errors while closing
            }
        }

        private void ThrowIfClosed()
        {
            if (_close)
            {
                throw new OperationCanceledException();
            }
        }

        private string GetNamespaceId(Guid kind)
        {
            return _namespaceIds.TryGetValue(kind, out Guid result) ? result.ToString() : null;
        }

        /// <summary>
        /// Check access for devices and user.
        /// </summary>
        /// <param name="devices">The devices to check access for, as tuples with (UId, Kind).</param>
        /// <param name="user">The user (service identity) to check access for.</param>
        /// <param name="timeout">Timeout for communication with management server.</param>
        /// <param name="maximumRetryCount">Maximumm number of retries if communication contains an error.</param>
        /// <returns>A bool[] with one element in for each passed tuple.</returns>
        private bool[] CheckAccess(Tuple<string, Guid>[] devices, IUser user, int timeout, int maximumRetryCount)
        {
            // Create lists for evaluating authorization
            List<VMOSecurityCommunicationQuery> trigEvs = [];
            // One bucket per kind. Each query keeps its index into the input array, so the results
            // can be put back in input order.
            Dictionary<Guid, VMOSecurityCommunicationQueries> queries = [];
            
            // Create buckets for different Kinds.
            for (int i = 0; i < devices.Length; i++)
            {
                var device = devices[i];
                // Trigger events are kept apart first, because the ones the local validator
                // already knows are granted without asking the service.
                if (device.Item2 == Kind.TriggerEvent)
                {
                    trigEvs.Add(new VMOSecurityCommunicationQuery(device.Item1, i));
                    continue;
                }

                if (!queries.TryGetValue(device.Item2, out var deviceQueries))
                {
                    deviceQueries = new VMOSecurityCommunicationQueries(_multipleItemsCommunicationSplit);
                    queries.Add(device.Item2, deviceQueries);
                }

                deviceQueries.AddQuery(device.Item1, i);
            }

            var deviceAccesses = new bool[devices.Length];

            if (trigEvs.Count > 0)
            {
                var existingTrigEvs = GenericEventsValidator.CheckGenericEvents(trigEvs.ConvertAll(x => x.Id).ToArray());
                HashSet<Guid> trigEvsHashSet = new(existingTrigEvs);

                foreach (var trigEv in trigEvs)
                {
                    var trigEvKind = Kind.TriggerEvent;
                    // Ids that are not GUIDs, or are unknown to the validator, fall back to a
                    // normal service query under the TriggerEvent namespace.
                    if (Guid.TryParse(trigEv.Id, out Guid trigEvGuid) && trigEvsHashSet.Contains(trigEvGuid))
                    {
                        deviceAccesses[trigEv.ResultIndex] = true;
                    }
                    else
                    {
                        if (!queries.TryGetValue(trigEvKind, out var deviceQueries))
                        {
                            deviceQueries = new VMOSecurityCommunicationQueries(_multipleItemsCommunicationSplit);
                            queries.Add(trigEvKind, deviceQueries);
                        }

                        deviceQueries.AddQuery(trigEv.Id, trigEv.ResultIndex);
                    }
                }
            }

            // The counter only grows on a CommunicationException. The break after a full pass ends
            // the loop on success.
            for (var retryCount = 0; retryCount < maximumRetryCount;)
            {
                ThrowIfClosed();
                try
                {
                    var client = SecurityServiceClientFactory.CreateSecurityServiceClient(_configHost.Address, _configHost.Port,
                        _networkCredentials, timeout);
                    client.Open();

                    try
                    {
                        ThrowIfClosed();
                        foreach (var kind in queries)
                        {
                            ThrowIfClosed();
                            var namespaceId = GetNamespaceId(kind.Key);
                            // NextChunk yields at most split-sized groups until null, so 2500
                            // cameras with a split of 1000 take three calls.
                            var qs = kind.Value.NextChunk;
                            while (qs != null)
                            {
                                ThrowIfClosed();
                                bool[] r;
                                if (namespaceId != null)
                                {
                                    string[] inputList = qs.ToList().ConvertAll(x => x.Id).ToArray();
                                    r = client.HasPermissionByObjectList(namespaceId, user.Sid, _userRightActionId, inputList);
                                }
                                else
                                {
                                    // If namespaceId is null, we can't query security service so just flag as false no access to devices in these bucket
                                    r = qs.ToList().ConvertAll(x => false).ToArray();
                                }

                                // Results are expected to match the order and count of the chunk
                                // just sent.
                                kind.Value.AddResults(r);

                                qs = kind.Value.NextChunk;
                            }
                        }
                    }
                    finally
                    {
                        // Closed or aborted on every path, so a failed call never leaves an open
                        // channel behind.
                        CloseSecurityServiceClient(client);
                    }
                }
                catch (EndpointNotFoundException)
                {
                    // No one listens... no access
                    throw;
                }
                catch (TimeoutException)
                {
                    throw;
                }
                catch (FaultException)
                {
                    // We have an error... I don' know how to respond to this... no access
                    throw;
                }
                catch (CommunicationException e)
                {
                    // A retry reopens a new client and walks every bucket again from its current
                    // chunk position.
                    retryCount++;
                    if (retryCount == maximumRetryCount)
                    {
                        throw;
                    }

                    Log.Debug(this,
                        string.Format(CultureInfo.InvariantCulture,
                            "Error checking device authenticating for user: {0} attempt #{1}, with error: {2}",
                            user.Name, retryCount, e.GetInnerMessage()));
                    continue;
                }
                catch (Exception)
                {
                    throw;
                }

                break;
            }

            // Runs once the loop has ended without an exception. Any index still unset stays
            // false, so denial is the default.
            foreach (var kind in queries.Values)
            {
                foreach (var id in kind.All)
                {
                    deviceAccesses[id.ResultIndex] = id.Result;
                }
            }

            return deviceAccesses;
        }

        #region ISecurityCommunication

        /// <summary>
        /// Check whether the user has access to the gievn device.
        /// </summary>
        /// <param name="device">The device to check access for.</param>
        /// <param name="user">The user (service identity) to check access for.</param>
        /// <returns></returns>
        public bool CheckAccess(Tuple<string, Guid> device, IUser user)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // The timeout and retry count for this function has been lowered to ensure that all clients can connect to this.
            var allowed = CheckAccess(new[] { device }, user, SINGLE_ITEM_INITIAL_TIMEOUT, SINGLE_ITEM_RETRY_COUNT);

            // The array has exactly one entry, matching the one device passed in.
            return allowed[0];
        }

        /// <summary>
        /// Check whether the user has access to the gievn devices.
        /// </summary>
        /// <param name="devices">The devices to check access for. Input as tuple of (UId, Kind).</param>
        /// <param name="user">The user (service identity) to check access for.</param>
        /// <returns>Boolean array with an entry for each input device.</returns>
        public bool[] CheckAccess(Tuple<string, Guid>[] devices, IUser user)
        {
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            switch (devices.Length)
            {
                // When one is requested, we can do a singel item query that uses a different (lower) timeout.
                // This is important to avoid problems where the action timeout, that coveres all security communication, occours as we need to be able to query for a single device without getting a timeout.
                case 1:
                    // One device uses the short single-item timeout and fewer retries, so the
                    // caller's overall action timeout is not used up.
                    return CheckAccess(devices, user, SINGLE_ITEM_INITIAL_TIMEOUT, SINGLE_ITEM_RETRY_COUNT);
                case > 1:
                    return CheckAccess(devices, user, _multipleItemsTimeout, MULTIPLE_ITEMS_RETRY_COUNT);
            }

            // An empty input gives an empty array and makes no call to the service.
            return [];
        }

        /// <summary>
        /// Close this object for further use. Once an object is closed it cannot be re-opened.
        /// </summary>
        public void Close()
        {
            // Only stops work at the next ThrowIfClosed check; a service call already in flight
            // runs until it ends.
            _close = true;
        }

        /// <summary>
        /// Fetch the Video Management Server user identity for the user with the given name
        /// </summary>
        /// <param name="userName">Name of user to fetch identity for</param>
        /// <returns>Identity for the user or null if the user unknown or calling user does not have permissions to fetch it </returns>
        public IUser ReadIdentity(string userName)
        {
            var retryCount = 0;
            var timeout = SINGLE_ITEM_INITIAL_TIMEOUT;
            Identity identity = null;
            // With a retry count of 2, a CommunicationException is retried once, and the second
            // one is rethrown.
            while (retryCount < SINGLE_ITEM_RETRY_COUNT)
            {
                try
                {
                    var client = SecurityServiceClientFactory.CreateSecurityServiceClient(_configHost.Address,
                        _configHost.Port, _networkCredentials, timeout);
                    client.Open();
                    try
                    {
                        var response = client.ReadIdentities(SearchFactor.AccountName, new[] { userName },
                            QueryMembership.Expanded);
                        // Only the first returned identity is used. No match gives a null user
                        // rather than an exception.
                        if (response != null && response.Length > 0)
                        {
                            identity = response[0];
                        }
                    }
                    finally
                    {
                        CloseSecurityServiceClient(client);
                    }
                }
                catch (EndpointNotFoundException)
                {
                    // No one listens... no access
                    throw;
                }
                catch (FaultException)
                {
                    // We have an error... I don' know how to respond to this... no access
                    throw;
                }
                catch (TimeoutException)
                {
                    throw;
                }
                catch (CommunicationException e)
                {
                    retryCount++;
                    if (retryCount == SINGLE_ITEM_RETRY_COUNT)
                    {
                        throw;
                    }

                    Log.Debug(this,
                        string.Format(CultureInfo.InvariantCulture,
                            "Error reading user identity for user: {0} attempt #{1}, with error: {2}",
                            userName, retryCount, e.GetInnerMessage()));
                    continue;
                }
                catch (Exception)
                {
                    throw;
                }

                break;
            }

            // Unmapped identity types are treated as Windows users. Local, credential and system
            // fields are left empty on purpose, because they are not taken from the service.
            return identity == null
                ? null
                : new User
                {
                    Name = identity.Domain + @"/" + identity.AccountName,
                    Sid = identity.Sid,
                    LocalSid = String.Empty,
                    Deleted = identity.Deleted,
                    Description = identity.Description,
                    DisplayName = identity.DisplayName,
                    DistinguishedName = identity.DistinguishedName,
                    MemberOf = identity.MemberOf,
                    Members = identity.Members,
                    Type = identity.Type switch
                    {
                        IdentityType.Internal => UserType.Internal,
                        IdentityType.WindowsGroup => UserType.WindowsGroup,
                        IdentityType.WindowsUser => UserType.WindowsUser,
                        IdentityType.BasicUser => UserType.BasicUser,
                        IdentityType.IdentityProviderGroup => UserType.IdentityProviderGroup,
                        IdentityType.IdentityProviderUser => UserType.AzureUser,
                        _ => UserType.WindowsUser
                    },
                    Guid = Guid.Empty,
                    Username = String.Empty,
                    Password = String.Empty,
                    SystemId = Guid.Empty
                };
        }

        #endregion ISecurityCommunication
    }
}
