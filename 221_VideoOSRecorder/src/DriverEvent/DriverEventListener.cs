/*
 * Receives driver events as UDP datagrams and forwards each parsed event fragment to the event
 * data processor. Start binds a socket starting at the configured port, moving to the next port
 * and writing it back to the configuration while the port is taken. It then runs a background
 * thread that loops through receive, UTF-8 decoding, event parsing, source parsing and
 * ProcessEventData. Stop sets the stop flag, then closes the socket to unblock the pending
 * receive.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using VideoOS.IO.Drivers;

namespace VideoOS.Recorder.DriverEvent
{
    internal sealed class DriverEventListener
    {
        /// <summary>
        /// Static, so all instances log through one logger.
        /// </summary>
        public readonly static ILogger Logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("DriverEventListener");

        private Thread thread;
        private UdpClient udpClient;

        /// <summary>
        /// Volatile, so the receive thread sees the write from Stop. It is read at the top of each
        /// loop and when deciding whether a socket error is logged.
        /// </summary>
        private volatile bool isStopping = false;

        private readonly IPAddress address;
        /// <summary>
        /// Can be set before Start, which begins probing from this value.
        /// </summary>
        private int port;

        private readonly IEventDataLookupProcessor eventDataProcessor;

        public IPAddress Address
        {
            get { return address; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public DriverEventListener(IEventDataLookupProcessor eventDataProcessor, bool IPv6)
        {
            if (IPv6)
                address = IPAddress.IPv6Loopback;
            else
                address = IPAddress.Loopback;

            // Only the starting port; Start may move it.
            port = RecorderConfig.Instance.DriverEventListener.Port;

            this.eventDataProcessor = eventDataProcessor;
        }

        #region Public - Start/Stop methods
        public void Start()
        {
            // There is no upper bound on attempts. For example, if configured port 5000 is in use,
            // 5001 is tried and stored in the configuration, and so on, until a bind succeeds or a
            // different socket error is thrown to the caller.
            bool initialized = false;
            do
            {
                try
                {
                    // This constructor binds to the wildcard address of the given family on the
                    // port, not only to loopback.
                    udpClient = new UdpClient(port, address.AddressFamily);

                    // Create Connection so that Multiple DriverEventListeners can not bind to the same port and steal each others data.
                    if (address.AddressFamily == AddressFamily.InterNetwork)
                        udpClient.Connect(IPAddress.Loopback, 0);
                    else
                        udpClient.Connect(IPAddress.IPv6Loopback, 0);

                    initialized = true;
                }
                catch (SocketException sex)
                {
                    if (sex.SocketErrorCode != SocketError.AddressAlreadyInUse)
                        throw;

                    Port++;
                    RecorderConfig.Instance.DriverEventListener.Port = Port;
                }
            } while (!initialized);

            // Reset here so the listener can run again after a Stop.
            isStopping = false;

            thread = new Thread(ReceiveThreadFunction);
            thread.Name = "DriverEventListener Thread";
            // A background thread does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            Logger.LogInformation("Stopping DriverEventListener");
            // The flag is set before Close so that the error raised inside the blocked Receive is
            // read as shutdown.
            isStopping = true;

            if (udpClient != null)
                udpClient.Close();

            if (thread != null)
                thread.Interrupt();
        }
        #endregion

        private void ReceiveThreadFunction()
        {
            Logger.LogInformation("DriverEventListener thread started");

            while (!isStopping)
            {
                byte[] receivedBytes = null;
                try
                {
                    IPEndPoint remoteIpEndPoint;
                    // Rebuilt on every pass from the configured address; Receive overwrites it
                    // with the sender's endpoint.
                    if (udpClient.Client.AddressFamily == AddressFamily.InterNetwork)
                        remoteIpEndPoint = new IPEndPoint(RecorderConfig.Instance.Main.IPv4Address, 0);
                    else
                        remoteIpEndPoint = new IPEndPoint(RecorderConfig.Instance.Main.IPv6Address, 0);

                    // Receive call will only accept connections from the above remoteIPEndPoint "IPADDRESS+0" to accept any port that is somehow bound on this IP Address
                    receivedBytes = udpClient.Receive(ref remoteIpEndPoint);
                }
                catch (SocketException sex)
                {
                    // Only an Interrupted error during shutdown is suppressed. Any other socket
                    // error leaves receivedBytes null and the loop keeps receiving.
                    if (!isStopping ||
                       sex.SocketErrorCode != SocketError.Interrupted) // Interrupted is thread abort
                    {
                        Logger.LogWarning("A socket error occurred. Message: ({ErrorCode}) {ExceptionMessage}", sex.ErrorCode, sex.Message);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.LogWarning("Server exception. Exception {ExceptionType}; Message: {ExceptionMessage}", ex.GetType().Name, ex.Message);
                    // Any non-socket exception, such as one from an already closed client, ends
                    // the loop and the thread. No more events arrive until Start runs again.
                    break;
                }

                try
                {
                    // Null after a failed receive, so that pass processes nothing.
                    if (receivedBytes != null)
                    {
                        var driverEvent = System.Text.Encoding.UTF8.GetString(receivedBytes);
                        Logger.LogDebug("Driver event received. Event: {DriverXml}", driverEvent);

                        string eventXmlFragment = null;
                        // A datagram that fails ParseDriverEvent, or yields an empty fragment, is
                        // dropped without logging; only an unparsable source is logged as an
                        // error.
                        if (EventParsing.ParseDriverEvent(driverEvent, out eventXmlFragment))
                        {
                            if (!string.IsNullOrEmpty(eventXmlFragment))
                            {
                                string sourceType;
                                string sourceId;
                                string driverEventTypeId;
                                if (!EventParsing.ParseEventXmlFragmentInformation(eventXmlFragment, out sourceType, out sourceId, out driverEventTypeId))
                                {
                                    Logger.LogError("The source of the event could not be parsed from the received event xml. Xml:\n{DriverXml}", driverEvent);
                                }
                                else
                                {
                                    eventDataProcessor.ProcessEventData(sourceType, sourceId, eventXmlFragment);
                                }
                            }
                        }
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Processing errors are logged and the loop continues, so one bad datagram
                    // does not stop the listener, while OutOfMemoryException above is rethrown and
                    // ends the thread.
                    Logger.LogWarning("Failed to process event received from driver. Exception {ExceptionType}; Message: {Exception}", ex.GetType().Name, ex.Message);
                }
            }

            Logger.LogInformation("DriverEventListener thread stopped");
        }
    }
}
