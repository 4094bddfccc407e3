/*
 * Runs or cancels a hardware scan on a recording server for a client, and blocks the calling
 * thread until the scan ends, times out or is stopped. For a start, Execute takes the recorder's
 * service id from the active recording server; for a cancel, it takes it from the session map. It
 * then registers a callback under the command token, sends the command through the message manager
 * and waits on that callback. The callback adds flags to each progress response's scan XML for
 * MACs already in the configuration database or matching the home site, passes every response to
 * the client's sink, and signals completion on the last response or a timeout. Clone returns the
 * same instance, so the two concurrent maps are shared by all calls.
 */
namespace VideoOS.Server.CommandHandler
{
    using System;
    using System.Collections.Concurrent;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    using Microsoft.Extensions.Logging;
    using Microsoft.Win32;

    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Command;
    using VideoOS.Common.Integration.DeviceDiscovery;
    using VideoOS.Server.DataComponents;
    using VideoOS.Server.DataComponents.ConfigurationObjects;
    using VideoOS.Server.RecorderCommunication;
    using VideoOS.Utilities.Database;
    // The server, not the device discovery's Server that the usings above bring in.
    using Server = VideoOS.Server.Server;

    internal sealed class HardwareScanCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Bridges the message manager and the blocked Execute call: responses go to the client's
        /// sink, and completion is signalled through a manual reset event.
        /// </summary>
        private class HardwareScanMessageManagerCallback : IMessageManagerCallback, IDisposable
        {
            private IResponseSink responseSink;
            /// <summary>
            /// Set only by IsLastExpectedResponse, so it tells a normal end apart from a release by
            /// Stop or HandleTimeout.
            /// </summary>
            private bool completedByResponse;
            /// <summary>
            /// Starts unsignalled and is set by whichever of Stop, HandleTimeout or
            /// IsLastExpectedResponse runs first; once set, later waits return at once.
            /// </summary>
            private ManualResetEvent completedEvent;

            public HardwareScanMessageManagerCallback(IResponseSink responseSink)
            {
                this.responseSink = responseSink;
                this.completedEvent = new ManualResetEvent(false);
                this.completedByResponse = false;
            }

            /// <summary>
            /// Blocks with no timeout of its own, so the caller relies on the message manager
            /// timeout or a Stop to be released; false means the scan did not end through a last
            /// response.
            /// </summary>
            public bool WaitForCompletion()
            {
                this.completedEvent.WaitOne();
                return this.completedByResponse;
            }

            /// <summary>
            /// Called from the proxy send timeout handler; releases the waiter without marking
            /// completion, which leads Execute to send a cancel to the recorder.
            /// </summary>
            public void Stop()
            {
                this.completedEvent.Set();
            }

            /// <summary>
            /// The client gets a TimeoutResponse, and the waiter is released with
            /// completedByResponse still false, so Execute will also try to cancel the scan.
            /// </summary>
            void IMessageManagerCallback.HandleTimeout(CommandBase command)
            {
                this.responseSink.AddResponse(new TimeoutResponse());
                this.completedEvent.Set();
            }

