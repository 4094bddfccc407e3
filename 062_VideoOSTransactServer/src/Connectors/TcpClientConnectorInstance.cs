/*
 * Connects to a configured host and port over TCP on a background task and passes each chunk of
 * received bytes, as its own copy, to the transaction data receiver. Restarting cancels the
 * running receiver task and starts a new one, and a one-slot semaphore makes the new task wait
 * until the old one has left its loop. Socket and IO failures are retried with a delay that
 * doubles up to a cap. A timer checks, after each minute without data, that the OS still lists the
 * connection as established, and restarts the receiver if it does not. Close cancels the current
 * token and clears it, which also stops timer-driven restarts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Common.Utilities;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Connectors
{
    /// <summary>
    /// Provides methods for creating TCP Client connections and processing transaction data.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Resources are cleaned up elsewhere")]
    internal partial class TcpClientConnectorInstance : ConnectorInstance
    {
        /// <summary>
        /// Bounds of the reconnect backoff; MinRetryWait also marks that no failure has occurred
        /// since the last successful connect.
        /// </summary>
        private static readonly TimeSpan MinRetryWait = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan MaxRetryWait = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Milliseconds (60 s), used both as due time and period of the verification timer.
        /// </summary>
        private const int VerifyConnectionInterval = 60000;
        private readonly ILog _log;

        /// <summary>
        /// These fields are read by DoRestartSocketReceiver, so they must be set before any restart
        /// and are only replaced under _cancellationTokenLock.
        /// </summary>
        private ITransactionDataReceiver _transactionDataReceiver;
        private CancellationTokenSource _cancellationTokenSource;
        private string _host;
        private int _port;

        /// <summary>
        /// Only one SocketReceiver may run its connect/read loop at a time; a newly started task
        /// waits here until the previous one releases in its finally block.
        /// </summary>
        private readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Serializes restarts and Close, which can come from the configuration caller and from the
        /// timer thread, so the token source is swapped as one step.
        /// </summary>
        private readonly object _cancellationTokenLock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="TcpClientConnectorInstance"/> class.
        /// </summary>
        /// <param name="log">The log used.</param>
        public TcpClientConnectorInstance(ILog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }
            _log = log;
        }

        #region ConnectorInstance overrides

        /// <summary>
        /// Initializes the connector instance object.
        /// </summary>
        /// <param name="transactionDataReceiver">Receiver of transaction data.</param>
        /// <param name="properties">Connector properties.</param>
        public override void Init(ITransactionDataReceiver transactionDataReceiver, IEnumerable<ConnectorProperty> properties)
        {
            // DoRestartSocketReceiver passes this field to each new receiver task, so it is stored
            // before the properties are applied.
            _transactionDataReceiver = transactionDataReceiver;
            UpdateProperties(properties);

            _log.Debug(GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                "Initialized TCP Client connector instance");
        }

        /// <summary>
        /// Closes the connector instance object and releases any resources held by it.
        /// </summary>
        public override void Close()
        {
            // Only signals cancellation; it does not wait, and the task's finally block disposes
            // the timer and closes the socket.
            CloseSocketReceiver();

            _log.Debug(GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                "Closed TCP Client connector instance");
        }

        #endregion

        #region Helper methods

        private void RestartSocketReceiver(string host, int port)
        {
            lock (_cancellationTokenLock)
            {
                _host = host;
                _port = port;
                DoRestartSocketReceiver();
            }
        }

        private void RestartSocketReceiver()
        {
            lock (_cancellationTokenLock)
            {
                // A null source means the instance was closed or never started, so a late
                // verification callback cannot revive the connection.
                if (_cancellationTokenSource == null) return;
                DoRestartSocketReceiver();
            }
        }

        private void DoRestartSocketReceiver()
        {
            // Cancelling first lets the old task exit at its next awaited call and release the
            // gate that the new task is waiting on.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource = new CancellationTokenSource();
            Task.Run(() => SocketReceiver(_host, _port, _transactionDataReceiver, _cancellationTokenSource.Token));
        }

        private void CloseSocketReceiver()
        {
            lock (_cancellationTokenLock)
            {
                _cancellationTokenSource?.Cancel();
                // Null marks the closed state checked by the parameterless restart.
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Continuously listens for data on TCP connection until an exception is thrown or
        /// code is signalled through cancellationToken to stop it.
        /// </summary>
        /// <param name="host">Host name to connect to.</param>
        /// <param name="port">Port number to connect to.</param>
        /// <param name="dataReceiver">Receiver of raw transaction data.</param>
        /// <param name="token">Object used for signalling thread is to stop.</param>
        private async Task SocketReceiver(string host, int port, ITransactionDataReceiver dataReceiver, CancellationToken token)
        {
            try
            {
                // If cancelled while waiting, the exception goes to the outer catch and skips the
                // finally that releases, which is correct because the gate was never taken.
                await _gate.WaitAsync(token);

                TcpClient tcpClient = null;
                NetworkStream networkStream = null;
                Timer verifyTimer = null;

                try
                {
                    // Reused for every read, which is why each read is copied into an exact-size
                    // array before delivery.
                    byte[] buffer = new byte[2048];
                    var retryWait = MinRetryWait;

                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            // A null client means a connect is needed: on the first pass and after
                            // a failure cleaned it up.
                            if (tcpClient == null)
                            {
                                tcpClient = new TcpClient();
                                await tcpClient.ConnectAsync(host, port);
                                EnableTcpKeepAlive(tcpClient);
                                networkStream = tcpClient.GetStream();

                                _log.Info(this, string.Format("TCP Client Connector connected to {0}:{1}", host, port));

                                // A successful connect resets the backoff, so the next failure is
                                // logged again.
                                retryWait = MinRetryWait;

                                // The remote endpoint is handed to VerifyConnection as timer state
                                // for matching against the OS connection table.
                                verifyTimer = new Timer(VerifyConnection, tcpClient.Client.RemoteEndPoint, VerifyConnectionInterval, VerifyConnectionInterval);
                            }

                            // Cancellation surfaces as OperationCanceledException, swallowed by
                            // the first catch, after which the loop condition ends the loop.
                            int bytesRead = await networkStream.ReadAsync(buffer, 0, buffer.Length, token).WithCancellation(token);

                            if (bytesRead > 0)
                            {
                                // Each received chunk pushes the next verification check a full
                                // interval later, so the check only runs after 60 s of silence.
                                verifyTimer.Change(VerifyConnectionInterval, VerifyConnectionInterval);
                                byte[] copy = new byte[bytesRead];
                                Array.Copy(buffer, copy, bytesRead);
                                // Data read just as cancellation arrived is dropped rather than
                                // delivered.
                                if (!token.IsCancellationRequested)
                                    dataReceiver.WriteRawData(copy);
                            }
                            else
                            {
                                // Zero bytes means the remote end closed the connection.
                                throw new System.IO.IOException("Connection closed by remote host.");
                            }
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        catch (Exception ex)
                        {
                            // Stops verification while disconnected or waiting to retry.
                            verifyTimer?.Change(-1, -1);

                            // Socket and IO errors back off before reconnecting; any other
                            // exception is logged every time and reconnects without delay.
                            if (ex is System.Net.Sockets.SocketException || ex is System.IO.IOException)
                            {
                                // Logs only the first failure of a run; later failures stay silent
                                // until a connect succeeds.
                                if (FirstExceptionSinceSuccess(retryWait))
                                {
                                    _log.Error(this, string.Format("TCP Client connector connection failed to {0}:{1}. {2}: {3}", host, port,
                                        ex.GetType(), ex.Message));
                                }
                                retryWait = CalculateNewRetryWait(retryWait);
                                // Delays grow 2, 4, 8, 16, 30, 30 s; if cancelled, the delay
                                // throws out of this catch block, skipping the cleanup below, and
                                // the finally closes the socket instead.
                                await Task.Delay(retryWait, token);
                            }
                            else
                            {
                                _log.Error(this, string.Format("Unexpected error in TCP Client connector instance to {0}:{1}", host, port), ex);
                            }

                            CleanupTcpClient(networkStream, tcpClient);
                            tcpClient = null;
                        }
                    }
                }
                finally
                {
                    // Dispose with a wait handle signals once any callback already running has
                    // finished, so waiting here keeps VerifyConnection from running after this
                    // task ends.
                    if (verifyTimer != null)
                    {
                        using (var waitHandle = new EventWaitHandle(false, EventResetMode.AutoReset))
                        {
                            verifyTimer.Dispose(waitHandle);
                            waitHandle.WaitOne();
                        }
                    }

                    // Released before the socket is closed, so a waiting receiver may start
                    // connecting while this one finishes cleanup.
                    _gate.Release();

                    CleanupTcpClient(networkStream, tcpClient);

                    _log.Info(this, string.Format("TCP Client connector closed connection to {0}:{1}", host, port));
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                _log.Error(this, string.Format("Unexpected error in TCP Client connector instance to {0}:{1}. Shutting it down.", host, port), ex);
            }
        }

        private void VerifyConnection(object state)
        {
            // Verification is skipped when the endpoint is not an IPEndPoint.
            if (!(state is IPEndPoint endPoint)) return;

            var properties = IPGlobalProperties.GetIPGlobalProperties();
            var tcpConnectionInformation = properties?.GetActiveTcpConnections();
            if (tcpConnectionInformation == null) return;

            // Any established connection on the machine to the same remote address and port counts
            // as alive.
            var exists = tcpConnectionInformation.Any(c =>
                             c.RemoteEndPoint.Address.Equals(endPoint.Address) &&
                             c.RemoteEndPoint.Port == endPoint.Port &&
                             c.State == TcpState.Established);

            if (exists) return;

            _log.Error(this, string.Format(CultureInfo.InvariantCulture, "TCP Client connection to {0} is broken. Trying to reconnect...", endPoint));
            // Does nothing if Close has already cleared the token source.
            RestartSocketReceiver();
        }

        private static void EnableTcpKeepAlive(TcpClient tcpClient)
        {
            //On/off Starttime(10000) Interval(1000)
            var windowsTcpKeepAliveDefaults = new byte[3 * sizeof(uint)];
            BitConverter.GetBytes(1u).CopyTo(windowsTcpKeepAliveDefaults, 0);
            BitConverter.GetBytes(10000u).CopyTo(windowsTcpKeepAliveDefaults, 1 * sizeof(uint));
            BitConverter.GetBytes(1000u).CopyTo(windowsTcpKeepAliveDefaults, 2 * sizeof(uint));
            // KeepAliveValues is a Windows socket control; the three values are written in
            // on/idle-time/interval order, each as a 4-byte unsigned integer.
            tcpClient.Client.IOControl(IOControlCode.KeepAliveValues, windowsTcpKeepAliveDefaults, null);
        }

        private static void CleanupTcpClient(NetworkStream networkStream, TcpClient tcpClient)
        {
            // Both arguments may be null, so this works after a connect that failed part-way.
            networkStream?.Close();
            tcpClient?.Close();
        }

        private static TimeSpan CalculateNewRetryWait(TimeSpan oldRetryWait)
        {
            // Doubles the wait and caps it, for example 16 s becomes 32 s, capped to 30 s.
            var newRetryWait = oldRetryWait + oldRetryWait;
            if (newRetryWait > MaxRetryWait)
            {
                newRetryWait = MaxRetryWait;
            }
            return newRetryWait;
        }

        private static bool FirstExceptionSinceSuccess(TimeSpan retryWait)
        {
            // Holds only while retryWait is still at its reset value, that is, before any doubling
            // since the last successful connect.
            return retryWait == MinRetryWait;
        }

        #endregion
    }
}
