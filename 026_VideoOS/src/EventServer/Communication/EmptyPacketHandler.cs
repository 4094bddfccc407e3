/*
 * Drains a shared queue of session messages on a background thread so that servers are registered
 * or closed without any further packet processing. Senders add messages through Queue. Run takes
 * them off and updates the server controller: a create request sets the server to Registered with
 * the largest possible alive interval, and a close request sets it to Closed. Start must run
 * before anything is taken off the queue. Close sets a volatile flag and blocks until the thread
 * ends.
 */
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Common.Domain;
using System;
using System.Globalization;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;

namespace VideoOS.EventServer.Communication
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class EmptyPacketHandler : IPacketHandler
    {
        /// <summary>
        /// Every state change in Run goes to this controller, which the constructor sets once.
        /// </summary>
        private IServerController _serverController = null;
        private XQueue _queue = null;

        /// <summary>
        /// Constructor of PacketHandler.
        /// </summary>
        public EmptyPacketHandler(IServerController serverController)
        {
            _serverController = serverController;
            // The queue exists from construction, so messages can be added before Start and are
            // handled once the thread runs.
            _queue = new XQueue();
        }

        #region Thread support
        private Thread _thread;
        /// <summary>
        /// Volatile so the worker thread sees the write from Close without a lock; Run checks it
        /// only between drain passes.
        /// </summary>
        private volatile bool _close;

        /// <summary>
        /// Worker loop: it empties the queue completely, sleeps, and repeats until _close is set.
        /// </summary>
        private void Run()
        {
            try
            {
                while (!_close)
                {

                    // The inner loop runs until the queue is empty before _close is checked again,
                    // so Close also waits for every queued message to be handled.
                    while (_queue.Count() > 0)
                    {
                        // Handle the request...
                        Msg msg = _queue.Dequeue();
                        // Messages with any other MessageId are dequeued and dropped without
                        // effect.
                        switch (msg.MessageId)
                        {
                            case MessageType.SessionCreateRequest:
                                {
                                    _serverController.SetState(msg.ServerId, Common.Infrastructure.Communication.Data.ServerSessionInfo.SessionState.Registered);
                                    // 0x7FFFFFFF is int.MaxValue, the largest alive interval the
                                    // int parameter can hold.
                                    _serverController.SetAliveInterval(msg.ServerId, 0x7FFFFFFF);
                                    break;
                                }
                            case MessageType.SessionCloseRequest:
                                _serverController.SetState(msg.ServerId, Common.Infrastructure.Communication.Data.ServerSessionInfo.SessionState.Closed);
                                break;
                        }
                    }

                    // Polling pause: a message that arrives while the queue is empty waits up to
                    // about 100 ms.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop, so the thread exits after logging and no more
                // messages are handled until Start is called again.
                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Exception in EmptyPacketHandler with message: {0}", ExceptionTools.GetInnerMessage(ex)), ex);
            }
        }

        /// <summary>
        /// Wait queue
        /// </summary>
        public XQueue Queue
        {
            get { return _queue; }
        }

        /// <summary>
        /// Get statussession, not available for Event Server
        /// </summary>
        public IStatusSession GetStatusSession(Guid id)
        {
            // Throws for every id; this handler keeps no status sessions.
            throw new NotImplementedException("This method is not implemented in this class");
        }

        /// <summary>
        /// Starts the PacketHandler when/if it's closed.
        /// </summary>
        public void Start()
        {
            // Clearing the flag first lets a handler that was closed run again on a new thread.
            _close = false;
            _thread = new Thread(new ThreadStart(Run), ThreadConstants.DefaultThreadStackSize);
            _thread.Name = "EmptyPacketHandler";
            _thread.Start();
        }

        /// <summary>
        /// Closes the running PacketHandler thread. 
        /// The method blocks until the thread is finished.
        /// </summary>
        public void Close()
        {
            // If the thread was never started or has already died, nothing happens and the flag is
            // left as it is.
            if (_thread != null && _thread.IsAlive)
            {
                _close = true;
                // Blocks until Run sees the flag, which can take up to one 100 ms sleep plus the
                // time to drain the remaining queue.
                _thread.Join();
                _thread = null;
            }
        }
        #endregion

    }
}