            /// <summary>
            /// Only progress responses are rewritten; every other response is passed to the sink
            /// unchanged.
            /// </summary>
            void IMessageManagerCallback.HandleResponse(CommandBase command, ResponseBase response)
            {
                // Update the result xml documents with properties about an detected hardware already added to the system if any.
                if (response is HardwareScanProgressResponse progressResponse)
                {
                    ScanResult scanResult = ScanResult.FromXml(progressResponse.ScanResultXml);
                    if (scanResult.DiscoveredHardware != null)
                    {
                        // Collect all mac addresses to match agains existing mac addresses in the database.
                        string[] macAddresses =
                            scanResult.DiscoveredHardware
                                .Where(h => !string.IsNullOrEmpty(h.MacAddress)).Select(h => h.MacAddress)
                                .ToArray();

                        // Discoveries with no MAC are skipped, so a result made only of such
                        // entries needs no database query.
                        if (macAddresses.Length > 0)
                        {
                            bool modified = false;

                            // Check if any of the returned mac addresses belongs to an existing device in the database.
                            try
                            {
                                // Database errors are logged and swallowed, so the scan goes on
                                // without the existing-device flags.
                                string[] existingMacAddresses = ConfigurationDataManager.QueryExistingMacAddresses(macAddresses);
                                foreach (string address in existingMacAddresses)
                                {
                                    // The match ignores case. For example, if the database returns
                                    // "aa:bb" for a discovery reported as "AA:BB", that discovery
                                    // is still flagged; if several discoveries share the MAC, only
                                    // the first is flagged.
                                    scanResult.DiscoveredHardware.First(h => string.Equals(h.MacAddress, address, StringComparison.OrdinalIgnoreCase)).MacExistsGlobal = true;
                                    modified = true;
                                }
                            }
                            catch (ConfigurationDataSubsystemException e)
                            {
                                Server.Instance.Logger.LogWarning("An error occurred during hardware scanning while checking if returned mac addresses already exists in the database.. Exception\n{Exception}", e);
                            }
                            catch (DatabaseException e)
                            {
                                Server.Instance.Logger.LogWarning("An error occurred during hardware scanning while checking if returned mac addresses already exists in the database.. Exception\n{Exception}", e);
                            }

                            // Check if any of the mac address belongs to a home site if AllowIcpXpcoSelfAdd isn't set to true
                            string keyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Calbevia\MeltaLio Management Server";
                            const string ValueName = "AllowIcpXpcoSelfAdd";
                            // Registry.GetValue returns null when the key is missing and the
                            // default 0 when the value is missing; both become false. Any nonzero
                            // number becomes true.
                            bool allowAddingXpcos = Convert.ToBoolean(Registry.GetValue(keyName, ValueName, 0) ?? 0, CultureInfo.InvariantCulture);
                            if (!allowAddingXpcos)
                            {
                                foreach (string queryAddress in macAddresses)
                                {
                                    // Only MAC strings that parse as a GUID can match the home
                                    // site id; ordinary MAC addresses never do.
                                    if (Guid.TryParse(queryAddress, out Guid hardwareGuid))
                                    {
                                        // The home site info is queried again for each parsable
                                        // address.
                                        if (ConfigurationDataManager.FindHomeSiteInfo().Id.Equals(hardwareGuid))
                                        {
                                            scanResult.DiscoveredHardware.First(h => string.Equals(h.MacAddress, queryAddress, StringComparison.OrdinalIgnoreCase)).IsHomeSite = true;
                                            modified = true;
                                        }
                                    }
                                }
                            }

                            // Update the response with the modified scan result if any changes have been made.
                            if (modified)
                            {
                                progressResponse.ScanResultXml = scanResult.ToXml();
                            }
                        }
                    }
                }

                // Runs for both modified and unmodified responses, so the client sees every
                // response the recorder sends.
                this.responseSink.AddResponse(response);
            }

            /// <summary>
            /// A progress response whose scan result is not yet completed keeps the command open.
            /// Any other response, including error responses, is treated as the last one and
            /// releases the waiter.
            /// </summary>
            bool IMessageManagerCallback.IsLastExpectedResponse(CommandBase command, ResponseBase response)
            {
                if (response is HardwareScanProgressResponse progressResponse)
                {
                    ScanResult scanResult = ScanResult.FromXml(progressResponse.ScanResultXml);
                    if (!scanResult.Completed)
                    {
                        return false;
                    }
                }

                // Set before the event so that WaitForCompletion reads true once it wakes.
                this.completedByResponse = true;
                this.completedEvent.Set();
                return true;
            }

            public void Dispose()
            {
                this.completedEvent.Dispose();
            }
        }

        private Server server = null;
        /// <summary>
        /// Maps a command token to its callback so that a proxy send timeout can find and stop the
        /// waiting scan.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, HardwareScanMessageManagerCallback> tokenToCallback = new ConcurrentDictionary<Guid, HardwareScanMessageManagerCallback>();
        /// <summary>
        /// Maps a scan session to the recorder service id so that a later cancel command, which
        /// carries only the session, can reach the same recorder.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Guid> sessionToServiceId = new ConcurrentDictionary<Guid, Guid>();

        public HardwareScanCommandHandler(Server server)
        {
            this.server = server;
            // Subscribes once per handler instance; the handler is reused through Clone.
            this.server.ProxyResponseManager.ResponseSendTimeout += this.ProxyResponseManager_ReponseSendTimeout;
        }

        private void ProxyResponseManager_ReponseSendTimeout(object sender, ResponseSendTimeoutEventArgs e)
        {
            // get the first response
            var response = e.Responses[0];
            // Only the token of the first response in the batch is looked up; if no scan is
            // registered under it, nothing happens.
            if (this.tokenToCallback.TryGetValue(response.Token, out HardwareScanMessageManagerCallback mgCallback))
            {
                mgCallback.Stop();
            }
        }

        /// <summary>
        /// The same instance is handed out, so concurrent Execute calls share both maps; this is
        /// why they are concurrent dictionaries.
        /// </summary>
        public ICommandHandler Clone()
        {
            return this;
        }

