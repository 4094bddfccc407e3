/*
 * Keeps a long-lived HTTP connection to a recorder's live endpoint on a background thread and
 * turns each part of the multipart response into a data event. StartFeed clears a manual-reset
 * event and launches ThreadLiveFeed; StopFeed sets that event, closes the reader and joins the
 * thread. Each round of the thread loop connects, sends a GET, checks the status line, then reads
 * part headers and a length-delimited body until it is stopped or something fails. A failure
 * reports Error and waits with exponential back-off before reconnecting. Status changes reach
 * CommunicationEvent only when the state actually changes.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using VideoOS.Utilities.Network;
using System.IO;
using System.Globalization;
using VideoOS.Platform;
using Microsoft.Extensions.Logging;

using System.Web;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Carries the driver's new StatusType; it is created only by SetCommunicationState.
    /// </summary>
    internal class LiveCommEventArgs : EventArgs
    {
        internal LiveStreamDriver.StatusType Status { get; private set; }

        internal LiveCommEventArgs(LiveStreamDriver.StatusType status)
        {
            Status = status;
        }
    }

    /// <summary>
    /// Receives live data streamed from a recorder.
    /// </summary>
    internal sealed class LiveStreamDriver
    {
        internal enum StatusType
        {
            Started,
            Stopped,
            Error
        }

        /// <summary>
        /// Base address of the recorder; ConnectionUri uses only its scheme, host and port.
        /// </summary>
        private Uri _liveUri;
        internal Guid _recoderId = Guid.Empty;
        private Guid _controlID = Guid.Empty;
        private Guid _clientID = Guid.Empty;

        /// <summary>
        /// Signaled means stop. The constructor and StopFeed set it, StartFeed clears it, and the
        /// feed thread polls it and also waits on it during back-off.
        /// </summary>
        private ManualResetEvent threadStopEvent;
        private Thread threadLive = null;
        /// <summary>
        /// Assigned by the feed thread for each connection and read by StopFeed on the caller's
        /// thread, so StopFeed can close a stream the thread is blocked reading.
        /// </summary>
        private WebResponseReader responseReader = null;
        private StatusType _status;

        internal event EventHandler<LiveCommEventArgs> CommunicationEvent;
        private void OnCommunication(LiveCommEventArgs e)
        {
            // Handler exceptions are swallowed so a failing subscriber cannot end the feed thread.
            // Copying the delegate first avoids a race with unsubscription between the null test
            // and the call.
            try
            {
                EventHandler<LiveCommEventArgs> comm = CommunicationEvent;

                if (comm != null)
                {
                    comm(this, e);
                }
            }
            catch
            { }
        }

        internal event EventHandler<LiveDataEventArgs> DataReceivedEvent;
        private void OnDataReceived(LiveDataEventArgs e)
        {
            // Same pattern as OnCommunication; it runs on the feed thread and ignores any
            // exception from subscribers.
            try
            {
                EventHandler<LiveDataEventArgs> dataEvent = DataReceivedEvent;

                if (dataEvent != null)
                {
                    dataEvent(this, e);
                }
            }
            catch
            { }
        }

        internal Guid ControlId
        {
            get { return _controlID; }
            set { _controlID = value; }
        }

        internal Uri LiveUri
        {
            get { return _liveUri; }
            set { _liveUri = value; }
        }

        /// <summary>
        /// Starts in Stopped with the stop event already signaled, so StopFeed called before
        /// StartFeed has no thread to wait for.
        /// </summary>
        internal LiveStreamDriver(Uri liveUri, Guid recoderId, Guid controlID, Guid clientID)
        {
            _status = StatusType.Stopped;
            _liveUri = liveUri;
            _recoderId = recoderId;
            _controlID = controlID;
            _clientID = clientID;

            // threadStopEvent is signaled to stop the thread.
            threadStopEvent = new ManualResetEvent(true);
        }

        internal Uri ConnectionUri
        {
            get
            {
                // Reads the current token on every access, so each reconnect uses the latest
                // token; a null token becomes an empty value. The token is URL-encoded because it
                // goes into the query string.
                string securitytoken = ConnectionManager.Instance.Token.IsNull
                    ? string.Empty
                    : ConnectionManager.Instance.Token.Value;
                return new UriBuilder(_liveUri.Scheme, _liveUri.DnsSafeHost, _liveUri.Port, "live", "?controlid=" + _controlID.ToString() + "&clientid=" + _clientID.ToString() + "&securitytoken=" + HttpUtility.UrlEncode(securitytoken)).Uri;
            }
        }

        private void SetCommunicationState(StatusType status)
        {
            // Notifies only on a change, so during repeated failed reconnects subscribers hear
            // about Error once.
            if (_status != status)
            {
                _status = status;
                OnCommunication(new LiveCommEventArgs(status));
            }
        }

        /// <summary>
        /// Create, start and control the thread that connects to recorder for streaming images
        /// </summary>
        internal void StartFeed()
        {
            // Reset must come before Start; otherwise the new thread would see the stop signal and
            // exit at once. The thread gets a 262144-byte stack and is a background thread.
            threadStopEvent.Reset();
            threadLive = new Thread(() => ThreadLiveFeed(), 262144);
            threadLive.Name = "LiveStreamDriver, Recorder: " + _recoderId.ToString();
            threadLive.Priority = ThreadPriority.Normal;
            threadLive.IsBackground = true;
            threadLive.Start();
        }

        internal void StopFeed()
        {
            // Setting the event first makes every loop in ThreadLiveFeed exit at its next check
            // and cuts a back-off wait short.
            threadStopEvent.Set();
            if (responseReader != null)
            {
                // this aborts the thread if it is waiting for input
                responseReader.SignalStreamClosing();
            }
            // Waits at most 10 seconds for the thread; the reference is cleared even if the thread
            // has not ended by then.
            if ((threadLive != null) && (threadLive.IsAlive == true))
            {
                // wait for thread to finish
                threadLive.Join(10000);
                threadLive = null;
            }
        }

        private static class ReconnectTimeout
        {
            public const Int32 InitialMilliseconds = 1000; //Intial wait time before reconnecting
            public const Int32 MaxMilliseconds = 30000;    //Maximum wait time before reconnecting
        }

        private void ThreadLiveFeed()
        {
            // Back-off doubles after each failed round up to the cap: 1000, 2000, 4000, 8000,
            // 16000 and then 30000 ms. It drops back to 1000 after any fully received part.
            Int32 waitTimeToReconnect = ReconnectTimeout.InitialMilliseconds; //Set initial wait time.
            while (!threadStopEvent.WaitOne(0))
            {
                try
                {

                    Uri serverUri = ConnectionUri;


                    // A null socket means no resolved address accepted the connection; the round
                    // then falls through to Error and the back-off wait.
                    Socket socket = ConnectSocket(serverUri.Host, serverUri.Port);

                    if (socket != null)
                    {
                        NetworkStream networkStream = null;
                        try
                        {
                            // The stream owns the socket, so closing the stream below also closes
                            // the socket.
                            networkStream = new NetworkStream(socket, System.IO.FileAccess.ReadWrite, true);

                            responseReader = new WebResponseReader(networkStream);

                            // The request is raw HTTP/1.1 written by hand. It has no Host header,
                            // only Connection: Keep-Alive followed by the blank line that ends the
                            // headers.
                            string header = "GET " + serverUri.PathAndQuery + " HTTP/1.1\r\n";
                            string hostHeader = "Connection: Keep-Alive\r\n\r\n";

                            byte[] byteGet = Encoding.ASCII.GetBytes(header + hostHeader);

                            networkStream.Write(byteGet, 0, byteGet.Length);

                            if (responseReader.ReadRequestLine())
                            {
                                // Accepts any status line that begins with HTTP and ends with OK;
                                // any other reply skips streaming and leads to the Error back-off.
                                if (responseReader.RequestLine.StartsWith("HTTP", StringComparison.OrdinalIgnoreCase) &&
                                    responseReader.RequestLine.EndsWith("OK", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The response headers supply the multipart boundary. The
                                    // first boundary is consumed before the per-part loop, so each
                                    // pass of the loop starts at a part's headers.
                                    responseReader.ReadMessageHeaders();
                                    responseReader.SetBoundaryFromHeaders();

                                    responseReader.ReadBoundary();

                                    // Connection successfully established at this point.
                                    SetCommunicationState(StatusType.Started);

                                    while (!threadStopEvent.WaitOne(0))
                                    {
                                        responseReader.ReadMessageHeaders();
                                        Guid deviceid = Guid.Empty;
                                        // A part without a DeviceID header is still read in full
                                        // but is not passed to subscribers.
                                        if (responseReader.MessageHeaders.ContainsKey("DeviceID"))
                                            deviceid = new Guid(responseReader.MessageHeaders["DeviceID"]);

                                        LiveDataEventArgs.TypeOfData streamType = LiveDataEventArgs.TypeOfData.ByteData;
                                        string contentType = responseReader.MessageHeaders["Content-Type"];
                                        // Content types other than text/xml are treated as byte
                                        // data.
                                        if (contentType == "text/xml")
                                            streamType = LiveDataEventArgs.TypeOfData.TextXml;
                                        else if (contentType == "application/x-genericbytedata-octet-stream")
                                            streamType = LiveDataEventArgs.TypeOfData.ByteData;

                                        Int32 numBytes = Convert.ToInt32(responseReader.MessageHeaders["Content-Length"], CultureInfo.InvariantCulture);
                                        // InvalidDataException is not an IOException, so this case
                                        // is logged by the general catch before the reconnect.
                                        if (numBytes < 0)
                                            throw new InvalidDataException("Invalid Content-Length: " + numBytes.ToString(CultureInfo.InvariantCulture));

                                        // Receive data from recorder; memory grows only with the bytes actually received
                                        byte[] data;
                                        using (MemoryStream received = new MemoryStream())
                                        {
                                            // The buffer is at most 64 KB. For a Content-Length of
                                            // 200000, the body takes at least four reads of up to
                                            // 65536 bytes each. For a Content-Length of 0, the
                                            // loop is skipped and data is an empty array.
                                            byte[] chunk = new byte[Math.Min(numBytes, 65536)];
                                            Int32 remaining = numBytes;
                                            while (remaining > 0)
                                            {
                                                Int32 read = responseReader.ReadBytes(chunk, 0, Math.Min(chunk.Length, remaining));
                                                // A zero read means the stream ended mid-part.
                                                // EndOfStreamException derives from IOException, so
                                                // it is absorbed silently below.
                                                if (read <= 0)
                                                    throw new EndOfStreamException();
                                                received.Write(chunk, 0, read);
                                                remaining -= read;
                                            }
                                            data = received.ToArray();
                                        }

                                        responseReader.ReadBoundary();
                                        // A connection that delivered at least one part starts
                                        // again from the shortest back-off.
                                        waitTimeToReconnect = ReconnectTimeout.InitialMilliseconds; //Reset wait time since we are now successfully connected
                                        if (deviceid != Guid.Empty)
                                        {
                                            OnDataReceived(new LiveDataEventArgs(deviceid, streamType, data));
                                        }
                                    } // while 
                                }
                            }
                        }
                        catch (IOException)
                        {
                            // This might be normal behavior, when stopping feed, close connection etc.
                        }
                        catch (Exception ex)
                        {
                            // Other failures are logged. Either way, execution continues to close
                            // the stream and then to the back-off.
                            LiveStream.Logger.LogError("LiveStreamDriver (1). Exception: {0}", ex);
                        }

                        if (networkStream != null)
                        {
                            networkStream.Close();
                        }
                    } // if
                }
                catch (Exception ex)
                {
                    // Catches failures outside the stream block, such as host resolution in
                    // ConnectSocket.
                    LiveStream.Logger.LogError("LiveStreamDriver (2). Exception: {0}", ex);
                }

                if (!threadStopEvent.WaitOne(0))
                {
                    // Reached whenever a round ends while no stop was requested, including after a
                    // rejected status line. The wait that follows returns early when StopFeed sets
                    // the event, so stopping is not delayed by the back-off.
                    SetCommunicationState(StatusType.Error);
                    // After an error, wait before attempting to reconnect
                    // There is no point in retrying right away because it will just
                    //  end up in an error loop, repeating an error value at a high frequency.
                    threadStopEvent.WaitOne(waitTimeToReconnect);
                    // The cap keeps the wait at 30000 ms, so the doubling never grows further.
                    waitTimeToReconnect = Math.Min(waitTimeToReconnect * 2, ReconnectTimeout.MaxMilliseconds);
                }
            } // while

            // Reported once the loop sees the stop event, so subscribers receive Stopped even if
            // the last state was Error.
            SetCommunicationState(StatusType.Stopped);
        }

        /// <summary>
        /// Resolves the host and tries each address in the returned order. It returns the first
        /// connected socket, or null when every attempt fails.
        /// </summary>
        private static Socket ConnectSocket(string server, int port)
        {
            Socket socket = null;

            // Get host related information.
            IPHostEntry hostEntry = IPHelper.DnsGetHostEntry(server);

            // Loop through the AddressList to obtain the supported AddressFamily. This is to avoid
            // an exception that occurs when the host IP Address is not compatible with the address family
            // (typical in the IPv6 case).
            foreach (IPAddress address in hostEntry.AddressList)
            {
                IPEndPoint endPoint = new IPEndPoint(address, port);

                Socket tempSocket =
                    new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    tempSocket.Connect(endPoint);
                }
                catch (SocketException)
                {
                    // A failed attempt's socket is closed before the next address is tried.
                    tempSocket.Close();
                    continue;
                }

                if (tempSocket.Connected)
                {
                    socket = tempSocket;
                    break;
                }
            }

            return socket;
        }

    }
}
