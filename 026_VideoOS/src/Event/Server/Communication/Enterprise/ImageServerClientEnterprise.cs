/*
 * Carries out event, PTZ, recording and output actions on one enterprise recording server,
 * identified by ServerGuid and ServerType. Most actions look up that server's
 * EnterpriseSessionServer through the packet handler and forward the call, logging an error when
 * no session exists. Output-type events work differently. ActivateOutput opens its own TCP
 * connection to the host in the server's ConfigHost. It sends an XML connect request carrying a
 * master token, then an XML output request, and reads the replies with the two private receive
 * helpers. The static request counter is shared by every instance, so request ids rise across all
 * servers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Net;
using System.Threading;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    class ImageServerClientEnterprise : ImageServerClientBase, IImageServerClient
    {
        /// <summary>
        /// Multiplied into ticks in ReceiveHTTPResponse: 5 × 1000 × 1000 × 100 = 500,000,000 ticks
        /// of 100 ns, which is a 50-second deadline.
        /// </summary>
        private const long HTTPresponseTime = 5;
        /// <summary>
        /// Static, so all instances share one sequence. It is incremented before each request, so
        /// the first request sent carries id 11 and the next 12.
        /// </summary>
        private static int _requestNr = 10;
        /// <summary>
        /// The same UTF-8 encoder turns requests into bytes and received bytes back into text.
        /// </summary>
        private readonly Encoding _encoder = new UTF8Encoding();

        internal ImageServerClientEnterprise(Guid serverGuid, ConfigHost.ServerType serverType)
            : base(serverGuid, serverType)
        { }

        #region IImageServerClient
        /// <summary>Activate user-defined event</summary>
        /// <param name="eventId">Event to activate</param>
        /// <param name="deviceId">Device this event belongs to</param>
        public void ActivateEvent(Guid eventId, Guid deviceId)
        {
            // Every action needs the live session for ServerGuid; without one, the action is only
            // logged.
            var session = Server.Instance.getPacketHandler(ServerType).GetEnterpriseSession(ServerGuid) as EnterpriseSessionServer;
            if (session != null)
            {
                BaseItem evt = ItemStatus.getInstance().Item(eventId.ToString());
                if (evt != null)
                {
                    // Input items are activated through the session. Output items are sent as an
                    // output activation over a direct socket, using the device named by
                    // RelatedItemId.
                    if (evt.Type == ItemType.Input)
                    {
                        session.ActivateEvent(eventId);
                    }
                    else if (evt.Type == ItemType.Output && evt.RelatedItemId != null)
                    {
                        // The related device's Guid and Name become the camera id and name in the
                        // connect request.
                        BaseItem relatedItem = Server.Instance.GetItemStatus().Item(evt.RelatedItemId);
                        if (relatedItem != null)
                        {
                            // The master token authorises the direct connection; without it
                            // nothing is sent.
                            String token = session.GetMasterToken();
                            if (token != null)
                            {
                                // To ImageServer event activations resemble output actitivations
                                ActivateOutput(relatedItem.Guid, relatedItem.Name, evt.Name, token);
                            }
                            else
                            {
                                Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture,"ActivateEvent: {0} failed. Unable to get token.", eventId));
                            }
                        }
                        else
                        {
                            Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture, "ActivateEvent: {0} failed. Device {1} not found.", eventId, evt.RelatedItemId));
                        }
                    }
                    else
                    {
                        Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture, "ActivateEvent: {0} failed. Unsupported event type.", eventId));
                    }
                }
                else
                {
                    Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture, "ActivateEvent: {0} failed. Unknown event.", eventId));
                }
            }
            else
            {
                Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture, "ActivateEvent: {0} failed. EnterpriseSessionServer not found.", eventId));
            }
        }

        /// <summary>Activate user-defined event</summary>
        /// <param name="eventId">Event to activate</param>
        /// <param name="deviceIds">Related Devices this event belongs to</param>
        public void ActivateEvent(Guid eventId, List<Guid> deviceIds)
        {
            // Activation is or is not initiated on first device in list depending on 
            // Enterprise setup
            ActivateEvent(eventId, deviceIds.Count > 0 ? deviceIds[0] : Guid.Empty);
        }

        public void ActivatePTZEvent(Guid cameraGuid, string preset)
        {
            var session = Server.Instance.getPacketHandler(ServerType).GetEnterpriseSession(ServerGuid) as EnterpriseSessionServer;
            if (session != null)
            {
                // The preset is passed through unchanged; this class does no checking of its own.
                session.ActivatePTZEvent(cameraGuid, preset);
            }
            else
            {
                Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture, "ActivatePTZEvent {0} on {1} failed. EnterpriseSessionServer not found.", preset, cameraGuid));
            }
        }

        public void ActivatePTZauxEvent(Guid cameraGuid, int aux, OnOffState state)
        {
        }

        /// <summary>Starts on-demand recording</summary>
        /// <param name="cameraGuid">Camera to record</param>
        /// <param name="duration">Duration in seconds</param>
        /// <returns>true, if StartRecording succeeds. false otherwise.</returns>
        public bool StartRecording(Guid cameraGuid, TimeSpan duration)
        {
            EnterpriseSessionServer session = Server.Instance.getPacketHandler(ServerType).GetEnterpriseSession(ServerGuid) as EnterpriseSessionServer;
            if (session != null)
            {
                // Returns whatever the session reports; false is returned only here, when no
                // session exists.
                return session.StartRecording(cameraGuid, duration);
            }
            Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture, "StartRecording on camera {0} failed. EnterpriseSessionServer not found.", cameraGuid));
            return false;
        }

        /// <summary>Starts on-demand recording</summary>
        /// <param name="cameraGuid">Camera to record</param>
        /// <param name="duration">Duration in seconds</param>
        public void StartRecordingAsync(Guid cameraGuid, TimeSpan duration)
        {
            var session = Server.Instance.getPacketHandler(ServerType).GetEnterpriseSession(ServerGuid) as EnterpriseSessionServer;
            if (session != null)
            {
                session.StartRecordingAsync(cameraGuid, duration, 0);
            }
            else
            {
                Log.Error("ImageServerClientEnterprise", String.Format(CultureInfo.InvariantCulture, "StartRecordingAsync on camera {0} failed. EnterpriseSessionServer not found.", cameraGuid));
            }
        }
        #endregion

        public void ActivateOutput(Guid cameraGuid, string cameraName, string outputId, string token)
        {
            // When no ConfigHost is known for ServerGuid, the method returns without logging
            // anything.
            ConfigHost ES = ServerConfigManager.Instance.GetConfigHost(ServerGuid);
            if (ES != null)
            {
                try
                {
                    // Find the correct endpoint
                    IPHostEntry ihe = EventServer.Util.IPaddressResolve.instance.hostEntry(ES.Address);
                    // Host resolution can return nothing, in which case nothing is sent.
                    if (ihe != null && ihe.AddressList != null && ihe.AddressList.Length != 0)
                    {
                        // Starts with the first resolved address and switches to the first IPv4
                        // address if one exists, so IPv6 is used only when no IPv4 address exists.
                        IPAddress ipaddress = ihe.AddressList[0];
                        // Use IPv4 address, because IPv6 addresses behave different
                        foreach (IPAddress add in ihe.AddressList)
                        {
                            if (add.AddressFamily == AddressFamily.InterNetwork)
                            {
                                ipaddress = add;
                                break;
                            }
                        }

                        IPEndPoint endPoint = new IPEndPoint(ipaddress, ES.Port);
                        // The socket's address family must match the chosen endpoint, so it is
                        // taken from the endpoint.
                        Socket sock = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                        try
                        {
                            sock.Connect(endPoint);
                        }
                        catch (Exception exception)
                        {
                            Log.Info("ActivateOutput:connect", "Exception:" + exception.Message);
                            return;
                        }
                        if (sock.Connected == false)
                        {
                            Log.Info("ImageServerClient::ActivateOutput", "Server could not be contacted, Activation not done for " + outputId);
                            return;
                        }
                        // Each request gets a new id from the shared counter.
                        _requestNr++;
                        // Create MeltaLio XML connect request
                        String request = "<?xml version=\"1.0\" encoding=\"utf-8\"?><methodcall><requestid>" + _requestNr + "</requestid><methodname>connect</methodname><username/><password/><cameraid>" + SecurityElement.Escape(cameraName) + "</cameraid><connectparam>id=" + cameraGuid.ToString() + "&amp;connectiontoken=" + SecurityElement.Escape(token) + "</connectparam></methodcall>\r\n\r\n";
                        Send(sock, request);

                        String response = Receive(sock);
                        // Only an explicit "<connected>no</connected>" aborts; any other reply,
                        // even an empty one, goes on to the output request.
                        if (response.IndexOf("<connected>no</connected>", StringComparison.OrdinalIgnoreCase) != -1)
                        {
                            Log.Info("ImageServerClient::ActivateOutput", "User/password not accepted by ImageServer - " + ES.Address);
                            sock.Close();
                            return;
                        }

                        _requestNr++;
                        // Create MeltaLio XML maser activate output request
                        request = "<?xml version=\"1.0\" encoding=\"utf-8\"?><methodcall><requestid>" + _requestNr + "</requestid><methodname>output</methodname><outputname>" + SecurityElement.Escape(outputId) + "</outputname></methodcall>\r\n\r\n";
                        Send(sock, request);

                        ArrayList headers;
                        byte[] contents;
                        // The headers and content are not used. Only whether a complete response
                        // arrived decides if a failure is logged, and the socket is closed either
                        // way.
                        if (ReceiveHTTPResponse(sock, out headers, out contents) == false)
                        {
                            Log.Error(this, "Server response invalid, Activation not done for " + outputId);
                        }

                        sock.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Errors from resolving, sending or receiving end up here and are logged
                    // together with the exception.
                    Log.Error(this, "Error activating output with message: " + ex.Message, ex);
                }
            }
        }

        #region Implementation
        /// <summary>
        /// The request must encode to at most 1000 UTF-8 bytes, because GetBytes writes into a
        /// fixed 1000-byte buffer. A short send is logged but not retried.
        /// </summary>
        private void Send(Socket sock, String request)
        {
            Byte[] msg = new Byte[1000];
            int nr = _encoder.GetBytes(request, 0, request.Length, msg, 0);
            int ret = sock.Send(msg, nr, SocketFlags.None);
            if (ret != nr)
            {
                Log.Error("ImageServerClient::send", "Development check: half send msg:" + nr + " - " + ret);
            }
        }

        /// <summary>
        /// Collects decoded text until the accumulated response contains a blank line (CRLF CRLF)
        /// or 100,000 reads have been made. Each read blocks until data arrives.
        /// </summary>
        private String Receive(Socket sock)
        {
            bool waiting = false;
            byte[] message = new byte[1000];
            String response = "";
            int rec = 0;
            int timeout = 100000;
            while (waiting == false)
            {
                // A read that returns 0 bytes adds nothing, so the loop goes on until the counter
                // reaches zero.
                rec = sock.Receive(message, 0, 1000, SocketFlags.Partial);
                // Will not work for UNICODE unless \r\n\r\n is added to UNICODE encoding
                char[] chars = _encoder.GetChars(message, 0, rec);
                response += new string(chars);
                if (response.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    waiting = true;
                }
                timeout--;
                if (timeout == 0)
                {
                    waiting = true;
                }
            }
            return response;
        }

        /// <summary>
        /// Reads an HTTP-style reply. Header lines are split on CRLF until a blank line; the
        /// Content-Length header then sets how many body bytes to collect. It returns false on
        /// timeout, on a bad or missing Content-Length, or if the socket disconnects before the
        /// body is complete.
        /// </summary>
        private bool ReceiveHTTPResponse(Socket sock, out ArrayList headers, out byte[] content)
        {
            bool waiting = false;
            byte[] message = new byte[1000];
            ArrayList headerArray = new ArrayList();
            int rec = 0;
            int index = 0;
            bool headerRead = true;
            int offs = 0;
            byte[] contents = null;
            headers = null;
            content = null;
            int nr = 0;
            // Deadline in DateTime ticks, 50 seconds from now (see HTTPresponseTime).
            long max = DateTime.Now.Ticks + HTTPresponseTime * 1000 * 1000 * 100;
            while (waiting == false && DateTime.Now.Ticks < max && sock.Connected)
            {
                // Checking Available first keeps Receive from blocking, so the deadline and the
                // connection state are re-checked about every millisecond through the Sleep(1)
                // below.
                if (sock.Available > 0)
                {
                    rec = sock.Receive(message, 0, 1000, SocketFlags.Partial);
                }
                else
                {
                    rec = 0;
                }
                int i = 0;
                // Stopping four bytes before the end leaves room to check i+1 to i+3 for CR LF CR
                // LF without reading past the received data.
                while (i < rec - 3)
                {
                    if (headerRead)
                    {
                        if ((message[i] == 13 && message[i + 1] == 10))
                        {
                            // The header line runs from the start of the current line (index) up
                            // to, but not including, the CR.
                            char[] chars = _encoder.GetChars(message, index, i - index);
                            headerArray.Add(new string(chars));

                            index = i + 2;
                            if (message[i + 2] == 13 && message[i + 3] == 10)
                            {
                                headerRead = false;
                                i = i + 4;
                                // end of message header - prepare to receive contents..
                                foreach (String header in headerArray)
                                {
                                    if (header.StartsWith("CONTENT-LENGTH:", StringComparison.OrdinalIgnoreCase) == true)
                                    {
                                        // Skipping 16 characters drops "Content-Length:" and the
                                        // space after it, so "Content-Length: 12" parses as 12.
                                        // Capping at int.MaxValue - 4 keeps nr + 4 from
                                        // overflowing.
                                        if (!int.TryParse(header.Substring(16), NumberStyles.Integer, CultureInfo.InvariantCulture, out nr) || nr < 0 || nr > int.MaxValue - 4)
                                        {
                                            return false;
                                        }
                                        // The first buffer holds at most 1000 bytes. For example,
                                        // a length of 2500 starts it at 1000.
                                        contents = new byte[Math.Min(nr + 4, message.Length)];
                                    }
                                }
                            }
                            else
                            {
                                i = i + 2;
                            }
                        }
                        else
                        {
                            i++;
                        }
                    }
                    else
                    {
                        if (contents == null)
                        {
                            // Body bytes arrived with no Content-Length header to size the buffer,
                            // so the response is rejected.
                            return false;
                        }
                        while (i < rec)
                        {
                            if (offs == contents.Length)
                            {
                                if (contents.Length >= nr + 4)
                                {
                                    i = rec;
                                    break;
                                }
                                // When the buffer is full it doubles, capped at nr + 4. For a
                                // length of 2500 it grows from 1000 to 2000, then to 2504.
                                Array.Resize(ref contents, (int)Math.Min((long)contents.Length * 2, nr + 4L));
                            }
                            contents[offs++] = message[i++];
                        }
                    }
                    // Done once at least Content-Length body bytes have been stored; a length of 0
                    // completes right after the headers.
                    waiting = offs >= nr;
                }
                Thread.Sleep(1);
            }
            if (waiting == false)
            {
                // The log names the server's IP address so a failed transfer can be traced to its
                // source.
                string sIp = IPAddress.Parse(((IPEndPoint)(sock.RemoteEndPoint)).Address.ToString()).ToString();
                Log.Info("receiveHTTPResponse", string.Format(CultureInfo.InvariantCulture, "transfer error from image server: {0}", sIp));
                contents = null;
                headers = null;
                return false;
            }
            if (contents != null && contents.Length < nr + 4)
            {
                // The returned content is always nr + 4 bytes long; bytes past those received stay
                // zero.
                Array.Resize(ref contents, nr + 4);
            }
            headers = headerArray;
            content = contents;
            return true;
        }
        #endregion
    }
}