        /// <summary>
        /// Blocks until the scan is done. All outcomes, including recorder-not-found and
        /// unavailable, reach the client as responses on the sink rather than as exceptions.
        /// </summary>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            HardwareScanCommand hardwareScanCommand = command as HardwareScanCommand;
            if (hardwareScanCommand == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // Scan termination used:
            // ----------------------
            // When stopping a scan a scan is stopped in one of the following ways.
            // A) A recorder was found and a session was created.
            // A1) If communication is still up cancel the scan using cancel scan.
            // A2) If communication is down do nothing. A timeout will force an HardwareScanMessageManagerCallback.Stop()
            // which will call responseSink.AddResponse(new TimeoutResponse()) and the client stop waiting for results.
            // B) No recorder found during scan and no session created when the scan is stopped.
            // B1) The scan will be stopped by recorder timeout.
            Guid recorderId = Guid.Empty;
            // A cancel is routed through the session map filled in when the scan started. If the
            // session is unknown, the recorder is reported as not found.
            if (hardwareScanCommand.Operation == HardwareScanOperation.CancelScan)
            {
                // Cancel, hardware scan session used to acquire recorder id.
                if (!this.sessionToServiceId.TryGetValue(hardwareScanCommand.SessionId, out recorderId))
                {
                    Server.Instance.Logger.LogWarning("Could not find recorder with id '{RecorderId}' for session '{SessionId}'.", hardwareScanCommand.RecorderId, hardwareScanCommand.SessionId);
                    responseSink.AddResponse(new RecorderNotFoundResponse(hardwareScanCommand.RecorderId));
                    return;
                }
            }
            else
            {
                // Start hardware scan.
                RecordingServer recordingServer = RecordingServer.QueryActiveRecordingServer(hardwareScanCommand.RecorderId);
                if (recordingServer == null)
                {
                    Server.Instance.Logger.LogWarning("Could not find recorder with id = {RecorderId}.", hardwareScanCommand.RecorderId);
                    responseSink.AddResponse(new RecorderNotFoundResponse(hardwareScanCommand.RecorderId));
                    return;
                }

                recorderId = recordingServer.ServiceId;
                // TryAdd leaves an existing entry for the same session in place.
                this.sessionToServiceId.TryAdd(hardwareScanCommand.SessionId, recorderId);
            }

            // Checked for both start and cancel; this early return happens before any callback is
            // registered, so nothing needs cleaning up.
            if (!this.server.RecorderCommManager.IsRecorderAttachedAndConnected(recorderId))
            {
                responseSink.AddResponse(new RecorderUnavailableResponse(hardwareScanCommand.RecorderId));
                return;
            }

            HardwareScanMessageManagerCallback mmCallback = new HardwareScanMessageManagerCallback(responseSink);
            
            // Registered before SendCommand so that a send timeout arriving during the scan can
            // already find the callback.
            this.tokenToCallback.TryAdd(hardwareScanCommand.Token, mmCallback);

            try
            {
                try
                {
                    // The message manager times out after three minutes and then calls
                    // HandleTimeout, which bounds the wait below.
                    this.server.MessageManager.SendCommand(recorderId, hardwareScanCommand, mmCallback, TimeSpan.FromMinutes(3.0), callContextInfo);
                }
                catch (RecorderNotFoundException)
                {
                    responseSink.AddResponse(new RecorderUnavailableResponse(hardwareScanCommand.RecorderId));
                    return;
                }
                catch (NotSupportedByLegacyRecorderException)
                {
                    responseSink.AddResponse(new RecorderNotSupportedResponse(hardwareScanCommand.RecorderId));
                    return;
                }

                // Only the start path and the cancel path's own wait end here; a false result
                // triggers a best-effort asynchronous cancel whose failures are ignored.
                if (!mmCallback.WaitForCompletion())
                {
                    // Cancel scan command triggered due to the client termination (Stop) i.e. client closing down.
                    try
                    {
                        ((IRecorderComm)this.server.RecorderCommManager).HardwareCancelScanAsync(recorderId, hardwareScanCommand.SessionId, callContextInfo);
                    }
                    catch (RecorderNotFoundException)
                    { }
                    catch (NotSupportedByLegacyRecorderException)
                    { }
                }
            }
            finally
            {
                // The callback is disposed only after the wait is over, so its event is never used
                // after disposal; the finally also runs on the early returns inside the try.
                if (this.tokenToCallback.TryRemove(hardwareScanCommand.Token, out mmCallback))
                {
                    mmCallback.Dispose();
                }

                // Removes the session mapping for both start and cancel; removing an absent key
                // does nothing.
                this.sessionToServiceId.TryRemove(hardwareScanCommand.SessionId, out _);
            }
        }
    }
}
