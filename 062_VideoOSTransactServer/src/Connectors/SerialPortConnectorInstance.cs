/*
 * Reads raw bytes from one serial port on a background task and passes each chunk to the
 * transaction data receiver, reopening the port after failures with growing pauses. Init stores
 * the receiver and applies the settings. UpdateProperties converts the settings to a
 * ConnectionParameters object and restarts the reader: it cancels the current token source and
 * starts a new loop under a fresh one, while Close only cancels. A one-slot semaphore lets only
 * one loop hold a port at a time, so a new loop waits until the cancelled one has closed its port.
 * Errors are logged only on the first failure after a successful open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Common.Utilities;
using VideoOS.Transact.Server.Logging;

namespace VideoOS.Transact.Server.Connectors
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal partial class SerialPortConnectorInstance : ConnectorInstance
    {
        /// <summary>
        /// Backoff bounds: each failure doubles the wait before sleeping, so consecutive failures
        /// pause 2, 4, 8, 16, then 30 seconds, and 30 seconds from then on.
        /// </summary>
        private static readonly TimeSpan MinRetryWait = TimeSpan.FromSeconds(1);
        private static readonly TimeSpan MaxRetryWait = TimeSpan.FromSeconds(30);

        private readonly ILog _log;

        /// <summary>
        /// Held by a listening loop for its whole life, so a restarted loop cannot open the port
        /// until the previous loop has closed it.
        /// </summary>
        private readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Guards replacing or clearing _cancellationTokenSource, so concurrent restart and stop
        /// calls each cancel the source the other left in place.
        /// </summary>
        private readonly object _cancellationTokenLock = new object();

        private ITransactionDataReceiver _transactionDataReceiver;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Set to the port served by the loop that holds the gate; volatile so reads on other
        /// threads see the latest value.
        /// </summary>
        private volatile string _currentPortName;

        public SerialPortConnectorInstance(ILog log)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            _log = log;
        }

        public override void Init(ITransactionDataReceiver transactionDataReceiver, System.Collections.Generic.IEnumerable<ConnectorProperty> properties)
        {
            // Stored before the restart because the started task reads this field when it begins
            // running.
            _transactionDataReceiver = transactionDataReceiver;
            UpdateProperties(properties);
            _log.Debug(GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Initialized Serial Port connector instance");
        }

        public override void Close()
        {
            // Only signals cancellation; the loop closes the port and releases the gate on its own
            // thread afterwards.
            StopSerialPortReciever();
            _log.Debug(GetType().FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Closed Serial Port connector instance");
        }

        public override void UpdateProperties(System.Collections.Generic.IEnumerable<ConnectorProperty> properties)
        {
            // Null settings leave any running loop untouched.
            if (properties == null)
            {
                return;
            }

            ConnectionParameters connectionParameters = ExtractParameters(properties);
            RestartSerialPortReciever(connectionParameters);
        }

        /// <summary>
        /// The old loop is cancelled before the new one starts; both may exist briefly, but the new
        /// one blocks on the gate until the old one finishes.
        /// </summary>
        private void RestartSerialPortReciever(ConnectionParameters connectionParameters)
        {
            lock (_cancellationTokenLock)
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = new CancellationTokenSource();
                CancellationToken token = _cancellationTokenSource.Token;
                // Not awaited: the loop catches and logs its own errors, so callers return at
                // once.
                Task.Run(() => DoSerialPortListening(connectionParameters, _transactionDataReceiver, token));
            }
        }

        private void StopSerialPortReciever()
        {
            lock (_cancellationTokenLock)
            {
                _cancellationTokenSource?.Cancel();
                // Cleared so that a later restart does not cancel this source a second time.
                _cancellationTokenSource = null;
            }
        }

        private async Task DoSerialPortListening(ConnectionParameters parms, ITransactionDataReceiver dataReceiver, CancellationToken token)
        {
            try
            {
                // If cancellation comes while waiting, the gate was never taken and the exception
                // skips the inner finally, so Release runs only after a successful wait.
                await _gate.WaitAsync(token);
                SerialPort serialPort = null;
                Stream stream = null;
                try
                {
                    // One 2048-byte buffer is reused for every read, so a single read delivers at
                    // most that many bytes.
                    byte[] buffer = new byte[2048];
                    TimeSpan retryWait = MinRetryWait;
                    _currentPortName = parms.PortName;
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            // The port is opened lazily: on the first pass, and again after each
                            // failure has set serialPort back to null.
                            if (serialPort == null)
                            {
                                serialPort = CreateSerialPort(parms);
                                serialPort.Open();
                                stream = serialPort.BaseStream;
                                _log.Info(this, $"Serial Port Connector connected to {parms.PortName} with baud rate {parms.BaudRate}");
                                // A successful open resets the backoff, which also re-enables
                                // error logging for the next failure.
                                retryWait = MinRetryWait;
                            }

                            int bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length, token).WithCancellation(token);
                            // Zero bytes means the stream ended; throwing sends it through the
                            // same close, log and retry path as other errors.
                            if (bytesRead == 0)
                            {
                                throw new EndOfStreamException();
                            }

                            // The receiver gets its own array holding exactly the bytes read, e.g.
                            // 5 bytes go into a 5-byte array, because the next read overwrites
                            // buffer.
                            var data = new byte[bytesRead];
                            Array.Copy(buffer, data, bytesRead);
                            // Data read after cancellation is dropped, so a replaced loop delivers
                            // nothing more.
                            if (!token.IsCancellationRequested)
                            {
                                dataReceiver.WriteRawData(data);
                            }
                        }
                        catch (OperationCanceledException)
                        {
                            // Ignore cancel as the loop is cancelled
                        }
                        catch (Exception ex)
                        {
                            // retryWait still equals the minimum only on the first failure since
                            // the last open, so a port that keeps failing is logged once rather
                            // than on every retry.
                            if (FirstExceptionSinceSuccess(retryWait))
                            {
                                // The branches are tested in order, and EndOfStreamException
                                // derives from IOException, so its test must stay above the
                                // IOException test to keep its own message.
                                if (ex is UnauthorizedAccessException)
                                {
                                    _log.Error(this, string.Format("Access denied to serial port {0} while opening or reading", parms.PortName), ex);
                                }
                                else if (ex is InvalidOperationException)
                                {
                                    _log.Error(this, string.Format("Serial port {0} not opened correctly", parms.PortName), ex);
                                }
                                else if (ex is TimeoutException)
                                {
                                    _log.Error(this, string.Format("Timeout on serial port {0} while opening or reading", parms.PortName), ex);
                                }
                                else if (ex is EndOfStreamException)
                                {
                                    _log.Error(this, string.Format("End of stream on serial port {0}", parms.PortName), ex);
                                }
                                else if (ex is IOException)
                                {
                                    _log.Error(this, string.Format("IO error on serial port {0} while opening or reading", parms.PortName), ex);
                                }
                                else
                                {
                                    _log.Error(this, "Unexpected error in Serial port connector instance", ex);
                                }
                            }

                            // The failed port is closed and forgotten, so the next pass opens a
                            // fresh one.
                            CleanUpSerialPort(stream, serialPort);
                            serialPort = null;

                            retryWait = CalculateNewRetryWait(retryWait);
                            // If cancellation comes during this wait, the exception is thrown from
                            // the catch block, leaves the loop, runs the finally and lands in the
                            // outer catch.
                            await Task.Delay(retryWait, token);
                        }
                    }
                }
                finally
                {
                    // Runs on cancellation and on escaped errors alike, closing the port before
                    // freeing the gate for a waiting loop.
                    CleanUpSerialPort(stream, serialPort);
                    _gate.Release();
                    _log.Info(this, $"Serial Port Connector closed connection to {parms.PortName} with baud rate {parms.BaudRate}");
                }
            }
            catch (OperationCanceledException)
            {
                // Ignore cancel as the task is just finishing and no more work is to be done
            }
            catch (Exception ex)
            {
                // An error that reaches here ends this loop for good; only a later
                // UpdateProperties starts reading again.
                _log.Error(this, $"Unexpected error in Serial port connector instance on {parms.PortName}. Shutting it down.", ex);
            }
        }

        /// <summary>
        /// The stream is closed before its port; an IOException from either is logged at debug
        /// level and swallowed, while other exceptions propagate.
        /// </summary>
        private void CleanUpSerialPort(Stream stream, SerialPort serialPort)
        {
            try
            {
                stream?.Close();
                serialPort?.Close();
            }
            catch (IOException ex)
            {
                _log.Debug(this, "Unexpected error in Serial port connector when cleaning up resources", ex);
            }
        }

        /// <summary>
        /// Settings for one loop; each restart hands its own object to its own task.
        /// </summary>
        private class ConnectionParameters
        {
            public string PortName;
            public int BaudRate;
            public Parity Parity;
            public int DataBits;
            public StopBits StopBits;
            public Handshake Handshake;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "This is a factory method")]
        private static SerialPort CreateSerialPort(ConnectionParameters parms)
        {
            var serialPortInstance = new SerialPort(parms.PortName, parms.BaudRate, parms.Parity, parms.DataBits, parms.StopBits) { Handshake = parms.Handshake };
            // Both RTS handshake modes also turn DTR on; the other modes leave DtrEnable at its
            // default.
            if (serialPortInstance.Handshake == Handshake.RequestToSend || serialPortInstance.Handshake == Handshake.RequestToSendXOnXOff)
            {
                serialPortInstance.DtrEnable = true;
            }

            return serialPortInstance;
        }

        private static TimeSpan CalculateNewRetryWait(TimeSpan oldRetryWait)
        {
            // Doubles the wait and caps it, e.g. 16 s becomes 30 s rather than 32 s, and a capped
            // wait stays at 30 s.
            TimeSpan newRetryWait = oldRetryWait + oldRetryWait;
            if (newRetryWait > MaxRetryWait)
            {
                newRetryWait = MaxRetryWait;
            }

            return newRetryWait;
        }

        private static bool FirstExceptionSinceSuccess(TimeSpan retryWait)
        {
            // Each failure doubles retryWait before the next check, so only the first failure
            // after an open still sees the 1-second minimum.
            return retryWait == MinRetryWait;
        }
    }
}
