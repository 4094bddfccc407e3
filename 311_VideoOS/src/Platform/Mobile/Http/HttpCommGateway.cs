/*
 * Carries the command channel over HTTP POST. Connect stores a probe URL and a fixed communication
 * URL, and reports the server as up if a zero-length POST to the probe returns a non-error
 * response. SendAndReceive XML-serializes a CommunicationEntry, posts it followed by the end
 * marker, and deserializes the reply into a new entry, with one lock serializing all sends.
 * Transport and status failures are folded into the entry as NOTOK results instead of being
 * thrown. The connection state is only a flag, set by the probe and cleared by Disconnect.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using VideoOS.Platform.Mobile.MetaChannel;

namespace VideoOS.Platform.Mobile.Http
{
    internal class HttpCommGateway : ICommGateway
    {
        #region private fields

        /// <summary>
        /// Probe address: the given URI with its path replaced by the extension.
        /// </summary>
        private Uri _location;
        /// <summary>
        /// All command traffic goes here, to the same scheme, host and port as the URI but always
        /// the same path.
        /// </summary>
        private Uri _locationCommunication;
        /// <summary>
        /// Changed only by probes and Disconnect; SendAndReceive results never update it.
        /// </summary>
        private bool _isConnected;
        private readonly object _locker = new object();
        private readonly XmlSerializer _serializer;

        #endregion private fields

        #region Lifecycle

        internal HttpCommGateway()
        {
            _serializer = new XmlSerializer(typeof(CommunicationEntry));
        }

        #endregion Lifecycle

        #region ICommGateway Members

        public bool IsConnected()
        {
            return _isConnected;
        }

        public bool DataAvailable()
        {
            // HTTP has no stream to poll, so data counts as available whenever the last probe
            // succeeded.
            return IsConnected();
        }

        public bool Connect(Uri uri, string extension = "")
        {
            EnvironmentManager.Instance.Log(false, "HttpCommGateway.Connect", "uri=" + uri + new System.Diagnostics.StackTrace().ToString());
            // UriBuilder keeps the scheme, host and port and swaps only the path; an empty
            // extension gives the root path.
            var uriBuilder = new UriBuilder(uri) { Path = extension };
            _location = uriBuilder.Uri;

            var uriBuilderComm = new UriBuilder(uri) { Path = "/Syvenex/Communication" };
            _locationCommunication = uriBuilderComm.Uri;

            return CheckServerUp();
        }

        public bool ReConnect()
        {
            return CheckServerUp();
        }

        #endregion

        #region Private methods

        private bool CheckServerUp()
        {
            bool isup = true;

            try
            {
                var request = (HttpWebRequest)WebRequest.Create(_location);
                request.Method = "POST";
                request.ContentLength = 0;
                // With a one-second limit, a slow server is treated the same as an absent one.
                request.Timeout = 1000;
                request.KeepAlive = true;

                // Get response. 
                using (request.GetResponse()) { }

            }
            catch (WebException)
            {
                // Any WebException, including error status codes that GetResponse reports as
                // exceptions, marks the server down.
                isup = false;
            }

            _isConnected = isup;

            return isup;
        }

        public void Disconnect(CommunicationEntry communicationEntry)
        {
            EnvironmentManager.Instance.Log(false, "HttpCommGateway.Disconnect", "uri=" + _location);
            try
            {
                // The reply is discarded and the command is sent only once; any exception is
                // swallowed, so the connected flag is always cleared afterwards.
                var unused = SendAndReceive(communicationEntry, false);
            }
            catch
            {
            }

            _isConnected = false;
            EnvironmentManager.Instance.Log(false, GetType().Name, "Disconnected from " + _location);
        }

        public CommunicationEntry SendAndReceive(CommunicationEntry commEntry, bool withRetry)
        {
            lock (_locker)
            {
                // withRetry allows two attempts, otherwise one, and every continue below uses up
                // one attempt.
                int retries = withRetry ? 2 : 1; // allow for 1 timeouts upon sending
                while (retries-- > 0)
                {
                    // Serialization writes into a fixed 4096-byte buffer that cannot grow, so an
                    // entry whose XML is longer makes Serialize throw out of this method.
                    byte[] data = new byte[4096];
                    Stream stream = new MemoryStream(data);
                    _serializer.Serialize(stream, commEntry);

                    // The stream position after serializing equals the XML length, and only that
                    // many bytes of the buffer are sent.
                    long position = stream.Position;

                    // Create a request for the URL. 
                    var request = (HttpWebRequest)WebRequest.Create(_locationCommunication);
                    request.Method = "POST";
                    request.Timeout = 10000;      // 10s timeout
                    // ContentLength must match exactly the XML bytes plus the end marker written
                    // below.
                    request.ContentLength = position + MobileConnection.BytesEOC.Length;

                    using (var sendStream = request.GetRequestStream())
                    {
                        try
                        {
                            sendStream.WriteTimeout = 1000;
                            sendStream.Write(data, 0, (int)position);
                            sendStream.Write(MobileConnection.BytesEOC, 0, MobileConnection.BytesEOC.Length);
                        }
                        catch (Exception ex)
                        {
                            EnvironmentManager.Instance.ExceptionHandler(GetType().Name, ex);
                            continue; // retry
                        }
                    }

                    HttpWebResponse httpResponse;
                    try
                    {
                        httpResponse = (HttpWebResponse)request.GetResponse();
                    }
                    catch (WebException ex)
                    {
                        // An error status still comes with a response to inspect; only failures
                        // with no response at all count as a failed attempt here.
                        httpResponse = ex.Response as HttpWebResponse;
                        if (httpResponse == null)
                        {
                            EnvironmentManager.Instance.ExceptionHandler(GetType().Name, ex);
                            continue; // retry
                        }
                    }

                    using (var response = httpResponse)
                    {
                        // A 400 or 403 ends the call at once without retry, putting the status
                        // name, for example "BadRequest", into the first command's ErrorCode.
                        if (response.StatusCode == HttpStatusCode.BadRequest ||     // 400
                            response.StatusCode == HttpStatusCode.Forbidden)        // 403
                        {
                            // server may not be up
                            commEntry.Commands[0].ErrorCode = response.StatusCode.ToString();
                            commEntry.Commands[0].CommandResult = "NOTOK";
                            return commEntry;
                        }
                        // Any other non-200 status uses up an attempt.
                        if (response.StatusCode != HttpStatusCode.OK)
                        {
                            continue; // retry
                        }

                        using (var receiveStream = response.GetResponseStream())
                        {
                            if (receiveStream == null)
                            {
                                continue; // retry
                            }
                            receiveStream.ReadTimeout = 10000; // 10sec

                            using (var reader = new System.Xml.XmlTextReader(receiveStream))
                            {
                                var responseDoc = new System.Xml.XmlDocument();
                                responseDoc.Load(reader);

                                System.Xml.XmlNode rootNode;

                                // The loaded document may begin with an XML declaration node, and
                                // only the root element's XML is handed to the serializer.
                                rootNode = responseDoc.FirstChild;

                                if (rootNode is System.Xml.XmlDeclaration)
                                {
                                    // skip <?xml version="1.0" encoding="utf-8" ?>
                                    rootNode = rootNode.NextSibling;
                                }

                                using (var sReader = new StringReader(rootNode.OuterXml))
                                {
                                    // On success the reply is a new object; the caller's commEntry
                                    // is returned only on the failure paths.
                                    var commEntry2 = (CommunicationEntry)_serializer.Deserialize(sReader);
                                    System.Diagnostics.Trace.WriteLine("--> Got response..." + commEntry2.Commands[0].CommandName);
                                    return commEntry2;
                                }
                            }
                        }
                    }
                }
                // out of retries. inform, but don't throw

                commEntry.Commands[0].CommandResult = "NOTOK";
                // Once every attempt has failed, the caller's entry comes back marked NOTOK with
                // "NotAcceptable", which callers can tell apart from the 400 and 403 cases.
                commEntry.Commands[0].ErrorCode = HttpStatusCode.NotAcceptable.ToString();
                return commEntry;
            }
        }

        #endregion Private methods
    }
}
