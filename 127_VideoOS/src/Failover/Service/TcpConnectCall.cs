/*
 * Tries to open a TCP connection to a host and port over IPv4 and IPv6 at the same time and hands
 * back the first usable socket, with IPv4 preferred. Connect starts both attempts, waits up to the
 * timeout for the two completion events, then decides the outcome under a lock it shares with the
 * completion callbacks. Attempts still pending at that point are marked canceled, so their
 * callbacks close the sockets when they finally run. The callbacks record success in flags and
 * then set their events. A second lock keeps them from setting an event after Dispose has closed
 * it.
 */
using System;
using System.Net.Sockets;
using System.Threading;

namespace VideoOS.Failover.Service
{
    /// <summary>
    /// Wrapper for calling Connect in a thread safe way that will time-out in case the host couldn't be found...
    /// </summary>
    internal class TcpConnectCall
    {
        /// <summary>
        /// Returns true with the connected socket. Otherwise it returns false with socket null.
        /// When both families have connected, the IPv4 socket is returned and the IPv6 socket is
        /// closed.
        /// </summary>
        public static bool Connect(out Socket socket, string host, int port, int timeoutMs)
        {
            TcpConnectCall connector = new TcpConnectCall();
            try
            {
                // initial options
                IAsyncResult connect4 = null;
                AsyncCallback connect4Callback = connector.ConnectedCallback4;
                IAsyncResult connect6 = null;
                AsyncCallback connect6Callback = connector.ConnectedCallback6;

                // If creating the socket or calling BeginConnect throws, that address family is
                // dropped by nulling its socket, so the checks after the wait skip it.
                if (Socket.OSSupportsIPv4)
                {
                    try
                    {
                        connector._socket4 = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        // this call returns immediately, connection attempt is in progress
                        connect4 = connector._socket4.BeginConnect(host, port, connect4Callback, connector._socket4);
                    }
                    catch
                    {
                        connector._socket4 = null;
                    }
                }
                if (Socket.OSSupportsIPv6)
                {
                    try
                    {
                        connector._socket6 = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                        // this call returns immediately, connection attempt is in progress
                        connect6 = connector._socket6.BeginConnect(host, port, connect6Callback, connector._socket6);
                    }
                    catch
                    {
                        connector._socket6 = null;
                    }
                }

                WaitHandle[] handles = new[] { connector._connectCallbackCompleted4, connector._connectCallbackCompleted6 };
                // Returns once both callbacks have signaled or timeoutMs has elapsed; the return
                // value is ignored because the connected flags alone decide the result.
                WaitHandle.WaitAll(handles, timeoutMs, false);

                // Holding the shared lock freezes the callbacks' flags while the result is chosen;
                // an attempt whose IAsyncResult is not yet complete gets its cancel flag set here.
                lock (connector._connectSyncRoot)
                {
                    if (connector._socket4 != null && !connect4.AsyncWaitHandle.WaitOne(0, false))
                        // canceled, i.e. we did not receive the notification of the BeginConnect call
                        connector.CancelConnect4();
                    if (connector._socket6 != null && !connect6.AsyncWaitHandle.WaitOne(0, false))
                        // canceled, i.e. we did not receive the notification of the BeginConnect call
                        connector.CancelConnect6();

                    if (connector._isConnected4)
                    {
                        socket = connector._socket4;
                        connector.CancelConnect6();
                        return true;
                    }
                    if (connector._isConnected6)
                    {
                        socket = connector._socket6;
                        connector.CancelConnect4();
                        return true;
                    }
                }

                socket = null;
                return false;
            }
            finally
            {
                // Runs on every path, including early returns; callbacks that arrive later find
                // the events null and skip signaling.
                connector.Dispose();
            }
        }

        /// <summary>
        /// Guards the sockets and the connected and cancel flags, which Connect and both callbacks
        /// share.
        /// </summary>
        private object _connectSyncRoot = new object();

        private Socket _socket4;
        private Socket _socket6;
        private bool _isConnected4;
        private bool _isConnected6;
        private bool _cancelConnect4;
        private bool _cancelConnect6;
        /// <summary>
        /// Separate from the connect lock so Dispose and a late callback cannot race on the
        /// completion events.
        /// </summary>
        private object _disposingSyncRoot = new object();
        private AutoResetEvent _connectCallbackCompleted4 = new AutoResetEvent(false);
        private AutoResetEvent _connectCallbackCompleted6 = new AutoResetEvent(false);

        private TcpConnectCall()
        {
        }

        /// <summary>
        /// The events are nulled, not just closed, because callbacks test them for null under the
        /// same lock before calling Set.
        /// </summary>
        private void Dispose()
        {
            lock (_disposingSyncRoot)
            {
                _connectCallbackCompleted4.Close();
                _connectCallbackCompleted4 = null;
                _connectCallbackCompleted6.Close();
                _connectCallbackCompleted6 = null;
            }
        }

        /// <summary>
        /// Closes the socket only if it already connected; for a still-pending attempt the flag
        /// makes the callback close it instead.
        /// </summary>
        private void CancelConnect4()
        {
            if (_isConnected4)
            {
                _socket4.Close();
                _isConnected4 = false;
            }

            _cancelConnect4 = true;
        }

        private void CancelConnect6()
        {
            if (_isConnected6)
            {
                _socket6.Close();
                _isConnected6 = false;
            }

            _cancelConnect6 = true;
        }

        /// <summary>
        /// Invoked when the IPv4 BeginConnect completes. EndConnect runs only if the socket reports
        /// Connected, and any exception is swallowed so that a failure just leaves _isConnected4
        /// false.
        /// </summary>
        private void ConnectedCallback4(IAsyncResult result)
        {
            lock (_connectSyncRoot)
            {
                try
                {
                    if (_socket4.Connected)
                    {
                        _socket4.EndConnect(result);
                        _isConnected4 = true;
                    }
                }
                catch
                {
                }

                // Canceled by Connect after the timeout, so the socket is closed even if it has
                // just connected; a socket that failed to connect is closed as well.
                if (_cancelConnect4 || !_isConnected4)
                {
                    _socket4.Close();
                    _isConnected4 = false;
                }
            }

            // Signals Connect's wait only while the event still exists.
            lock (_disposingSyncRoot)
            {
                if (_connectCallbackCompleted4 != null)
                    _connectCallbackCompleted4.Set();
            }
        }

        /// <summary>
        /// IPv6 counterpart of ConnectedCallback4, using the IPv6 socket, flags and event.
        /// </summary>
        private void ConnectedCallback6(IAsyncResult result)
        {
            lock (_connectSyncRoot)
            {
                try
                {
                    if (_socket6.Connected)
                    {
                        _socket6.EndConnect(result);
                        _isConnected6 = true;
                    }
                }
                catch
                {
                }

                // Canceled by Connect, so the socket is closed even if it has just connected;
                // a socket that failed to connect is closed as well.
                if (_cancelConnect6 || !_isConnected6)
                {
                    _socket6.Close();
                    _isConnected6 = false;
                }
            }

            lock (_disposingSyncRoot)
            {
                if (_connectCallbackCompleted6 != null)
                    _connectCallbackCompleted6.Set();
            }
        }
    }
}
