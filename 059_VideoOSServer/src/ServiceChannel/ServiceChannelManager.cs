/*
 * Builds service-channel messages about configuration, retrieval-task, recording and
 * manual-recording changes and posts them to the message-creator WCF service of the management
 * server on this machine. Each public Send method builds an SCHmessage with a Create helper, then
 * calls SendMessage, and logs DatabaseCommunicationException and ServiceChannelException as
 * warnings instead of passing them on. Two of the Send methods run this on a long-running task and
 * return it; the others block the caller. SendMessage keeps one WCF client in a static field
 * shared by all instances, builds it on first use from the host name and this instance's port, and
 * drops it after any failed send so the next attempt builds a new one. Each message gets at most
 * two send attempts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Management.Common;
using VideoOS.Server.DataComponents;
using VideoOS.Utilities;

namespace VideoOS.Server.ServiceChannel
{
    /// <summary>
    /// Use these to send service messages to all clients connected to the events server.
    /// </summary>
    internal sealed class ServiceChannelManager : IServiceChannelManager
    {
        /// <summary>
        /// Static, so every instance and thread uses the same client. Whichever instance sends
        /// first builds it with its own port, and later instances reuse it until a failure sets it
        /// back to null.
        /// </summary>
        private static SCHMessageCreatorManagerClient client;
        private readonly ILogger _logger;
        /// <summary>
        /// Read only when SendMessage has to build a new client, where it becomes the port of the
        /// management server address.
        /// </summary>
        private readonly int serverPort;

        /// <summary>
        /// Only the logger is checked; the port is stored as given and used later in the service
        /// address.
        /// </summary>
        public ServiceChannelManager(ILogger logger, int port)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            _logger = logger;
            serverPort = port;
        }

        /// <summary>
        /// The item with the given ID has changed.
        /// Clients connected to the events server may use this message to update their locally cached information about this item.
        /// </summary>
        public Task SendHardwareMovedMessageAsync(Guid hardwareId, Guid sourceRecordingServerId, Guid destinationRecordingServerId)
        {
            const string messageTypeName = "HardwareMoved";

            // These two keys are added after the ConfigID and ConfigChange items, in the order the
            // dictionary yields them.
            var additionalDataItems = new Dictionary<string, string>();
            additionalDataItems["FromRecordingServerId"] = sourceRecordingServerId.ToString();
            additionalDataItems["ToRecordingServerId"] = destinationRecordingServerId.ToString();

            // The message is built on the caller's thread before the task starts, so only the
            // network send runs in the background.
            var msg = CreateConfigurationItemChangedMessage(messageTypeName, hardwareId.ToString(),
                EventAction.Updated, additionalDataItems);

            // LongRunning asks the scheduler for a dedicated thread, so a blocking WCF call and
            // its retry do not hold up a pool thread. Exceptions other than the two caught types
            // fault the returned task.
            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    SendMessage(msg);
                }
                catch (DatabaseCommunicationException exception)
                {
                    _logger.LogWarning(
                        "Failed to send service channel event {MessageType}. Recorder id: {HardwareId}; Exception: {ExceptionMessage}",
                        messageTypeName, hardwareId, exception.Message);
                }
                catch (ServiceChannelException exception)
                {
                    _logger.LogWarning(
                        "Failed to send service channel event {MessageType}. Recorder id: {HardwareId}; Exception: {ExceptionMessage}",
                        messageTypeName, hardwareId, exception.Message);
                }
            }, TaskCreationOptions.LongRunning);
            return task;
        }

        /// <summary>
        /// The item with the given ID has changed.
        /// Clients connected to the events server may use this message to update their locally cached information about this item.
        /// </summary>
        public Task SendRecordingServerActivatedMessageAsync(Guid recorderId, bool isCreated)
        {
            const string messageTypeName = "RecordingServerActivated";

            // True maps to Added and false to Deleted. There are no extra items, so the message
            // holds only ConfigID and ConfigChange.
            var msg = CreateConfigurationItemChangedMessage(messageTypeName, recorderId.ToString(), isCreated ? EventAction.Added : EventAction.Deleted, null);

            var task = Task.Factory.StartNew(() =>
            {
                try
                {
                    SendMessage(msg);
                }
                catch (DatabaseCommunicationException exception)
                {
                    _logger.LogWarning(
                        "Failed to send service channel event {MessageType}. Recorder id: {RecorderId}; Exception: {ExceptionMessage}",
                        messageTypeName, recorderId, exception.Message);
                }
                catch (ServiceChannelException exception)
                {
                    _logger.LogWarning(
                        "Failed to send service channel event {MessageType}. Recorder id: {RecorderId}; Exception: {ExceptionMessage}",
                        messageTypeName, recorderId, exception.Message);
                }
            }, TaskCreationOptions.LongRunning);
            return task;
        }

        /// <summary>
        /// Runs synchronously: the caller waits for the whole send, including a second attempt
        /// after a failure.
        /// </summary>
        public void SendRetrievalTaskChangedMessage(long taskId, EventAction eventAction)
        {
            const string messageTypeName = "RetrievalTaskChanged";
            // The items are ConfigChange first and then RetrievalTaskID, for example taskId 42
            // gives the value "42".
            var msg = CreateRetrievalTaskChangedMessage(messageTypeName, taskId, eventAction);

            try
            {
                SendMessage(msg);
            }
            catch (DatabaseCommunicationException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. task id: {TaskId}; Exception: {ExceptionMessage}",
                    messageTypeName, taskId, exception.Message);
            }
            catch (ServiceChannelException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. task id: {TaskId}; Exception: {ExceptionMessage}",
                    messageTypeName, taskId, exception.Message);
            }
        }

        /// <summary>
        /// Synchronous like the other non-Task senders; start and end times are only formatted, not
        /// checked against each other.
        /// </summary>
        public void SendRecordingsChangedMessage(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            const string messageTypeName = "RecordingsChanged";
            var msg = CreateDeviceIDWithIntervalMessage(messageTypeName, deviceId, startTime, endTime);

            try
            {
                SendMessage(msg);
            }
            catch (DatabaseCommunicationException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. device id: {DeviceId}; startTime: {StartTime}; endTime: {EndTime}; Exception: {ExceptionMessage}",
                    messageTypeName, deviceId, startTime, endTime, exception.Message);
            }
            catch (ServiceChannelException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. device id: {DeviceId}; startTime: {StartTime}; endTime: {EndTime}; Exception: {ExceptionMessage}",
                    messageTypeName, deviceId, startTime, endTime, exception.Message);
            }
        }

        /// <summary>
        /// The state is sent as the text Active or Inactive, not as a boolean.
        /// </summary>
        public void SendManualRecordingStateMessage(Guid deviceId, bool isManualRecording)
        {
            const string messageTypeName = "ManualRecordingStateChanged";
            var msg = CreateManualRecordingStateMessage(messageTypeName, deviceId, isManualRecording);

            try
            {
                SendMessage(msg);
            }
            catch (DatabaseCommunicationException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. device id: {DeviceId}; isManualRecording: {IsManualRecording}; Exception: {ExceptionMessage}",
                    messageTypeName, deviceId, isManualRecording, exception.Message);
            }
            catch (ServiceChannelException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. device id: {DeviceId}; isManualRecording: {IsManualRecording}; Exception: {ExceptionMessage}",
                    messageTypeName, deviceId, isManualRecording, exception.Message);
            }
        }

        /// <summary>
        /// Builds the same DeviceID, StartTime and EndTime message as SendRecordingsChangedMessage;
        /// only the type name differs.
        /// </summary>
        public void SendEdgeJobUpdated(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            const string messageTypeName = "EdgeJobUpdated";
            var msg = CreateDeviceIDWithIntervalMessage(messageTypeName, deviceId, startTime, endTime);

            try
            {
                SendMessage(msg);
            }
            catch (DatabaseCommunicationException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. device id: {DeviceId}; startTime: {StartTime}; endTime: {EndTime}; Exception: {ExceptionMessage}",
                    messageTypeName, deviceId, startTime, endTime, exception.Message);
            }
            catch (ServiceChannelException exception)
            {
                _logger.LogWarning(
                    "Failed to send service channel event {MessageType}. device id: {DeviceId}; startTime: {StartTime}; endTime: {EndTime}; Exception: {ExceptionMessage}",
                    messageTypeName, deviceId, startTime, endTime, exception.Message);
            }
        }

        /// <summary>
        /// The generic <see cref="SCHmessage"/> object specifies a message that will be sent to clients connected to the events server.
        /// The message has a <see cref="SCHmessage.MsgTypeName">type</see> and optionally a message data item with the ID to send.
        /// </summary>
        private static SCHmessage CreateConfigurationItemChangedMessage(string messageTypeName, string configurationItemId, EventAction eventAction,
            IEnumerable<KeyValuePair<string, string>> additionalMessageDataItems)
        {
            // Item order is ConfigID, ConfigChange, then the extra pairs. Extra keys are not
            // checked against the first two, so a caller passing "ConfigID" would put that key in
            // the message twice.
            var msg = new SCHmessage
            {
                MsgTypeName = messageTypeName
            };

            // Data items
            var dataItems = new List<SCHmessageDataItem>();

            var configIdDataItem = CreateConfigIdDataItem(configurationItemId);
            dataItems.Add(configIdDataItem);

            var configChangeDataItem = CreateConfigChangeMessageDataItem(eventAction);
            dataItems.Add(configChangeDataItem);

            if (additionalMessageDataItems != null)
            {
                foreach (var item in additionalMessageDataItems)
                {
                    var dataItem = new SCHmessageDataItem
                    {
                        Key = item.Key,
                        Value = item.Value
                    };

                    dataItems.Add(dataItem);
                }
            }

            // The list is copied into an array, so later changes to the list would not reach the
            // message.
            msg.DataItems = dataItems.ToArray();
            return msg;
        }

        private static SCHmessage CreateRetrievalTaskChangedMessage(string messageTypeName, long taskId, EventAction eventAction)
        {
            var msg = new SCHmessage
            {
                MsgTypeName = messageTypeName
            };

            // Data items
            var dataItems = new List<SCHmessageDataItem>();

            var modificationMessageDataItem = CreateConfigChangeMessageDataItem(eventAction);
            dataItems.Add(modificationMessageDataItem);

            // Invariant culture keeps the digits the same whatever culture the server runs under.
            var retrievalTaskIdDataItem = CreateKeyValueDataItem("RetrievalTaskID", taskId.ToString(CultureInfo.InvariantCulture));
            dataItems.Add(retrievalTaskIdDataItem);

            msg.DataItems = dataItems.ToArray();
            return msg;
        }

        private static SCHmessage CreateDeviceIDWithIntervalMessage(string messageTypeName, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            var msg = new SCHmessage
            {
                MsgTypeName = messageTypeName
            };

            // Data items
            var dataItems = new List<SCHmessageDataItem>();

            var deviceIdDataItem = CreateKeyValueDataItem("DeviceID", deviceId.ToString());
            dataItems.Add(deviceIdDataItem);

            // The "o" round-trip format keeps the full fractional seconds and marks the kind: a
            // UTC time ends in Z, a local time carries its offset, and an unspecified one has no
            // marker.
            var startTimeDataItem = CreateKeyValueDataItem("StartTime", startTime.ToString("o", CultureInfo.InvariantCulture));
            dataItems.Add(startTimeDataItem);

            var endTimeDataItem = CreateKeyValueDataItem("EndTime", endTime.ToString("o", CultureInfo.InvariantCulture));
            dataItems.Add(endTimeDataItem);

            msg.DataItems = dataItems.ToArray();
            return msg;
        }

        private static SCHmessage CreateManualRecordingStateMessage(string messageTypeName, Guid deviceId, bool isManualRecording)
        {
            var msg = new SCHmessage
            {
                MsgTypeName = messageTypeName
            };

            // Data items
            var dataItems = new List<SCHmessageDataItem>();

            var deviceIdDataItem = CreateKeyValueDataItem("DeviceID", deviceId.ToString());
            dataItems.Add(deviceIdDataItem);

            // True becomes "Active" and false becomes "Inactive".
            var manualRecordingDataItem = CreateKeyValueDataItem("ManualRecordingState", isManualRecording ? "Active" : "Inactive");
            dataItems.Add(manualRecordingDataItem);

            msg.DataItems = dataItems.ToArray();
            return msg;
        }

        /// <summary>
        /// The id string is passed through as given; no format or null check is applied.
        /// </summary>
        private static SCHmessageDataItem CreateConfigIdDataItem(string configurationItemId)
        {
            var dataItem = new SCHmessageDataItem
            {
                Key = "ConfigID",
                Value = configurationItemId
            };
            return dataItem;
        }

        private static SCHmessageDataItem CreateKeyValueDataItem(string key, string value)
        {
            var dataItem = new SCHmessageDataItem
            {
                Key = key,
                Value = value
            };
            return dataItem;
        }

        /// <summary>
        /// An EventAction other than Added, Updated or Deleted matches no case, so the item is
        /// returned with Key set and Value left unassigned.
        /// </summary>
        private static SCHmessageDataItem CreateConfigChangeMessageDataItem(EventAction eventAction)
        {
            var dataItem = new SCHmessageDataItem { Key = "ConfigChange" };
            switch (eventAction)
            {
                case EventAction.Added:
                    dataItem.Value = "Added";
                    break;
                case EventAction.Updated:
                    dataItem.Value = "Updated";
                    break;
                case EventAction.Deleted:
                    dataItem.Value = "Deleted";
                    break;
            }
            return dataItem;
        }

        /// <summary>
        /// Trace: retries starts at 2, the client is built if null, retries drops to 1 and the send
        /// is tried. On success retries becomes 0 and the loop ends. On failure the client is
        /// aborted, and because retries is 1 the loop runs again with a new client, retries drops
        /// to 0, and a second failure is thrown.
        /// </summary>
        private void SendMessage(SCHmessage msg)
        {
            var retries = 2;
            do
            {
                try
                {
                    if (client == null)
                    {
                        var serviceAddress = GetServiceAddress(Uri.UriSchemeHttp, serverPort);
                        client = GetServiceChannelClient(serviceAddress);
                    }
                }
                catch (ServiceAddressInvalidException)
                {
                    // Address errors are rethrown at once without using up an attempt. Any other
                    // exception from building the client also leaves the method, because this try
                    // has no other catch.
                    throw;
                }

                // The counter is decremented before the attempt, so the catch blocks see 0 on the
                // last try.
                --retries;
                try
                {
                    // The text is built only when debug logging is on. It holds the type name, the
                    // MessageID and then each key and value on its own indented line.
                    if (_logger.IsEnabled(LogLevel.Debug))
                    {
                        var sb = new StringBuilder();
                        sb.Append(msg.MsgTypeName + " (" + msg.MessageID.ToString(CultureInfo.InvariantCulture) + ")");
                        if (msg.DataItems != null)
                        {
                            foreach (var item in msg.DataItems)
                            {
                                sb.Append(Environment.NewLine + "  " + item.Key + ", " + item.Value);
                            }
                        }
                        _logger.LogDebug("SCHMessage: {SchMessage}", sb.ToString());
                    }
                    // Each message is sent alone, as a one-element batch.
                    client.CreateMessages(new[] {msg});
                    // Setting retries to 0 after success is what ends the loop.
                    retries = 0;
                }
                catch (CommunicationException ex)
                {
                    if (client != null)
                    {
                        // Abort tears the channel down at once without a close exchange, and
                        // clearing the field makes the next attempt or the next message build a
                        // fresh client.
                        client.Abort();
                        client = null;
                    }
                    // After the first failure retries is still 1, so the loop retries. After the
                    // second failure the exception is wrapped in
                    // ServiceChannelCommunicationException with the original as its inner
                    // exception.
                    if (retries == 0)
                        throw new ServiceChannelCommunicationException("Communication with the service channel service failed.", ex);
                }
                catch (TimeoutException ex)
                {
                    if (client != null)
                    {
                        client.Abort();
                        client = null;
                    }
                    // Timeouts follow the same path as communication errors and differ only in the
                    // wrapper's message.
                    if (retries == 0)
                        throw new ServiceChannelCommunicationException("Communication with the service channel service timed out.", ex);
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown at once: no retry, and the client is not aborted.
                    throw;
                }
                catch (Exception)
                {
                    if (client != null)
                    {
                        client.Abort();
                        client = null;
                    }
                    // Any other exception is retried once, then rethrown unchanged with its
                    // original type.
                    if (retries == 0)
                        throw;
                }
            } while (retries > 0);
        }

        /// <summary>
        /// Builds a WSHttpBinding with Windows message security, large size limits and an SPN
        /// identity for the given address. Each call returns a new client.
        /// </summary>
        internal static SCHMessageCreatorManagerClient GetServiceChannelClient(Uri serviceAddress)
        {
            // The SPN identity lets Windows authentication check that the endpoint is the expected
            // service.
            var serviceIdentity = GetServiceIdentity(serviceAddress);
            var endpointAddress = new EndpointAddress(serviceAddress, serviceIdentity);

            var binding = new WSHttpBinding();
            var sec = binding.Security;
            // Must use Message security to be able to get the client identity at the server side using OperationContext.
            // With Message security, the client credentials is propagated to the server even when Windows credentials isn't used.
            sec.Message.ClientCredentialType = MessageCredentialType.Windows;

            // 524288 is 512 × 1024 bytes for the buffer pool, while a received message may be as
            // large as int.MaxValue bytes.
            binding.MaxBufferPoolSize = 524288;
            binding.MaxReceivedMessageSize = int.MaxValue;

            // We don't want the Visual Studio Hosting Process to shutdown just because we don't send data through this channel
            // within the time specific in ReceiveTimeout.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // These timeouts apply only while a debugger is attached; otherwise the binding
                // defaults are kept.
                binding.ReceiveTimeout = TimeSpan.FromMinutes(5);
                binding.SendTimeout = TimeSpan.FromMinutes(5);
            }
            // Max quotas lift the XML reader limits on depth, string length and array length.
            binding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
            
            // After construction, ClientCredential is set from DefaultCredentials through an
            // as-cast, which gives null when those credentials are not a NetworkCredential.
            var client = new SCHMessageCreatorManagerClient(binding, endpointAddress);

            // Use Network service when running as a service.
            // Use current user when running a console application.
            client.ClientCredentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultCredentials as System.Net.NetworkCredential;

            return client;
        }

        /// <summary>
        /// Creates a service identity based on the base URI provided.
        /// </summary>
        /// <param name="serviceUrl">The base URI for a service.</param>
        /// <returns>A service identity object.</returns>
        private static EndpointIdentity GetServiceIdentity(Uri serviceUrl)
        {
            //Our custom function creates the service principal name which we user later to create the endpoint identity
            var servicePrincipalName = SpnFactory.GetSpn(serviceUrl);

            // The SPN comes from SpnFactory for this URL; this method only wraps it as an
            // EndpointIdentity.
            return EndpointIdentity.CreateSpnIdentity(servicePrincipalName);
        }

        private static Uri GetServiceAddress(string scheme, int port)
        {
            //Get the base for all WCF URLs.
            var PublicServices = GetServiceChannelBaseUrl(scheme, port);

            // A null or empty base raises ServiceAddressInvalidException, which SendMessage
            // rethrows without retrying.
            if (String.IsNullOrEmpty(PublicServices)) throw new ServiceAddressInvalidException("The address for the registered service channel is empty.");

            // Adding a trailing slash only when it is missing means the file name is joined with
            // exactly one separator.
            if (!PublicServices.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                PublicServices += "/";

            //Create the URI that maps to our service activation file.
            PublicServices += "SCHMessageCreatorManager.1.svc";
            var ServiceAddressString = new Uri(PublicServices);
            return ServiceAddressString;
        }
        
        /// <summary>
        /// The host is this machine's DNS host name, so the client always targets a
        /// ManagementServer path on the local host.
        /// </summary>
        private static string GetServiceChannelBaseUrl(string scheme, int port)
        {
            // Setup a new URI builder that helps us to build up the URI to the service channel service.
            var u = new UriBuilder
            {
                Scheme = scheme, // Http or Https
                Host = System.Net.Dns.GetHostName(), // Localhost or hostname
                Path = "ManagementServer",
                Port = port, // The http port, e.g. 80
            };
            // Uri.ToString returns the canonical text, which is where a default port gets dropped.
            return u.Uri.ToString();
        }
    }

}
