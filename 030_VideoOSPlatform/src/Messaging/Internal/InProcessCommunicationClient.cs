using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Login;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Messaging.Internal
{
    /// <summary>
    /// Defines the in process implementation of communication service.
    /// </summary>
    internal class InProcessCommunicationClient : ICommunicationClient
    {
        /// <summary>
        /// Background thread that registers filters, identifies this endpoint and polls for
        /// messages until stopped or logged off.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Set by Close and read by the worker thread without locking; the loop stops only after
        /// the current pass completes.
        /// </summary>
        private bool _stop;
        private bool _serverKnowMe;
        private EndPointIdentityData _endPointIdentityData;
        private string _username = string.Empty;
        private readonly List<CommunicationFilter> _myRegisteredFilters = new List<CommunicationFilter>();
        /// <summary>
        /// This field is replaced wholesale by RefillMyRegisteredFilters, so readers must hold its
        /// lock to see one consistent collection.
        /// </summary>
        private Collection<CommunicationFilter> _myRegisteredFiltersOnServer = new Collection<CommunicationFilter>();
        private readonly object _myRegisteredFiltersOnServerLock = new object();
        private readonly IWaitUtil _waitUtil = new WaitUtil();
        private readonly Dictionary<Guid, MessageReceiver> _messageReceivers = new Dictionary<Guid, MessageReceiver>();
        private Collection<Guid> _toBeRemovedFilters = new Collection<Guid>();
        private readonly object _lockObject = new object();

        #region ICommunicationClient overridden methods

        /// <summary>
        /// Constructs a new instance of InProcessCommunicationClient
        /// </summary>
        internal InProcessCommunicationClient()
        {
        }

        /// <summary>
        /// Initialize the communication client.
        /// </summary>
        internal override void Init()
        {
            try
            {
                // A second Init while the thread is running does nothing; after Close, Init waits
                // for the old thread to exit, which clears this field, and then starts it again.
                var oldThread = _thread;
                if (oldThread != null && _stop)
                    oldThread.Join();
                if (_thread == null)
                {
                    _stop = false;
                    _thread = new Thread(Run)
                    {
                        IsBackground = true,
                        Name = @"CommunicationClient"
                    };
                    _thread.Start();
                }
            }
            catch (Exception ex)
            {
                throw new DRARIVELException("Unable to connect to EventServer.CommunicationService", ex);
            }
        }
        
        /// <summary>
        /// Close the communication client.
        /// </summary>
        internal override void Close()
        {
            // This only asks the loop to end; a pending Receive can keep the thread alive for up
            // to 10 seconds longer.
            _stop = true;
        }

        /// <summary>
        /// Get the address that is used to connect to EventServer.
        /// </summary>
        /// <remarks>
        /// For <see cref="InProcessCommunicationClient"/>, this is always null because there is no address to connect.
        /// Rather, <see cref="InProcessCommunicationService"/>' object is used to communicate with.
        /// </remarks>
        internal override Uri Uri => null;

        /// <summary>
        /// Keeps the communication filter for further processing and the message receiver that will receive the WCF messages from the event server.
        /// </summary>
        /// <param name="messageReceiver">The client receiver.</param>
        /// <param name="communicationFilter">The filter that should be registered in the event server.</param>
        internal override void StoreForRegistration(MessageReceiver messageReceiver, CommunicationFilter communicationFilter)
        {
            lock (_lockObject)
            {
                _myRegisteredFilters.Add(communicationFilter);
                // A filter id stored twice keeps only the most recent receiver.
                _messageReceivers[communicationFilter.Id] = messageReceiver;
            }
        }

        /// <summary>
        /// Waits for the communication id filter to be registered at the event server.
        /// </summary>
        /// <param name="messageFilter">The filter to wait for.</param>
        /// <param name="timeout">The timeout while waiting.</param>
        /// <exception cref="TimeoutException">Thrown when there was a timeout.</exception>
        internal override void WaitForServerRegistration(CommunicationIdFilter messageFilter, TimeSpan timeout)
        {
            // Polls every 50 ms until the worker thread has moved the filter to the on-server
            // list.
            _waitUtil.Wait(() => HasRegisteredFiltersOnServer(messageFilter),
                TimeSpan.FromMilliseconds(50), timeout,
                string.Format(CultureInfo.InvariantCulture,
                    "Timeout waiting for the communication filter: {0}", messageFilter.MessageId));
        }

        /// <summary>
        /// Remove the filter from the collection containing the ones that should be registered at the event server.
        /// </summary>
        /// <param name="id">The id of the filter to unregister.</param>
        internal override void ToBeRemoved(Guid id)
        {
            // This is added under the same lock the worker holds while it swaps the collection.
            lock (_lockObject)
                _toBeRemovedFilters.Add(id);
        }

        /// <summary>
        /// Directly send a message to specified destination.
        /// </summary>
        /// <param name="message">The drarivel message.</param>
        /// <param name="destinationEndPoint">
        /// The FQID of end point that is destination for the message.
        /// If this is typed (kind=None, type=GUID.Empty), message is broadcasted to all listeners on Event Server.
        /// </param>
        /// <param name="destinationObject">
        /// The FQID of object that will be destination in the end point.
        /// If this is typed (kind=None, type=GUID.Empty), the message is directly dispatched to all handlers of the MessageReceiver
        /// </param>
        /// <param name="sourceObject">The FQID of the object that is sending the message.</param>
        /// <remarks>
        /// Sets the source property of the message to the sending application's identity. 
        /// Sets the source endpoint identifier to identify the sender.
        /// Sets the destination object as the target for the message. 
        /// Sets the destination endpoint identifier to destinationEndPoint. 
        /// Sets the sender object, sourceObject and sets the source endpoint identifier to this endpoint.
        /// </remarks>
        internal override void Transmit(Message message, FQID destinationEndPoint, FQID destinationObject, FQID sourceObject)
        {
            try
            {
                var external = new ExternalMessage(message.MessageId)
                {
                    SourceEndPointType = EndPointType.Client,
                    SourceEndPoint = MessageCommunicationManager.EndPointFQID,
                    Destination = destinationObject,
                    Source = sourceObject,
                    Reason = message.Reason,
                    RelatedFQID = message.RelatedFQID,
                    Data = message.Data
                };
                // A null destination endpoint is passed through unchanged to the service.
                InProcessCommunicationService.Instance.TransmitMessage(destinationEndPoint, external);
            }
            catch (Exception e)
            {
                // DRARIVELExceptions pass through unchanged; any other exception is wrapped so callers
                // only see DRARIVELException.
                if (e is DRARIVELException)
                    throw;
                throw new DRARIVELException("Unable to Transmit", e);
            }
        }

        /// <summary>
        /// Always reports connected, and the setter ignores its value, because there is no remote
        /// connection to lose.
        /// </summary>
        internal override bool IsConnected { get => true; set { } }

        #endregion

        #region private methods

        /// <summary>
        /// Called when this thread is started.
        /// </summary>
        private void Run()
        {
            try
            {
                EnvironmentManager.Instance.Log(false, "CommunicationClient background thread", "Now starting...");
                var lastLog = DateTime.MinValue;
                // Each pass follows a fixed order: register pending filters, identify, remove
                // filters, then receive.
                while (!_stop)
                {
                    try
                    {
                        // Register all new filters
                        if (_myRegisteredFilters.Count > 0)
                        {
                            lock (_lockObject)
                            {
                                // Each filter moves to the on-server list right after
                                // registration, so WaitForServerRegistration is released filter by
                                // filter.
                                foreach (var filter in _myRegisteredFilters)
                                {
                                    InProcessCommunicationService.Instance.RegisterCommunicationFilter(filter);
                                    lock (_myRegisteredFiltersOnServerLock)
                                        _myRegisteredFiltersOnServer.Add(filter);
                                }

                                _myRegisteredFilters.Clear();
                            }
                        }

                        // Identify this communication client
                        if (!_serverKnowMe)
                            TellWhoIAm();

                        // Remove all filters that should be unregistered
                        if (_toBeRemovedFilters.Count > 0)
                        {
                            lock (_lockObject)
                            {
                                // The collection is swapped rather than cleared, so ids queued
                                // while removal runs are kept for the next pass.
                                var filtersToBeRemoved = _toBeRemovedFilters;
                                _toBeRemovedFilters = new Collection<Guid>();
                                foreach (var id in filtersToBeRemoved)
                                {
                                    InProcessCommunicationService.Instance.UnRegisterCommunicationFilter(MessageCommunicationManager.EndPointFQID, id);
                                    _messageReceivers.Remove(id);
                                    // Only the first match is removed, so the loop can break
                                    // before the enumerator sees the changed collection.
                                    foreach (var filter in _myRegisteredFiltersOnServer)
                                    {
                                        if (filter.Id == id)
                                        {
                                            lock (_myRegisteredFiltersOnServerLock)
                                                _myRegisteredFiltersOnServer.Remove(filter);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Receive messages
                        if (_myRegisteredFiltersOnServer.Count > 0)
                        {
                            // Blocks for up to 10 seconds waiting for messages.
                            var messages = InProcessCommunicationService.Instance.Receive( MessageCommunicationManager.EndPointFQID, 10000);
                            if (messages != null && messages.Count > 0)
                            {
                                lock (_lockObject)
                                {
                                    foreach (var message in messages)
                                    {
                                        if (message is ExternalMessage externalMessage)
                                        {
                                            // At any security level other than Low, messages whose
                                            // id ends in "Command" are dropped unread.
                                            if (MessageCommunicationManager.Security == MessageCommunicationManager.SecurityLevel.Low ||
                                                !externalMessage.MessageId.EndsWith("Command", StringComparison.InvariantCulture))
                                            {
                                                foreach (var filter in _myRegisteredFiltersOnServer)
                                                {
                                                    // One message can match several filters, and each
                                                    // matching receiver is invoked once.
                                                    if (filter.CommunicationIdFilter.Match(externalMessage, filter.EndPoint, filter.EndPointType))
                                                    {
                                                        try
                                                        {
                                                            if (_messageReceivers.TryGetValue(filter.Id, out var cr))
                                                            {
                                                                var m = new Message(externalMessage.MessageId)
                                                                {
                                                                    Data = externalMessage.Data,
                                                                    Reason = externalMessage.Reason,
                                                                    RelatedFQID = externalMessage.RelatedFQID,
                                                                    ExternalMessageSourceEndPoint = externalMessage.SourceEndPoint
                                                                };
                                                                cr.Invoke(m, externalMessage.Destination, externalMessage.Source);
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // A failing receiver is logged and skipped, so the
                                                            // remaining filters still get the message.
                                                            EnvironmentManager.Instance.Log(false, $"{nameof(InProcessCommunicationClient)}.MessageDispatcher", e.Message);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            Thread.Sleep(10);
                        }
                        else
                        {
                            // With nothing registered, polling slows to once per second.
                            Thread.Sleep(1000); // If we have no filters registered in the server, we have to slow down..
                        }
                    }
                    catch (MessageFilterNotRegisteredDRARIVELException)
                    {
                        // The service no longer knows these filters, so all of them are queued to
                        // be registered again on the next pass.
                        RefillMyRegisteredFilters();
                    }
                    catch (Exception e2)
                    {
                        // Back off for 3 seconds before retrying, so a persistent failure cannot
                        // spin the loop.
                        Thread.Sleep(3000);
                        RefillMyRegisteredFilters();
                        // Log messages once per minute
                        if (lastLog < DateTime.UtcNow.AddMinutes(-1))
                        {
                            EnvironmentManager.Instance.Log(true, "CommunicationClient", e2.Message);
                            lastLog = DateTime.UtcNow;
                        }
                    }

                    // Logging off stops the thread, just as Close does.
                    if (EnvironmentManager.Instance == null || !EnvironmentManager.Instance.ApplicationLoggedOn)
                        _stop = true;
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "CommunicationClient background thread", "Exception ...", ex);
            }
            finally
            {
                EnvironmentManager.Instance.Log(false, "CommunicationClient background thread", "Now stopping...");
            }

            // Clearing the field lets a later Init start a new thread.
            _thread = null;
        }

        private void RefillMyRegisteredFilters()
        {
            lock (_myRegisteredFiltersOnServerLock)
            {
                // Moves every on-server filter back to the pending list; the pending list itself
                // is guarded by _lockObject, which is not held here.
                _myRegisteredFilters.AddRange(_myRegisteredFiltersOnServer);
                _myRegisteredFiltersOnServer = new Collection<CommunicationFilter>();
            }
        }

        private void TellWhoIAm()
        {
            try
            {
                if (!_serverKnowMe)
                {
                    _endPointIdentityData = new EndPointIdentityData
                    {
                        EndPointFQID = MessageCommunicationManager.EndPointFQID,
                        IdentityName = ResolveUserName()
                    };
                    // Null destination, target and source are passed to Transmit as given. The
                    // flag is set only after the send succeeds, so a failed send is retried on the
                    // next pass.
                    Transmit(new Message("MessageCommunication.NewEndPointIndication", _endPointIdentityData), null, null, null);
                    _serverKnowMe = true;
                }
            }
            catch (Exception)
            {
                // Do not throw as this is not critical
            }
        }

        /// <summary>
        /// Resolves the user name from the cached login settings of the current server.
        /// </summary>
        /// <returns>Username.</returns>
        private string ResolveUserName()
        {
            if (string.IsNullOrEmpty(_username))
            {
                // The name is cached only once it is non-empty, so a missing login entry is looked
                // up again on each call.
                var loginSettings = LoginSettingsCache.GetLoginSettings(Configuration.Instance.ServerFQID.ServerId);
                if (loginSettings != null)
                {
                    _username = loginSettings.UserName;
                }
            }
            return _username;
        }

        private bool HasRegisteredFiltersOnServer(CommunicationIdFilter messageFilter)
        {
            lock (_myRegisteredFiltersOnServerLock)
                return _myRegisteredFiltersOnServer.Any(s => s.CommunicationIdFilter == messageFilter);
        }

        #endregion
    }
}
