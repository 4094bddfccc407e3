/*
 * Runs one worker thread that drains an XQueue of status messages and keeps a table of live status
 * sessions keyed by server id. Incoming messages update ServerController state, while outgoing
 * messages create sessions or forward commands into a session's own queue. A recorder session can
 * connect only through a parent server session that is already connected and present in the same
 * table. The worker and GetStatusSession read and write the table under _serversLock. Start must
 * run before messages are processed, and Close disconnects every session before stopping the
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Event.Server.Event;
using VideoOS.Event.Server.Map;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication.Corporate
{
    public class StatusAPIHandler : IPacketHandler
    {
        private Thread _thread;
        private ServerController _serverController;
        private ServerRegisteredServices _serverRegisteredServices;
        private IVisualElementStorageDatabase _visualElementStorageDatabase;
        private IEventIdList _eventIdList;

        /// <summary>
        /// The handler's only inbound queue. Producers reach it through the Queue property, and it
        /// is passed to sessions on Connect and with forwarded messages.
        /// </summary>
        private XQueue _queue = new XQueue();
        /// <summary>
        /// Entries are added or replaced only after a successful Connect, and removed only on
        /// InDisconnected.
        /// </summary>
        private Dictionary<Guid, IStatusSession> _activeServers = new Dictionary<Guid, IStatusSession>();

        private object _serversLock = new object();

        /// <summary>
        /// Close clears this flag so that OutConnect, OutDisconnect and OutReloadConfig are ignored
        /// during shutdown, while incoming messages are still handled. It is volatile because it is
        /// written on the caller's thread and read on the worker.
        /// </summary>
        private volatile bool _acceptOutgoingMessages = true;

        public StatusAPIHandler(ServerController serverController, ServerRegisteredServices serverRegisteredServices, IVisualElementStorageDatabase visualElementStorageDatabase, IEventIdList eventIdList)
        {
            _serverController = serverController;
            _serverRegisteredServices = serverRegisteredServices;
            _visualElementStorageDatabase = visualElementStorageDatabase;
            _eventIdList = eventIdList;
        }

        /// <summary>
        /// Close relies on the _thread set here to post Shutdown and join the worker.
        /// </summary>
        public void Start()
        {
            _thread = new Thread(new ThreadStart(Run), VideoOS.Central.Util.ThreadConstants.DefaultThreadStackSize);
            _thread.Name = "StatusAPIHandler";
            _thread.Start();
        }

        // Thread method
        private void Run()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        // Drains everything queued before sleeping, so a burst of messages is
                        // handled without a 100 ms pause between them.
                        while (_queue.Count() > 0)
                        {
                            Msg msg = _queue.Dequeue();
                            IStatusSession ss;
                            switch (msg.MessageId)
                            {
                                case MessageType.InAlive:
                                    _serverController.SetAlive(msg.ServerId);
                                    break;
                                case MessageType.InConnected:
                                    _serverController.SetState(msg.ServerId, ServerSessionInfo.SessionState.open);
                                    break;
                                case MessageType.InDisconnect:
                                    _serverController.SetState(msg.ServerId, ServerSessionInfo.SessionState.closing);
                                    break;

                                case MessageType.InDisconnected:
                                    // Removing the session here is what lets the wait loop in
                                    // Close finish.
                                    lock (_serversLock)
                                    {
                                        _activeServers.Remove(msg.ServerId);
                                    }
                                    _serverController.SetState(msg.ServerId, ServerSessionInfo.SessionState.closed);
                                    break;
                                case MessageType.OutConnect:
                                    {
                                        // No new sessions are created once Close has started.
                                        if (_acceptOutgoingMessages == true)
                                        {
                                            ServerSessionInfo serverInfo = _serverController.GetServerSessionInfo(msg.ServerId);
                                            bool connected = false;
                                            ConfigHost configHost = (ConfigHost)msg.Parameter;
                                            // A recorder connects only if the parent named by
                                            // GuidParent is in the table, is connected and exposes
                                            // a command service. Otherwise connected stays false
                                            // and the server is marked closed below.
                                            if (serverInfo.Type == ConfigHost.ServerType.XPRecorder)
                                            {
                                                ss = new StatusSessionRecorder(serverInfo, msg.ServerId, _visualElementStorageDatabase);
                                                // The lock is held across Connect, so the parent
                                                // cannot be removed from the table while the child
                                                // uses it.
                                                lock (_serversLock)
                                                {
                                                    IStatusSession parent;
                                                    if (_activeServers.TryGetValue(configHost.GuidParent, out parent))
                                                    {
                                                        VideoOS.Common.CommandApi.CommandService cl = parent.GetCommandService();
                                                        if (cl != null && parent.Connected)
                                                            connected = ss.Connect(configHost, _queue, cl, (StatusSessionServer)parent);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Other server types open their own connection and
                                                // have no parent.
                                                ss = new StatusSessionServer(_serverRegisteredServices, serverInfo, msg.ServerId, _eventIdList);
                                                connected = ss.Connect(configHost, _queue, null, null);
                                            }
                                            if (connected)
                                            {
                                                lock (_serversLock)
                                                {
                                                    // A reconnect for the same server id replaces the
                                                    // old session object instead of failing on a
                                                    // duplicate key.
                                                    if (_activeServers.ContainsKey(msg.ServerId) == true)
                                                    {
                                                        _activeServers[msg.ServerId] = ss;
                                                    }
                                                    else
                                                    {
                                                        _activeServers.Add(msg.ServerId, ss);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                Log.Info("StatusAPIHandler", String.Format(CultureInfo.InvariantCulture, "Could not connect to: {0}", msg.Address));
                                                _serverController.SetState(msg.ServerId, ServerSessionInfo.SessionState.closed);
                                            }
                                        }
                                        break;
                                    }
                                case MessageType.OutDisconnect:
                                    {
                                        if (_acceptOutgoingMessages == true)
                                        {
                                            lock (_serversLock)
                                            {
                                                // Messages for servers without a session are
                                                // dropped. Known servers get the message in their
                                                // own queue, with this handler's queue as the first
                                                // argument.
                                                if (_activeServers.TryGetValue(msg.ServerId, out ss) == true)
                                                {
                                                    ss.Queue.Enqueue(_queue, msg.ServerId, null, msg.MessageId);
                                                }
                                            }
                                        }
                                        break;
                                    }
                                case MessageType.OutReloadConfig:
                                    {
                                        if (_acceptOutgoingMessages == true)
                                        {
                                            lock (_serversLock)
                                            {
                                                if (_activeServers.TryGetValue(msg.ServerId, out ss) == true)
                                                {
                                                    ss.Queue.Enqueue(_queue, msg.ServerId, null, msg.MessageId);
                                                }
                                            }
                                        }
                                        break;
                                    }

                                // Returning leaves both loops and ends the thread, which Close
                                // waits for with Join.
                                case MessageType.Shutdown:
                                    return; // Stop thread
                                // Unknown message ids are skipped, and draining continues with the
                                // next message.
                                default:
                                    continue;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while handling one message is logged, and the loop resumes
                        // after the sleep; the failed message is already dequeued and is not
                        // retried.
                        Log.Info("StatusAPIHandler", String.Format(CultureInfo.InvariantCulture, "Exception in StatusAPIHandler with message: {0}", ex.Message));
                    }
                    // So we are not using the mutex too much
                    Thread.Sleep(100);
                }
            }
            catch (Exception e)
            {
                // Reached only if something outside the inner handler throws, which ends the
                // thread.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                    "Exception in StatusAPIHandler with message: {0} and stacktrace:\n{1}",
                    e.Message, e.StackTrace), e);
            }
        }

        /// <summary>
        /// Messages posted before Start stay in the queue until the worker runs.
        /// </summary>
        public XQueue Queue
        {
            get { return _queue; }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an id with no active session.
        /// </summary>
        public IStatusSession GetStatusSession(Guid id)
        {
            lock (_serversLock)
            {
                return _activeServers[id];
            }
        }

        /// <summary>
        /// Shutdown runs in this order: stop accepting outgoing work, ask every session to
        /// disconnect, and wait until InDisconnected messages have emptied the table. Only then is
        /// Shutdown posted and the worker joined.
        /// </summary>
        public void Close()
        {
            _acceptOutgoingMessages = false;
            lock (_serversLock)
            {
                foreach (IStatusSession a in _activeServers.Values)
                {
                    a.Queue.Enqueue(null, Guid.Empty, null, MessageType.OutDisconnect);
                }
            }
            int count = 0;
            // Polls every 100 ms and repeats the disconnect request on every tenth poll, roughly
            // once a second. It keeps waiting until every session has been removed.
            while (_activeServers.Count > 0)
            {
                Thread.Sleep(100);
                if (count == 10)
                {
                    count = 0;
                    lock (_serversLock)
                    {
                        foreach (IStatusSession a in _activeServers.Values)
                        {
                            a.Queue.Enqueue(null, Guid.Empty, null, MessageType.OutDisconnect);
                        }
                    }
                }
                count++;
            }

            // Shutdown goes through the same queue the worker drains, and Join blocks until Run
            // returns.
            if (_thread != null && _thread.IsAlive)
            {
                _queue.Enqueue(null, Guid.Empty, null, MessageType.Shutdown);
                _thread.Join();
                _thread = null;
            }
        }
    }
}
