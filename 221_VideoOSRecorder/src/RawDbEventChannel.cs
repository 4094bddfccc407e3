using Microsoft.Extensions.Logging;
using System;
using System.Threading;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// DatabaseEventArgs, event arguments that strores a recieved IEvent.
    /// </summary>
    internal sealed class DatabaseEventArgs : EventArgs
    {
        /// <summary>
        /// DatabaseEventArgs constructor.
        /// </summary>
        /// <param name="event">The IEvent object.</param>
        public DatabaseEventArgs(IEvent @event)
        {
            Event = @event;
        }

        /// <summary>
        /// Gets or sets the IEvent object.
        /// </summary>
        public IEvent Event { get; set; }
    }

    /// <summary>
    /// RawDbEventChannel representing an open channel to the mediadatabase for listening for events in the database.
    /// </summary>
    internal sealed class RawDbEventChannel
    {
        /// <summary>
        /// Event that is triggered on a recieved IEvent.
        /// </summary>
        public event EventHandler<DatabaseEventArgs> EventReceived;

        private IMediaDbFactory _mediaDbFactory;
        private IConnectionAttributes _connectionAttributes;
        private Thread _eventThread;
        private Microsoft.Extensions.Logging.ILogger _logger;
        private volatile bool _isClosing;
        private readonly UInt32 _getEventTimeOutMilliseconds;
        private readonly UInt32 _queueSize;

        /// <summary>
        /// RawDbEventChannel constructor.
        /// </summary>
        /// <param name="mediaDbFactory">MediaDatabase object for method calls.</param>
        /// <param name="connectionAttributes">The connection attributes for the channel.</param>
        /// <param name="logger">Logger object for logging.</param>
        /// <param name="getEventTimeoutMs">The timeout for receiving events in database.</param>
        /// <param name="queueSize">The size of the queue before events are flushed.</param>
        public RawDbEventChannel(IMediaDbFactory mediaDbFactory, IConnectionAttributes connectionAttributes, Microsoft.Extensions.Logging.ILogger logger, UInt32 getEventTimeoutMs, UInt32 queueSize)
        {
            _getEventTimeOutMilliseconds = getEventTimeoutMs;
            _mediaDbFactory = mediaDbFactory;
            _connectionAttributes = connectionAttributes;
            _logger = logger;
            _queueSize = queueSize;
        }

        /// <summary>
        /// Open and start a channel for listening in to changes in the database.
        /// </summary>
        public void Open()
        {
            if (_isClosing)
                throw new InvalidOperationException("Called start on event thread while it is shutting down");
            _eventThread = new Thread(EventThreadFunction)
            {
                IsBackground = true,
                Name = "RawDbEventChannel-EventListener"
            };
            _eventThread.Start();
        }

        /// <summary>
        /// Signals shutdown close to preserve timeouts.
        /// </summary>
        public void SignalClose()
        {
            _isClosing = true;
        }

        /// <summary>
        /// Close the channel to the mediadatabase.
        /// </summary>
        public void Close()
        {
            _isClosing = true;
            if (_eventThread != null)
            {
                DateTime timeStart = DateTime.UtcNow;

                _logger.LogInformation("Waiting for event thread to be released");

                // Blocks until the thread exits and logs a warning each minute. It only returns
                // after the current GetEvent times out or returns.
                while (!_eventThread.Join(TimeSpan.FromMinutes(1)))
                {
                    _logger.LogWarning("Waiting for event thread to be released. Time elapsed : {0}", DateTime.UtcNow - timeStart);
                }

                DateTime timeEnd = DateTime.UtcNow;

                TimeSpan elapsedTime = timeEnd - timeStart;
                _logger.LogInformation("RawDbEventChannel thread released ({0})", elapsedTime);
            }
        }

        private void OnEventReceived(DatabaseEventArgs e)
        {
            EventReceived?.Invoke(this, e);
        }

        /// <summary>
        /// Reconnects forever until closing. Failed client or connection creation retries after 1
        /// s. A DatabaseException drops both, and they are rebuilt on the next pass.
        /// </summary>
        private void EventThreadFunction()
        {
            IConnection connection = null;
            IClient client = null;
            while (!_isClosing)
            {
                if (client == null)
                {
                    client = CreateClient();
                    if (client == null)
                    {
                        Thread.Sleep(1000);
                        // Ensure that calls does not return immediately if we are stuck in a loop.
                        continue;
                    }
                }
                if (connection == null)
                {
                    connection = CreateConnection(client);
                    if (connection == null)
                    {
                        Thread.Sleep(1000);
                        // Ensure that calls does not return immediately if we are stuck in a loop.
                        continue;
                    }
                }

                IEvent dbEvent = null;
                try
                {
                    dbEvent = connection.GetEvent(_getEventTimeOutMilliseconds);
                }
                catch (DatabaseException)
                {
                    client.Disconnect(connection);
                    client.Close();
                    client = null;
                    connection = null;
                }
                if (dbEvent != null && dbEvent.EventType != IEvent.Type.EVENT_TYPE_TIMEOUT)
                {
                    // Termination from the database ends the loop even if Close was never called.
                    if (dbEvent.EventType == IEvent.Type.EVENT_TYPE_TERMINATION)
                    {
                        _logger.LogInformation("RawDbEventChannel received TERMINATION_EVENT from the media database.");
                        break;
                    }

                    if (_isClosing)
                        break;
                    try
                    {
                        OnEventReceived(new DatabaseEventArgs(dbEvent));
                    }
                    catch (OutOfMemoryException)
                    {
                        // Handler exceptions are logged so one bad subscriber can't kill the
                        // listener. Out-of-memory errors are rethrown instead.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError("RawDbEventChannel thread {0}", ex);
                    }
                }
            }
            # region Eventthread shutdown
            if (client != null)
            {
                // The client is closed without disconnecting the connection and without Dispose.
                client.Close();
            }
            #endregion
        }

        private IConnection CreateConnection(IClient client)
        {
            IConnection connection = null;
            try
            {
                if (!_isClosing)
                {
                    connection = client.Connect(_connectionAttributes);
                    // If listening fails, the half-made connection is disconnected and null is
                    // returned, so the loop retries after 1 s.
                    connection.StartListeningForEvents(_queueSize);
                }
            }
            catch (DatabaseException)
            {
                if (connection != null)
                {
                    client.Disconnect(connection);
                    connection = null;
                }
            }
            return connection;
        }

        private IClient CreateClient()
        {
            IClient client = null;
            try
            {
                client = _mediaDbFactory.CreateClient();
                client.Open();
            }
            catch (DatabaseException)
            {
                if (client != null)
                {
                    client.Close();
                    client = null;
                }
            }
            return client;
        }
    }
}
