/*
 * Runs a background worker that drains a shared message queue. Incoming session events become
 * state changes on the server controller, and outgoing connect and disconnect requests create or
 * signal enterprise sessions, which are kept in a map keyed by server id. Start must be called to
 * launch the worker. Other components post messages through Queue, and each session receives the
 * same queue so it can report back. Close blocks further outgoing work, keeps asking every active
 * session to disconnect until InDisconnected messages have emptied the map, then posts Shutdown
 * and joins the thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

using VideoOS.Central.Util;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    public class EnterprisePacketHandler : IPacketHandler
    {
        private Thread _thread;
        /// <summary>
        /// Single inbox for the worker; it is also handed to every session's Connect, so sessions
        /// post their In* messages here.
        /// </summary>
        private readonly XQueue _queue = new XQueue();
        /// <summary>
        /// Guards _activeServers, which the worker changes while Close and GetEnterpriseSession
        /// read it from other threads.
        /// </summary>
        private readonly object _serversLock = new object();
        private readonly ServerController _serverController;
        private readonly ServerRegisteredServices _serverRegisteredServices;
        private Dictionary<Guid, IEnterpriseSession> _activeServers;
        /// <summary>
        /// Set to false only by Close on another thread; volatile so the worker sees the change and
        /// starts ignoring OutConnect and OutDisconnect.
        /// </summary>
        private volatile bool _acceptOutgoingMessages = true;

        public EnterprisePacketHandler(ServerController serverController, ServerRegisteredServices serverRegisteredServices)
        {
            _serverController = serverController;
            _serverRegisteredServices = serverRegisteredServices;
            _activeServers = new Dictionary<Guid, IEnterpriseSession>();
        }

        public void Start()
        {
            _thread = new Thread(Run, ThreadConstants.DefaultThreadStackSize);
            _thread.Name = "EnterprisePacketHandler";
            _thread.Start();
        }

        private void Run()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        // Handles everything queued, then sleeps 100 ms at the bottom of the outer
                        // loop, so a new message may wait up to about that long.
                        while (_queue.Count() > 0)
                        {
                            var message = _queue.Dequeue();
                            switch (message.MessageId)
                            {
                                case MessageType.InAlive:
                                    _serverController.SetAlive(message.ServerId);
                                    break;
                                case MessageType.InConnected:
                                    _serverController.SetState(message.ServerId, ServerSessionInfo.SessionState.open);
                                    break;
                                case MessageType.InDisconnect:
                                    _serverController.SetState(message.ServerId, ServerSessionInfo.SessionState.closing);
                                    break;
                                case MessageType.InDisconnected:
                                    // Removing under the lock is what lets Close's polling loop
                                    // see the count fall and finish.
                                    lock (_serversLock)
                                    {
                                        _activeServers.Remove(message.ServerId);
                                    }
                                    _serverController.SetState(message.ServerId, ServerSessionInfo.SessionState.closed);
                                    break;
                                case MessageType.OutConnect:
                                    if (_acceptOutgoingMessages)
                                    {
                                        // The controller's stored session info supplies the server
                                        // type that decides which session class is built.
                                        var info = _serverController.GetServerSessionInfo(message.ServerId); // get ServerType out
                                        var configHost = (ConfigHost)message.Parameter;
                                        bool isConnected = false;
                                        IEnterpriseSession enterpriseSession;

                                        if (info.Type == ConfigHost.ServerType.XPERecorder)
                                        {
                                            enterpriseSession = new EnterpriseSessionRecorder(message.ServerId);
                                            isConnected = enterpriseSession.Connect(configHost, _queue);
                                        }
                                        else
                                        {
                                            // A host whose parent config exists and is an XPServer
                                            // gets a corporate slave session; a missing parent or
                                            // any other parent type gets a plain server session.
                                            var parentConfig = ServerConfigManager.Instance.GetConfigHost(configHost.GuidParent);
                                            if (parentConfig != (ConfigHost)null)
                                            {
                                                //This is a central slave server of a otherserver
                                                if (parentConfig.Type.Equals(ConfigHost.ServerType.XPServer))
                                                {
                                                    enterpriseSession = new EnterpriseCorporateSlaveSessionServer(_serverRegisteredServices, info, message.ServerId);
                                                }
                                                else
                                                {
                                                    enterpriseSession = new EnterpriseSessionServer(_serverRegisteredServices, info, message.ServerId);
                                                }
                                            }
                                            else
                                            {
                                                enterpriseSession = new EnterpriseSessionServer(_serverRegisteredServices, info, message.ServerId);
                                            }

                                            isConnected = enterpriseSession.Connect(configHost, _queue);
                                        }

                                        if (isConnected)
                                        {
                                            lock (_serversLock)
                                            {
                                                // A second successful connect for the same id
                                                // replaces the earlier session instead of letting
                                                // Add throw on a duplicate key.
                                                if (_activeServers.ContainsKey(message.ServerId))
                                                {
                                                    _activeServers[message.ServerId] = enterpriseSession;
                                                }
                                                else
                                                {
                                                    _activeServers.Add(message.ServerId, enterpriseSession);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Log.Debug("EnterprisePacketHandler", string.Format(CultureInfo.InvariantCulture, "Could not connect to: {0}", message.Address));
                                            // A failed connect marks the server closed and stores
                                            // no session.
                                            _serverController.SetState(message.ServerId, ServerSessionInfo.SessionState.closed);
                                        }
                                    }
                                    break;
                                case MessageType.OutDisconnect:
                                    if (_acceptOutgoingMessages)
                                    {
                                        // Forwards the request to the session's own queue along
                                        // with this handler's queue; an id with no session is
                                        // ignored.
                                        if (_activeServers.TryGetValue(message.ServerId, out IEnterpriseSession enterpriseSession))
                                        {
                                            enterpriseSession.Queue.Enqueue(_queue, message.ServerId, null, message.MessageId, null, null);
                                        }
                                    }
                                    break;
                                case MessageType.Shutdown:
                                    // Ends the thread; anything still queued behind Shutdown is
                                    // not handled.
                                    return;

                                // Data messages are accepted but produce no action here.
                                case MessageType.InData:
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        // Only the current drain pass is abandoned; the message that threw was
                        // already dequeued and is dropped, and the loop continues after the sleep.
                        Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Exception in EnterprisePacketHandler with message: {0}", x.Message));
                    }
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Reached only if something outside the inner try throws, which ends the worker
                // thread.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Exception in EnterprisePacketHandler with message: {0} and stacktrace:\n{1}", ex.Message, ex.StackTrace), ex);
            }
        }

        public XQueue Queue
        {
            get { return _queue; }
        }

        public IStatusSession GetStatusSession(Guid id)
        {
            return null;
        }

        /// <summary>
        /// Returns null when no session is stored for the id.
        /// </summary>
        public IEnterpriseSession GetEnterpriseSession(Guid id)
        {
            lock (_serversLock)
            {
                _activeServers.TryGetValue(id, out IEnterpriseSession enterpriseSession);
                return enterpriseSession;
            }
        }

        public void Close()
        {
            // Incoming messages are still handled after this, so InDisconnected can still empty
            // the map while outgoing requests are ignored.
            _acceptOutgoingMessages = false;

            int serverCount = 0;
            int round;
            lock (_serversLock)
            {
                // Each session's disconnect request goes straight onto that session's queue, with
                // no reply queue and an empty id.
                foreach (var session in _activeServers.Values)
                    session.Queue.Enqueue(null, Guid.Empty, null, MessageType.OutDisconnect, null, null);
                serverCount = _activeServers.Count;
            }

            round = 0;
            // Polls every 100 ms with no upper limit, until every session has reported
            // disconnected.
            while (serverCount > 0)
            {
                Thread.Sleep(100);
                lock (_serversLock)
                {
                    serverCount = _activeServers.Count;
                }
                // Trace: round is checked before it is incremented, so the first resend happens
                // after 11 sleeps (about 1.1 s), and later resends come every 10 sleeps (about 1.0
                // s).
                if (round == 10)  // wait 10 x 0.1 sec and then try disconnect again
                {
                    round = 0;
                    lock (_serversLock)
                    {
                        foreach (var session in _activeServers.Values)
                            session.Queue.Enqueue(null, Guid.Empty, null, MessageType.OutDisconnect, null, null);
                    }
                }
                round++;
            }

            // Shutdown is posted only if the worker was started and is still running; Join then
            // blocks until Run returns.
            if (_thread != null && _thread.IsAlive)
            {
                _queue.Enqueue(null, Guid.Empty, null, MessageType.Shutdown, null, null);
                _thread.Join();
                _thread = null;
            }
        }
    }
}
