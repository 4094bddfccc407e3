/*
 * Defines an access-check contract and a VMO-backed implementation. The implementation asks a
 * remote security service whether a user may read given devices and resolves user names to UserId
 * records. Each device is a pair of id string and kind Guid. CheckAccess groups devices by kind,
 * queries the service chunk by chunk and writes results back by each device's original position,
 * while generic trigger events are granted locally. Both remote operations open a fresh client per
 * attempt, retry only on CommunicationException, and honour Close through a flag checked between
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using VideoOS.Event.Server.DB.CommonDbHandlers;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Security.Data;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.EventServer.Common.Domain;
using ExceptionTools = VideoOS.EventServer.Utils.ExceptionTools;

namespace VideoOS.Event.Server.Security
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public abstract class SecurityCommunication
    {
        public abstract bool CheckAccess(Tuple<string, Guid> device, UserId userId);

        public abstract bool[] CheckAccess(Tuple<string, Guid>[] devices, UserId userId);

        public abstract UserId ReadIdentity(string userName);

        public abstract void Close();
    }

    public class VMOSecurityCommunication : SecurityCommunication
    {
        /// <summary>
        /// Single-device checks and ReadIdentity use a 30 s timeout with at most two attempts.
        /// </summary>
        private const int SINGLE_ITEM_INITIAL_TIMEOUT = 30000;

        private const int SINGLE_ITEM_RETRY_COUNT = 2;

        // 60 seconds
        private const int DEFAULT_MULTIPLE_ITEMS_INITIAL_TIMEOUT = 60000;

        // 1k entries at once by default
        private const int DEFAULT_MULTIPLE_ITEMS_SPLIT = 1000;
        
        /// <summary>
        /// This is the total number of tries, not extra retries: 3 means up to three attempts.
        /// </summary>
        private const int MULTIPLE_ITEMS_RETRY_COUNT = 3;

        /// <summary>
        /// Maps a device kind to the namespace id sent to the service. Kinds missing from the map
        /// are never sent and come back false.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _namespaceIds = new Dictionary<Guid, Guid>();

        private ConfigHost _configHost;
        private NetworkCredential _networkCredentials;

        private int _multipleItemsCommunicationSplit;
        private int _multipleItemsTimeout;

        private volatile bool _close;

        public VMOSecurityCommunication(ConfigHost configHost)
        {
            _configHost = configHost;

            // The as cast yields null if CreateCredentials returns some other credential type.
            _networkCredentials = _configHost.CreateCredentials() as NetworkCredential;

            int multipleItemsCommunicationSplit = DEFAULT_MULTIPLE_ITEMS_SPLIT;
            // The chunk size comes from configuration, clamped to 1..1000. For example, "5000"
            // gives 1000, "0" or "-3" give 1, and a missing or non-numeric value gives 1000.
            string valueString = ConfigurationManager.AppSettings["DeviceAuthorizationRetrievalBulkSplit"];
            if (!string.IsNullOrWhiteSpace(valueString) && Int32.TryParse(valueString, out multipleItemsCommunicationSplit))
            {
                if (multipleItemsCommunicationSplit < 1)
                    multipleItemsCommunicationSplit = 1;
                else if (multipleItemsCommunicationSplit > DEFAULT_MULTIPLE_ITEMS_SPLIT)
                    multipleItemsCommunicationSplit = DEFAULT_MULTIPLE_ITEMS_SPLIT;
            }
            else
            {
                multipleItemsCommunicationSplit = DEFAULT_MULTIPLE_ITEMS_SPLIT;
            }
            _multipleItemsCommunicationSplit = multipleItemsCommunicationSplit;

            // The bulk timeout is in milliseconds. Missing, non-numeric, zero or negative values
            // fall back to 60000, and there is no upper cap.
            valueString = ConfigurationManager.AppSettings["DeviceAuthorizationRetrievalBulkTimeout"];
            int multipleItemsTimeout = DEFAULT_MULTIPLE_ITEMS_INITIAL_TIMEOUT;
            if (!string.IsNullOrWhiteSpace(valueString) && Int32.TryParse(valueString, out multipleItemsTimeout))
            {
                if (multipleItemsTimeout <= 0)
                    multipleItemsTimeout = DEFAULT_MULTIPLE_ITEMS_INITIAL_TIMEOUT;
            }
            else
            {
                multipleItemsTimeout = DEFAULT_MULTIPLE_ITEMS_INITIAL_TIMEOUT;
            }
            _multipleItemsTimeout = multipleItemsTimeout;

            // Only these six kinds can be checked remotely.
            _namespaceIds.Add(Kind.Camera, new Guid("623D03F8-C5D5-46BC-A2F4-4C03562D4F85"));
            _namespaceIds.Add(Kind.Microphone, new Guid("15F48F88-CA89-4926-9A84-2B02864EC77A"));
            _namespaceIds.Add(Kind.Speaker, new Guid("48B602BC-E752-4BBF-8E2A-7DE01F53A6DD"));
            _namespaceIds.Add(Kind.InputEvent, new Guid("3ED79EF0-EE2F-40B8-A49A-17E9380C5932"));
            _namespaceIds.Add(Kind.Output, new Guid("A95FCE90-753D-4CB7-86FB-F8CAD9F93B67"));
            _namespaceIds.Add(Kind.TriggerEvent, new Guid("D4FF31CD-D9AC-46DF-8E92-5B545D191BAF"));
        }

        /// <summary>
        /// Close is used only when the channel is Created or Opened; any other state, such as
        /// Faulted, is aborted. Exceptions from either call are swallowed, so this can run in a
        /// finally block without hiding the original error.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void CloseSecurityServiceClient(SecurityServiceClient client)
        {
            try
            {
                if (client.State == CommunicationState.Opened ||
                    client.State == CommunicationState.Created)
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
                // Exception handling is a bit indifferent (abort or close)
            }
        }

        /// <summary>
        /// Close only sets the flag, so cancellation takes effect at the next check, not during a
        /// call already sent to the service.
        /// </summary>
        private void ThrowIfClosed()
        {
            if (_close)
                throw new OperationCanceledException();
        }

        /// <summary>
        /// Returns null for a kind without a namespace, which CheckAccess turns into all-false
        /// results.
        /// </summary>
        private string GetNamespaceId(Guid kind)
        {
            if (_namespaceIds.TryGetValue(kind, out var namespaceId))
                return namespaceId.ToString();

            return null;
        }

        /// <summary>
        /// Builds one query bucket per kind, each entry remembering the device's index in the
        /// input. It then runs the remote checks and copies each result back by that index. For
        /// example, take camera A, generic trigger G and manual trigger M at indices 0, 1 and 2. A
        /// goes to the camera bucket with index 0, G is set true at index 1 without a call, and M
        /// goes to the TriggerEvent bucket with index 2.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Client is disposed when closing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private bool[] CheckAccess(Tuple<string, Guid>[] devices, UserId userId, int timeout, int maximumRetryCount)
        {
            var triggerQueries = new List<VMOSecurityCommunicationQuery>();
            var kindMap = new Dictionary<Guid, VMOSecurityCommunicationQueries>();

            for (int i = 0; i < devices.Length; i++)
            {
                Tuple<string, Guid> device = devices[i];
                // Trigger events are held back so that generic ones can be resolved locally first.
                if (device.Item2 == Kind.TriggerEvent)
                {
                    triggerQueries.Add(new VMOSecurityCommunicationQuery(device.Item1, i));
                    continue;
                }

                if (!kindMap.TryGetValue(device.Item2, out var kind))
                {
                    kind = new VMOSecurityCommunicationQueries(_multipleItemsCommunicationSplit);
                    kindMap.Add(device.Item2, kind);
                }
                kind.AddQuery(device.Item1, i);
            }

            var retVal = new bool[devices.Length];

            // All trigger ids go into one lookup. Ids that parse as a Guid and appear in the
            // returned set are granted; the rest, including ids that are not Guids, join the
            // TriggerEvent bucket for the remote check.
            if (triggerQueries.Count > 0)
            {
                //Handle trigger events
                var genericEvents = new HashSet<Guid>(ConfigurationHandler.CheckGenericEvents(triggerQueries.ConvertAll(x => x.Id).ToArray()));

                foreach (var triggerQuery in triggerQueries)
                {
                    var kind = Platform.Kind.TriggerEvent;
                    //Handle Generic Events
                    if (Guid.TryParse(triggerQuery.Id, out Guid generic) && genericEvents.Contains(generic))
                    { 
                        retVal[triggerQuery.ResultIndex] = true;
                        continue;
                    }

                    //Handle Manual Trigger Events (only this will go through WebChannel and database)
                    if (!kindMap.TryGetValue(kind, out var sublist))
                    {
                        sublist = new VMOSecurityCommunicationQueries(_multipleItemsCommunicationSplit);
                        kindMap.Add(kind, sublist);
                    }

                    sublist.AddQuery(triggerQuery.Id, triggerQuery.ResultIndex);
                }
            }

            int retryCount = 0;
            // Each attempt creates, opens and closes its own client with the given timeout.
            while (retryCount < maximumRetryCount)
            {
                ThrowIfClosed();

                // EndpointNotFoundException and FaultException derive from CommunicationException,
                // so their catches must stay above the CommunicationException catch, or they would
                // be retried. Failures to create or open the client go through the same catches.
                try
                {
                    var client = SecurityServiceClientFactory.CreateSecurityServiceClient(_configHost.Address, _configHost.Port, _networkCredentials, timeout);
                    client.Open();
                    try
                    {
                        ThrowIfClosed();
                        foreach (var query in kindMap)
                        {
                            ThrowIfClosed();
                            var namespaceId = GetNamespaceId(query.Key);
                            IEnumerable<VMOSecurityCommunicationQuery> chunk = query.Value.NextChunk;
                            // The loop ends when NextChunk returns null. Each chunk's results go
                            // back to its bucket through AddResults before the next chunk is
                            // fetched.
                            while (chunk != null)
                            {
                                ThrowIfClosed();
                                bool[] chunkResult;
                                if (namespaceId != null)
                                {
                                    var idQuery = chunk.ToList().ConvertAll(x => x.Id).ToArray();
                                    // Asks whether the user's SID holds GENERIC_READ in the kind's
                                    // namespace for each id in the chunk, expecting one boolean
                                    // per id.
                                    chunkResult = client.HasPermissionByObjectList(namespaceId, userId.Sid, "GENERIC_READ", idQuery);
                                }
                                else
                                {
                                    // ensure that unknown kind devices always fail with security check
                                    chunkResult = chunk.ToList().ConvertAll(x => false).ToArray();
                                }
                                query.Value.AddResults(chunkResult);

                                chunk = query.Value.NextChunk;
                            }
                        }
                    }
                    finally
                    {
                        CloseSecurityServiceClient(client);
                    }
                }
                // Cases where we should NOT retry
                catch (EndpointNotFoundException) //Occurs when named service is not found
                {
                    throw;
                }
                catch (TimeoutException) //Occurs when operation is aborted in case service is too busy
                {
                    throw;
                }
                catch (FaultException) //Occurs when server responds to request with error
                {
                    throw;
                }
                // Cases where we should retry
                catch (CommunicationException ex) //Occurs when channel has error, such as when attempting to connect and service is not started
                {
                    // With maximumRetryCount 3, failures on tries 1 and 2 are logged and retried,
                    // and a failure on try 3 is rethrown.
                    retryCount++;
                    if (retryCount == maximumRetryCount)
                        throw;

                    Log.Debug(this, 
                        string.Format(CultureInfo.InvariantCulture, 
                        "Error checking device authenticating for user: {0} attempt #{1}, with error: {2}", 
                        userId.Name, 
                        retryCount,
                        ExceptionTools.GetInnerMessage(ex)));
                    continue;
                }
                catch (Exception)
                {
                    // Prevents this error handling and retries on errors that shouldn't be retried.
                    throw;
                }
                // Reached only after an attempt that finished without an exception.
                break;
            }

            // Generic trigger results were already written directly; this loop fills in every
            // bucketed device.
            foreach (var kind in kindMap.Values)
            {
                foreach (var query in kind.All)
                {
                    retVal[query.ResultIndex] = query.Result;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Wraps the device in a one-element array and uses the single-item timeout and attempt
        /// count.
        /// </summary>
        public override bool CheckAccess(Tuple<string, Guid> device, UserId userId)
        {
            if (device == null)
                throw new ArgumentNullException(nameof(device));
            if (userId == null)
                throw new ArgumentNullException(nameof(userId));

            return CheckAccess(new Tuple<string, Guid>[] { device }, userId, SINGLE_ITEM_INITIAL_TIMEOUT, SINGLE_ITEM_RETRY_COUNT)[0];
        }

        public override bool[] CheckAccess(Tuple<string, Guid>[] devices, UserId userId)
        {
            if (devices == null)
                throw new ArgumentNullException(nameof(devices));
            if (userId == null)
                throw new ArgumentNullException(nameof(userId));

            // One device uses the single-item settings, and several use the configured bulk
            // timeout with three attempts. An empty array returns an empty result without
            // contacting the service.
            if (devices.Length == 1)
                return CheckAccess(devices, userId, SINGLE_ITEM_INITIAL_TIMEOUT, SINGLE_ITEM_RETRY_COUNT);
            if (devices.Length > 1)
                return CheckAccess(devices, userId, _multipleItemsTimeout, MULTIPLE_ITEMS_RETRY_COUNT);
            return new bool[0];
        }

        public override void Close()
        {
            // Later CheckAccess calls throw OperationCanceledException from ThrowIfClosed;
            // ReadIdentity does not check this flag.
            _close = true;
        }

        /// <summary>
        /// Looks the name up by account name without membership and keeps only the first identity
        /// returned. It maps that identity to a UserId named "Domain/AccountName" with a forward
        /// slash. It returns null if the service finds nothing. Retry and rethrow rules match
        /// CheckAccess, with two attempts.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Client is disposed when closing")]
        public override UserId ReadIdentity(string userName)
        {
            int retryCount = 0;
            // The timeout stays 30 s for every attempt.
            int timeout = SINGLE_ITEM_INITIAL_TIMEOUT;
            Identity identity = null;
            while (retryCount < SINGLE_ITEM_RETRY_COUNT)
            {
                try
                {
                    var client = SecurityServiceClientFactory.CreateSecurityServiceClient(_configHost.Address, _configHost.Port, _networkCredentials, timeout);
                    client.Open();
                    try
                    {
                        var identities = client.ReadIdentities(SearchFactor.AccountName, new[] { userName }, QueryMembership.None);
                        if (identities != null && identities.Length > 0)
                        {
                            identity = identities[0];
                        }
                    }
                    finally
                    {
                        CloseSecurityServiceClient(client);
                    }
                }
                // Cases where we should NOT retry
                catch (EndpointNotFoundException) //Occurs when named service is not found
                {
                    throw;
                }
                catch (FaultException) //Occurs when server responds to request with error
                {
                    throw;
                }
                catch (TimeoutException) //Occurs when operation is aborted in case service is too busy
                {
                    throw;
                }
                // Cases where we should retry
                catch (CommunicationException ex) //Occurs when channel has error, such as when attempting to connect and service is not started
                {
                    retryCount++;
                    if (retryCount == SINGLE_ITEM_RETRY_COUNT)
                        throw;

                    Log.Debug(this,
                        string.Format(CultureInfo.InvariantCulture,
                        "Error reading user identity for user: {0} attempt #{1}, with error: {2}",
                        userName,
                        retryCount,
                        ExceptionTools.GetInnerMessage(ex)));
                    continue;
                }
                catch (Exception)
                {
                    // Prevents this error handling and retries on errors that shouldn't be retried.
                    throw;
                }

                break;
            }

            if (identity != null)
            {
                UserIdType userIdType = UserIdType.UnknownIdentityType;
                // Identity types not listed below keep UnknownIdentityType.
                switch (identity.Type)
                {
                    case IdentityType.InvalidIdentity:
                        userIdType = UserIdType.InvalidIdentity;
                        break;
                    case IdentityType.Role:
                        userIdType = UserIdType.Role;
                        break;
                    case IdentityType.UnknownIdentityType:
                        userIdType = UserIdType.UnknownIdentityType;
                        break;
                    case IdentityType.WindowsGroup:
                        userIdType = UserIdType.WindowsGroup;
                        break;
                    case IdentityType.WindowsUser:
                        userIdType = UserIdType.WindowsUser;
                        break;
                    case IdentityType.BasicUser:
                        userIdType = UserIdType.BasicUser;
                        break;
                }

                return new UserId($"{identity.Domain}/{identity.AccountName}", identity.Sid, "", identity.Deleted,
                    identity.Description, identity.DisplayName, identity.DistinguishedName, identity.MemberOf,
                    identity.Members, userIdType, Guid.Empty);
            }
            return null;
        }
    }

}
