/*
 * Keeps a TCP session with an enterprise recording server that exchanges XML documents under a
 * shared root element. Connect resolves the address and starts a thread that runs Run. Run reads
 * bytes, detects UTF-16 or UTF-8 from the first chunk, and cuts the text into whole documents for
 * DataReceived. DataReceived drives a fixed chain: anonymous sign-in reply, login, status
 * condenser, status list, then camera statistics. Each step queues its next command on _inQueue,
 * and the same loop writes that queue to the socket. Status results update shared item state and
 * go to the rule engine as system events, while session events go out through _outQueue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Xml;

using VideoOS.Event.Server.Event;
using VideoOS.Event.Server.Items;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Util;
using VideoOS.EventServer.Utils;
using VideoOS.Event.Server.Utils;

using VideoOS.Platform.Data;

using ThreadConstants = VideoOS.Central.Util.ThreadConstants;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    /// <summary>
    /// One instance serves one recorder session, identified by the Guid given to the constructor.
    /// Connect must be called once before anything else, because it fills the fields that the
    /// receive thread reads.
    /// </summary>
    public class EnterpriseSessionRecorder : IEnterpriseSession
    {
        private ConfigHost _configHost;
        private Socket _mySocket;
        private IPEndPoint _endPoint;
        /// <summary>
        /// Decoded text not yet cut into documents. It is filled and drained only on the receive
        /// thread, and Concat keeps any partial trailing document here until the next read
        /// completes it.
        /// </summary>
        private String _receiveBuffer = "";
        /// <summary>
        /// Upper-cased recorder ids mapped to item Guids. UnpackStatusObject fills it from the
        /// status list, and UnpackCameraStatus reads it, so camera statistics are applied only to
        /// objects that a status list has already announced.
        /// </summary>
        private Dictionary<string, Guid> _idToGuidConversion = new Dictionary<string, Guid>();

        /// <summary>
        /// Set when the peer closes, the connection fails, the login returns Error, or an
        /// OutDisconnect command arrives. Run checks it once per loop pass.
        /// </summary>
        private bool _shutDown;
        /// <summary>
        /// Shared host queue supplied to Connect. The session posts InAlive, InConnected and
        /// InDisconnected here, and also registers as a recipient to read InConfigLoaded.
        /// </summary>
        private XQueue _outQueue;
        /// <summary>
        /// Per-session command queue. The request builders and the sign-in step enqueue InData
        /// documents here, and Run dequeues and sends one of them on each pass.
        /// </summary>
        private XQueue _inQueue;
        private Guid _guid;
        private Guid _parentGuid;
        private ServerSessionInfo _serverSessionInfo;
        /// <summary>
        /// Id from the last status-condenser reply. It is kept so that an InConfigLoaded for the
        /// parent server can request the status list again without logging in again.
        /// </summary>
        private string _statusListId;
        /// <summary>
        /// Document envelope used when building commands. It stays empty until the first received
        /// chunk picks the Unicode or UTF-8 variant, and every command is built only after data has
        /// arrived.
        /// </summary>
        private string XMLstart = "";
        private string XMLend = "";
        /// <summary>
        /// The Unicode variants put a CRLF between the declaration and the root element and after
        /// the closing tag. The UTF-8 variants carry no line breaks.
        /// </summary>
        private readonly string XMLstartUnicode = "<?xml version=\"1.0\"?>\r\n<" + ProductConstants.CentralAPIPrefix + "Surveillance protocolVersion=\"2.0\">";
        private readonly string XMLendUnicode = "</" + ProductConstants.CentralAPIPrefix + "Surveillance>\r\n";
        private readonly string XMLstartUTF8 = "<?xml version=\"1.0\"?><" + ProductConstants.CentralAPIPrefix + "Surveillance protocolVersion=\"2.0\">";
        private readonly string XMLendUTF8 = "</" + ProductConstants.CentralAPIPrefix + "Surveillance>";
        /// <summary>
        /// Token values written into outgoing commands. DataReceived compares them with the token
        /// attribute of each reply to decide which request the reply answers.
        /// </summary>
        private const string LOGIN_TOKEN = "197001";
        private const string STATUS_TOKEN = "197002";
        private const string STATUSLIST_TOKEN = "197003";
        private const string CAMERASTATISTICS_TOKEN = "198001";

        private ItemStatus _itemStatus;
        private RuleEngine _ruleEngine;

        /// <summary>
        /// Takes the shared item-status store and rule engine from the server singleton once. Every
        /// status update from this session uses them.
        /// </summary>
        public EnterpriseSessionRecorder(Guid id)
        {
            _guid = id;
            _itemStatus = Server.Instance.GetItemStatus();
            _ruleEngine = Server.Instance.GetRuleEngine();
        }

        /// <summary>
        /// Stores the configuration and queues, then resolves the host and creates an unconnected
        /// TCP socket. The blocking connect and all I/O happen on a new named thread running Run.
        /// It returns true once that thread has started. Any failure here is logged and gives
        /// false, and in that case no thread is started.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        public bool Connect(ConfigHost configHost, XQueue queue)
        {
            _configHost = configHost;
            _parentGuid = configHost.GuidParent;
            _outQueue = queue;
            _inQueue = new XQueue();

            try
            {
                // A session record for this Guid must already exist. Alarms and status details are
                // attached to it later, so without it the connection is refused.
                _serverSessionInfo = Server.Instance.getServerController().GetServerSessionInfo(_guid);
                if (_serverSessionInfo == null)
                    throw new Exception("ServerSessionInfo not found");

                IPHostEntry hostEntry = IPaddressResolve.instance.hostEntry(configHost.Address);
                if (hostEntry == null)
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Unable to resolve hostname: {0}", configHost.Address));

                // The first address is the fallback, and an IPv4 entry replaces it when one
                // exists. For example, a list of IPv6 address, IPv4 address picks the IPv4 one. An
                // empty list throws here and is handled by the catch below.
                IPAddress iPAddress = hostEntry.AddressList[0];
                foreach (IPAddress ipa in hostEntry.AddressList)
                {
                    if (ipa.AddressFamily == AddressFamily.InterNetwork) // only select IPv4 address
                    {
                        iPAddress = ipa;
                        break;
                    }
                }
                _endPoint = new IPEndPoint(iPAddress, configHost.Port);
                // The socket's address family comes from the chosen endpoint, so an IPv6-only host
                // still gets a matching socket.
                _mySocket = new Socket(_endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // The thread is not marked as background and is not kept. It ends only when Run
                // returns.
                System.Threading.Thread aThread1 = new System.Threading.Thread(Run, ThreadConstants.DefaultThreadStackSize);
                aThread1.Name = "EnterpriseSessionRecorder: " + configHost.Address;
                aThread1.Start();
                return true;
            }
            catch (Exception ex)
            {
                // Logs at info level and swallows the exception. The caller sees only the false
                // result.
                Loggers.Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Connect to: {0} failed with message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(ex)));
            }
            return false;
        }

        /// <summary>
        /// Passes the request on to the session of the parent server. It looks up the packet
        /// handler for this host type and then the enterprise session registered under _parentGuid.
        /// It returns null when either is missing. Token sign-in uses the result when no user name
        /// is configured.
        /// </summary>
        public string GetMasterToken()
        {
            string token = null;

            IPacketHandler pktHandler = Server.Instance.getPacketHandler(_configHost.Type);
            if (pktHandler != null)
            {
                IEnterpriseSession enterpriseSession = pktHandler.GetEnterpriseSession(_parentGuid);
                if (enterpriseSession != null)
                {
                    token = enterpriseSession.GetMasterToken();
                }
            }

            return token;
        }

        /// <summary>
        /// Body of the session thread. It connects, then polls the socket, the command queue and
        /// the host queue in one loop, sleeping 1 ms per pass. It stops when _shutDown is set or
        /// when an exception escapes. Whatever ends it, the finally block reports InDisconnected to
        /// the host and closes the socket.
        /// </summary>
        private void Run()
        {
            try
            {
                try
                {
                    Loggers.Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Attempt to establish connection to enterprise recording server: {0}", _configHost.URIs.Default.Authority));
                    // Connect blocks this thread. A failure leaves _mySocket null and _shutDown
                    // true, so the loop below is skipped and the code goes straight to the
                    // disconnect notification.
                    _mySocket.Connect(_endPoint);
                    if (!_mySocket.Connected)
                    {
                        _mySocket = null;
                        _shutDown = true;
                        Loggers.Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Error connecting to enterprise recording server: {0}", _configHost.URIs.Default.Authority));
                    }
                }
                catch (Exception ex)
                {
                    Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error connecting to enterprise recording server: {0} with message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(ex)), ex);
                    _mySocket = null;
                    _shutDown = true;
                }

                // Registers for InConfigLoaded only. The finally block below unregisters, so the
                // registration never outlives this thread.
                int recipientNo = _outQueue.RegisterRecipient(new List<MessageType> { MessageType.InConfigLoaded });
                try
                {
                    // UTF-16 little-endian without a byte-order mark. The sending code writes the
                    // FF FE mark by hand.
                    UnicodeEncoding encoding = new UnicodeEncoding(false, false);
                    UTF8Encoding utf8encoding = new UTF8Encoding();
                    // The decoders are created once and kept across reads. A multi-byte character
                    // split between two Receive calls is therefore carried over instead of being
                    // lost.
                    Decoder decoder = encoding.GetDecoder();
                    Decoder utf8decoder = utf8encoding.GetDecoder();
                    // Encoding is chosen from the first chunk only, and that choice holds for the
                    // life of the connection.
                    bool autoDetect = true;
                    bool useUnicode = true;

                    // Fixed read buffer. Each Receive takes at most 10000 bytes, and larger
                    // documents build up in _receiveBuffer over several reads.
                    byte[] bb = new byte[10000];

                    while (!_shutDown)
                    {
                        int count;
                        // Reads only when data is waiting, so the loop never blocks in Receive and
                        // can still service both queues.
                        if (_mySocket.Available > 0)
                        {
                            count = _mySocket.Receive(bb, 0, 10000, SocketFlags.None);
                            int start = 0;
                            // A leading 0xFF (the first byte of a little-endian mark) or a zero
                            // second byte (the high byte of an ASCII character in UTF-16LE)
                            // selects Unicode. Anything else selects UTF-8. The envelope strings
                            // are switched to match, so replies go out in the same encoding.
                            if (autoDetect)
                            {
                                // Check for Unicode
                                if (bb[0] == 0xFF || bb[1] == 0x00)
                                {
                                    useUnicode = true;

                                    XMLstart = XMLstartUnicode;
                                    XMLend = XMLendUnicode;
                                }
                                else
                                {
                                    useUnicode = false;
                                    XMLstart = XMLstartUTF8;
                                    XMLend = XMLendUTF8;
                                }
                                autoDetect = false;
                            }

                            if (useUnicode)
                            {
                                // GetCharCount on a stateful decoder includes any bytes carried
                                // over, so the array always fits the characters produced.
                                char[] chars = new char[decoder.GetCharCount(bb, start, count)];
                                int charCount = decoder.GetChars(bb, start, count, chars, 0);
                                _receiveBuffer += new string(chars, 0, charCount);
                            }
                            else
                            {
                                char[] chars = new char[utf8decoder.GetCharCount(bb, start, count)];
                                int charCount = utf8decoder.GetChars(bb, start, count, chars, 0);
                                _receiveBuffer += new string(chars, 0, charCount);
                            }

                            // One read can hold several documents. This loop extracts them until
                            // Concat finds no complete closing tag.
                            bool loop = true;
                            while (loop)
                            {
                                string[] info = new string[3];
                                if (Concat(info) > 0) // Is there a string to take out of the receive buffer ?
                                    DataReceived(info[0]);
                                else
                                    loop = false;
                            }
                        }
                        else if (_mySocket.Poll(1, SelectMode.SelectRead) && _mySocket.Available == 0)
                        {
                            // A readable socket with no bytes available means the peer closed the
                            // connection gracefully. This is the normal way the loop learns that
                            // the recorder went away.
                            Loggers.Log.Debug("EnterpriseSessionRecorder", string.Format(CultureInfo.InvariantCulture, "No data available on socket for enterprise recording server: {0}", _configHost.URIs.Default.Authority));
                            _shutDown = true;
                        }

                        // At most one command is handled per pass, so a burst of queued requests
                        // drains at about one per millisecond.
                        if (_inQueue.Count() != 0)	// any commands in "in" queue ?
                        {
                            Msg msg = _inQueue.Dequeue();

                            // Only InData and OutDisconnect are acted on. Any other message type
                            // taken from this queue is dropped.
                            if (msg.MessageId == MessageType.InData)
                            {
                                byte[] bytes = new byte[10000];
                                int offset = 0;

                                if (useUnicode)
                                {
                                    // In Unicode mode each document is preceded by the
                                    // little-endian byte-order mark. The receiver's Concat strips
                                    // U+FEFF the same way, so both sides treat the mark as
                                    // padding.
                                    bytes[0] = 0xFF;
                                    bytes[1] = 0xFE;
                                    offset = 2;
                                    count = encoding.GetBytes(msg.Data, 0, msg.Data.Length, bytes, offset);
                                }
                                else
                                {
                                    count = utf8encoding.GetBytes(msg.Data, 0, msg.Data.Length, bytes, offset);
                                }

                                // The extra 4 bytes cover the 2-byte mark and the 2 zero bytes
                                // written after the text. For example, 10 characters encode to 20
                                // bytes, the zeros go at indexes 22 and 23, and 24 bytes are sent.
                                if (useUnicode)
                                {
                                    bytes[count + offset] = 0;
                                    bytes[count + offset + 1] = 0;
                                    count += 4;   //CR LF 0 0
                                }

                                // Send can return fewer bytes than asked. In that case the
                                // remainder is resent from offset n until everything is written.
                                int n = _mySocket.Send(bytes, 0, count, SocketFlags.None);
                                if (n != count)
                                {
                                    Console.WriteLine("Debug: UPS .. send did NOT send all bytes !");
                                    // Worked case: count 24 and n 16 leave remain 8, and the next
                                    // Send starts at index 16.
                                    int remain = count - n;
                                    while (remain > 0)
                                    {
                                        int sent = _mySocket.Send(bytes, n, remain, SocketFlags.None);
                                        n += sent;
                                        remain -= sent;
                                    }

                                }
                            }
                            else if (msg.MessageId == MessageType.OutDisconnect)	// last message from GUI (never allow reconnect)
                            {
                                Loggers.Log.Debug("EnterpriseSessionRecorder", string.Format(CultureInfo.InvariantCulture, "OutDisconnect message received for enterprise recording server: {0}", _configHost.URIs.Default.Authority));
                                _shutDown = true;
                            }
                        }

                        // Local server session messages (only handle the ones intended for us)
                        if (_outQueue.Count(recipientNo) > 0)	// local messages for us ?
                        {
                            // Dequeue by recipient number only returns messages meant for this
                            // registration.
                            Msg msg = _outQueue.Dequeue(recipientNo);
                            // The host queue is shared, so a config-loaded notice for another
                            // server is ignored. For the parent server, the status list is
                            // requested again to refresh item states, but only once a status-list
                            // id is known.
                            if (msg.MessageId == MessageType.InConfigLoaded && msg.ServerId == _parentGuid)
                            {
                                if (!string.IsNullOrWhiteSpace(_statusListId))
                                    RequestStatusList(_guid, _statusListId);
                            }
                        }

                        // Yields the processor between polling passes. It also sets the pace at
                        // which queued commands are sent.
                        System.Threading.Thread.Sleep(1);
                    }
                }
                finally
                {
                    // Runs even if the loop throws, so the host queue never keeps a recipient for
                    // a dead thread.
                    _outQueue.UnregisterRecipient(recipientNo);
                }

                Loggers.Log.Debug("EnterpriseSessionRecorder", string.Format(CultureInfo.InvariantCulture, "Connection closed to enterprise recording server: {0}", _configHost.URIs.Default.Authority));
            }
            catch (CommunicationException cex)
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                    "Error communicating with: {0} with communication error message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(cex)), cex);
            }
            catch (Exception ex)
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error communicating with: {0} with message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(ex)), ex);
            }
            finally
            {
                // notify the host that the listen thread has died.
                _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InDisconnected);
                // The socket is null when the connect failed, and then there is nothing to close.
                if (_mySocket != null)
                {
                    _mySocket.Shutdown(SocketShutdown.Both);
                    _mySocket.Close();
                    _mySocket.Dispose();
                }
            }
        }

        /// <summary>
        /// Exposes the command queue so other code can push InData or OutDisconnect messages into
        /// this session's send loop.
        /// </summary>
        public XQueue Queue
        {
            get
            {
                return _inQueue;
            }
        }

        /// <summary>
        /// Takes the first complete document out of _receiveBuffer and puts it in buf[0]. It
        /// returns the document's length, or 0 when no closing root tag has arrived yet. It
        /// searches for the UTF-8 closing tag in both modes, because that text is also the start of
        /// the Unicode closing tag. The CRLF that follows is then skipped as leading padding on the
        /// next call.
        /// </summary>
        protected int Concat(string[] buf)
        {
            if (_receiveBuffer.Length > 0)
            {
                // Matching ignores case. The search starts at the start of the buffer, so the
                // first closing tag marks the end of the first document.
                int endData = _receiveBuffer.IndexOf(XMLendUTF8, StringComparison.OrdinalIgnoreCase);
                if (endData != -1)
                {
                    // endData becomes the absolute index just past the closing tag. It is then
                    // turned into a length by subtracting each skipped leading character.
                    endData += XMLendUTF8.Length;

                    // Remove newlines from start
                    int offset = 0;
                    bool loop = true;
                    // Skips LF, CR, NUL and the U+FEFF mark left over from the previous document
                    // or the sender's framing. Example: a buffer of CR, LF, then a 40-character
                    // document, then "ab" gives offset 2, endData 40, buf[0] the 40 characters,
                    // and "ab" remaining.
                    while (offset < _receiveBuffer.Length & loop)
                    {
                        char c = _receiveBuffer[offset];
                        if (c == 10 || c == 13 || c == 0 || c == 0xfeff)
                        {
                            offset++;
                            endData--;
                        }
                        else
                            loop = false;
                    }
                    // The text after the document, which may be a partial next document, stays
                    // buffered for the next call.
                    buf[0] = _receiveBuffer.Substring(offset, endData);
                    _receiveBuffer = _receiveBuffer.Substring(offset + endData);
                    return endData;
                }
            }
            return 0;
        }

        /// <summary>
        /// Parses one document and acts on each child of the root element in document order.
        /// Sign-in data from an anonymous reply is collected during the walk. The login command is
        /// built only after the walk, and only if no login reply was seen in the same document. Any
        /// exception, including a missing required element, is logged, and the rest of that
        /// document is skipped.
        /// </summary>
        protected void DataReceived(string data)
        {
            string signinID = "";
            string loginID = "";
            string classification = "";
            int phase = 0;

            // Blank input is ignored. A document that is not well-formed throws in LoadXml and
            // goes to the catch below.
            if (!string.IsNullOrWhiteSpace(data))
            {
                try
                {
                    bool unpackingBaseSystemInfo = false;
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(data);
                    // Only a root element with the product-prefixed Surveillance name is
                    // processed. Documents with any other root are parsed and then ignored.
                    XmlNodeList nodeList = xmlDoc.SelectNodes("/" + ProductConstants.CentralAPIPrefix + "Surveillance");
                    foreach (XmlNode rootNode in nodeList)
                    {
                        if (rootNode.Name == ProductConstants.CentralAPIPrefix + "Surveillance")
                        {
                            foreach (XmlNode childNode in rootNode)
                            {
                                string name = childNode.Name;
                                switch (name)
                                {
                                    case "alive":
                                        // Keep-alives are only forwarded to the host queue, with
                                        // no reply to the recorder.
                                        _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InAlive);
                                        break;
                                    case "base":
                                        // Sets a flag for later "object" children of this same
                                        // document, so UnpackSystemStatus is called only for
                                        // objects that come after a base of XMLSystemInfo.
                                        if (childNode.InnerText == "XMLSystemInfo")
                                        {
                                            unpackingBaseSystemInfo = true;
                                        }
                                        break;
                                    case "bubble":
                                        {
                                            // Handles one event notification. Its time is taken
                                            // from spawnTime, or from the current UTC time when
                                            // spawnTime is missing. A missing base, or a base of
                                            // XMLBubble, makes it a server-level alarm. Any other
                                            // base makes it a status change for an item nested
                                            // inside the source object.
                                            XmlNode spawnTimeNode = GetNode(childNode, "spawnTime");
                                            XmlNode baseNode = GetNode(childNode, "base");
                                            DateTime bubbleTime;
                                            if (spawnTimeNode != null)
                                            {
                                                // Parsed with the en-US culture no matter what the
                                                // machine culture is, so month and day order stay
                                                // fixed.
                                                bubbleTime = DateTime.Parse(spawnTimeNode.InnerText, CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.AllowWhiteSpaces);
                                                string format = GetAttribute(spawnTimeNode, "format");
                                                // A format attribute of "UTC" keeps the time as is.
                                                // Without it the time is read as server-local and
                                                // converted, so bubbleTime always leaves here as
                                                // UTC.
                                                if (format != null && format.Equals("UTC"))
                                                    bubbleTime = DateTime.SpecifyKind(bubbleTime, DateTimeKind.Utc);
                                                else
                                                {
                                                    DateTime hlp = DateTime.SpecifyKind(bubbleTime, DateTimeKind.Local);
                                                    bubbleTime = hlp.ToUniversalTime();
                                                }
                                            }
                                            else
                                                bubbleTime = DateTime.UtcNow;


                                            // GetNode accepts null, so a missing source element
                                            // and a missing object element both end up here as
                                            // null.
                                            XmlNode sourceNode = GetNode(GetNode(childNode, "source"), "object");
                                            if (sourceNode == null)  // there is no source object
                                                break;

                                            string id = sourceNode["id"].InnerText;

                                            // Server-level events read the status of the source
                                            // object directly and raise an alarm on this session.
                                            // No item state is changed.
                                            if (baseNode == null || baseNode.InnerText == "XMLBubble")
                                            {
                                                string serverStatus = sourceNode["status"].InnerText;
                                                Guid messageId = EventMessageConverter.ConvertToMessageId(serverStatus);
                                                Server.Instance.getServerController().CreateServerAlarm(_serverSessionInfo, serverStatus, messageId, _configHost);
                                                break;
                                            }

                                            // The nested object's id is upper-cased so it matches
                                            // the upper-cased ids stored by UnpackStatusObject.
                                            string objectID = sourceNode["object"]["id"].InnerText.ToUpper(CultureInfo.InvariantCulture);
                                            string objectName = sourceNode["object"]["name"].InnerText;
                                            string objectStatus = sourceNode["object"]["status"].InnerText;
                                            Guid objectGuid = Guid.Empty;
                                            // A missing or malformed guid leaves Guid.Empty. The
                                            // check further down then drops the event.
                                            try
                                            {
                                                objectGuid = new Guid(sourceNode["object"]["guid"].InnerText);
                                            }
                                            catch (Exception) { }
                                            int subType = 0;

                                            // With a valid Guid the aligned id is the Guid's
                                            // string form, which is also the key used to look up
                                            // the item in the status store.
                                            objectID = IdAlign(id, objectID, objectName, objectGuid, out subType);

                                            // Is there an image and has it a different timestamp - use that timestamp
                                            XmlNode imagesNode = GetNode(childNode, "images");
                                            // The image URL is read from the node that directly
                                            // follows the link element, not from inside the link.
                                            XmlNode linkNode = GetNode(imagesNode, "link");
                                            string imageURL = null;
                                            if (linkNode != null)
                                            {
                                                XmlNode urlNode = linkNode.NextSibling;
                                                if (urlNode != null)
                                                {
                                                    imageURL = urlNode.InnerText;
                                                }
                                                // Takes the text between "time=" and the next '&',
                                                // split on dashes. With exactly seven parts, the
                                                // last part is read as milliseconds and added at
                                                // 10000 ticks per millisecond. For example, a last
                                                // part of 250 adds 2500000 ticks.
                                                int start = imageURL.IndexOf("time=", StringComparison.OrdinalIgnoreCase) + 5;
                                                int end = imageURL.IndexOf('&', start);
                                                string utcString = imageURL.Substring(start, end - start);
                                                string[] values = utcString.Split(new char[] { '-' });
                                                if (values.Length == 7)
                                                {
                                                    // The new DateTime is marked UTC, because bubbleTime
                                                    // is already UTC at this point.
                                                    bubbleTime = new DateTime(bubbleTime.Ticks + Convert.ToInt32(values[6], CultureInfo.InvariantCulture) * 10000, DateTimeKind.Utc);
                                                }
                                                else
                                                    bubbleTime = new DateTime(bubbleTime.Ticks + 10000000, DateTimeKind.Utc);
                                            }

                                            if (objectGuid.Equals(Guid.Empty)) // We can only propagate events for known objects with Guid
                                                break;

                                            // Status changes are recorded against the parent
                                            // server's Guid, not this session's Guid.
                                            UpdateItemStatus(_parentGuid, objectID, objectStatus, bubbleTime);
                                        }
                                        break;
                                    case "reply":
                                        {
                                            // A reply without a token answers the initial
                                            // anonymous connection. It supplies the sign-in id and
                                            // classification that the login command built after
                                            // the walk needs, and it reports the session alive to
                                            // the host. Product name and version are optional and
                                            // used only for the log line.
                                            string token = GetAttribute(childNode, "token");
                                            if (token == null)
                                            {
                                                // Signin (anonymous)
                                                signinID = nodeList[0]["reply"]["object"]["id"].InnerText;
                                                classification = nodeList[0]["reply"]["object"]["classification"].InnerText;

                                                string productName = "";
                                                string productVersion = "";
                                                try
                                                {
                                                    productName = nodeList[0]["reply"]["product"]["name"].InnerText;
                                                    productVersion = nodeList[0]["reply"]["product"]["version"].InnerText;
                                                }
                                                catch (Exception)
                                                {
                                                }

                                                Loggers.Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Connection established to enterprise recording server: {0} Product: {1} {2}", _configHost.URIs.Default.Authority, productName, productVersion));

                                                _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InAlive);
                                                break;
                                            }
                                            // Token replies follow the chain started by the login
                                            // command. The login reply triggers the
                                            // status-condenser request, the condenser reply
                                            // triggers the status-list request, and the
                                            // status-list reply triggers the camera-statistics
                                            // request.
                                            switch (token)
                                            {
                                                case LOGIN_TOKEN:
                                                    {
                                                        // The id returned at login is reused as the
                                                        // destination of the status-condenser request.
                                                        XmlNode idNode = GetNode(GetNode(childNode, "object"), "id");
                                                        if (idNode != null)
                                                            loginID = idNode.InnerText;
                                                        XmlNode status = GetNode(GetNode(childNode, "object"), "status");
                                                        if (status == null)
                                                            break;
                                                        string statusText = status.InnerText;
                                                        // Setting phase to 1 or 2 stops the anonymous
                                                        // sign-in command from being sent again for this
                                                        // document. On success the status and system-info
                                                        // requests are queued first, and then the host is
                                                        // told the session is connected.
                                                        if (statusText.Equals("Enabled"))
                                                        {
                                                            phase = 1;
                                                            RequestStatus(_guid, loginID);
                                                            RequestSystemInfo(_guid);
                                                            _outQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InConnected);
                                                        }
                                                        else if (statusText.Equals("Error"))
                                                        {
                                                            // A failed login ends the session. The loop stops on
                                                            // its next check, and the host receives
                                                            // InDisconnected.
                                                            phase = 2;
                                                            XmlNode logText = GetNode(GetNode(childNode, "object"), "error");
                                                            Loggers.Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Error logging in to enterprise recording server: {0} with message: {1}", _configHost.URIs.Default.Authority, logText != null ? logText.InnerText : ""));
                                                            _shutDown = true;
                                                        }
                                                        break;
                                                    }
                                                case STATUS_TOKEN:
                                                    {
                                                        XmlNode idNode = GetNode(GetNode(childNode, "object"), "id");
                                                        if (idNode == null)
                                                            break;
                                                        // The id is stored before the status check, so a
                                                        // later InConfigLoaded can still request the list
                                                        // even if this reply was not Enabled.
                                                        _statusListId = idNode.InnerText;
                                                        XmlNode status = GetNode(GetNode(childNode, "object"), "status");
                                                        if (status == null || string.IsNullOrWhiteSpace(_statusListId))
                                                            break;
                                                        string statusText = status.InnerText;
                                                        // Only an Enabled condenser is asked for its status
                                                        // list.
                                                        if (!statusText.Equals("Enabled"))
                                                            break;
                                                        RequestStatusList(_guid, _statusListId);
                                                    }
                                                    break;
                                                case STATUSLIST_TOKEN:
                                                    {
                                                        // The status entries sit under object, then
                                                        // statuslist, then object inside the reply. Without
                                                        // that path nothing is unpacked and no statistics
                                                        // are requested.
                                                        XmlNode statusNode = GetNode(GetNode(GetNode(childNode, "object"), "statuslist"), "object");
                                                        if (statusNode == null)
                                                            break;
                                                        UnpackStatusList(_guid, _parentGuid, statusNode);
                                                        // Statistics are requested only after the id-to-Guid
                                                        // map has been filled from the status list, because
                                                        // that map is what matches statistics to items.
                                                        RequestCameraStatistics(_guid);
                                                    }
                                                    break;
                                                case CAMERASTATISTICS_TOKEN:
                                                    {
                                                        // Each object under statisticlist becomes a
                                                        // dictionary from child element name to text.
                                                        XmlNode statisticlistNode = GetNode(childNode, "statisticlist");
                                                        if (statisticlistNode == null)
                                                            break;
                                                        XmlNodeList objectNodesList = statisticlistNode.SelectNodes("object");
                                                        if (objectNodesList == null)
                                                            break;
                                                        foreach (XmlNode objectNode in objectNodesList)
                                                        {
                                                            Dictionary<string, string> info = new Dictionary<string, string>();
                                                            foreach (XmlNode infoNode in objectNode)
                                                            {
                                                                // A repeated child name inside one object makes Add
                                                                // throw. The catch at the end of this method logs
                                                                // it, and the remaining objects are skipped.
                                                                info.Add(infoNode.Name, infoNode.InnerText);
                                                            }

                                                            // UnpackCameraStatus reads id, classification and
                                                            // running from the dictionary without checking they
                                                            // exist, so each statistics object must carry them.
                                                            UnpackCameraStatus(info);
                                                        }
                                                    }
                                                    break;
                                                default:
                                                    {
                                                        // Unknown tokens are only checked for a base of
                                                        // Error, which is logged at info level. Other
                                                        // unknown replies are ignored.
                                                        XmlNode baseNode = GetNode(childNode, "base");
                                                        if (baseNode != null && baseNode.InnerText == "Error")
                                                        {
                                                            string errorMsg = GetNode(childNode, "error").InnerText;
                                                            Loggers.Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Error in base XML on enterprise recording server: {0} with message: {1}", _configHost.URIs.Default.Authority, errorMsg));
                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                        break;
                                    case "object":
                                        // These are system-info objects. The flag is set by an
                                        // earlier base element in the same document, and the
                                        // results are stored on the parent server's session.
                                        if (unpackingBaseSystemInfo == true)
                                        {
                                            UnpackSystemStatus(_parentGuid, childNode);
                                        }
                                        break;
                                }
                            }
                        }
                    }

                    // A sign-in id means an anonymous reply arrived in this document. A phase of 0
                    // means no login reply was handled in the same document.
                    if (phase == 0 && !string.IsNullOrEmpty(signinID)) // phase = 0, Login handled anonymously
                    {
                        string t;
                        // A configured user name selects a user and password sign-in. Otherwise a
                        // token from the parent session is used, and the result of GetMasterToken
                        // goes into the command as it is.
                        if (!string.IsNullOrWhiteSpace(_configHost.UserName))
                        {
                            string password = "";
                            if (!string.IsNullOrEmpty(_configHost.Password))
                            {
                                password = _configHost.Password;
                            }

                            // The user name and password are escaped as XML text before insertion.
                            // The classification and sign-in id are inserted exactly as received.
                            t = XMLstart + "<command token=\"" + LOGIN_TOKEN + "\"><base>XMLSignIn</base><action><commandName>Sign In</commandName><destinations><object><classification>" + classification + "</classification><id>" + signinID + "</id></object></destinations></action><parameter><login><user>" + System.Security.SecurityElement.Escape(_configHost.UserName) + "</user><pass>" + System.Security.SecurityElement.Escape(password) + "</pass></login></parameter></command>" + XMLend;
                        }
                        else
                        {
                            t = XMLstart + "<command token=\"" + LOGIN_TOKEN + "\"><base>XMLSignIn</base><action><commandName>Token Sign In</commandName><destinations><object><classification>" + classification + "</classification><id>" + signinID + "</id></object></destinations></action><parameter><login><token>" + GetMasterToken() + "</token></login></parameter></command>" + XMLend;
                        }

                        // Queued on this session's command queue, so Run sends it on a later pass,
                        // after this method returns.
                        _inQueue.Enqueue(_inQueue, _guid, _configHost.Address, MessageType.InData, t);
                    }
                }
                catch (Exception ex)
                {
                    // Decoding errors end processing of this document only. The connection stays
                    // open.
                    Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Error decoding received data from enterprise recording server: {0} with message: {1}", _configHost.URIs.Default.Authority, ExceptionTools.GetInnerMessage(ex)), ex);
                }
            }
        }

        /// <summary>
        /// Returns the first direct child with exactly this name, or null. A null parent gives
        /// null, so calls like GetNode(GetNode(x, "a"), "b") never throw and the caller checks only
        /// the final result.
        /// </summary>
        private XmlNode GetNode(XmlNode currNode, string name)
        {
            if (currNode == null)
                return null;
            XmlNode node = currNode.FirstChild;
            while (node != null && node.Name != name)
            {
                node = node.NextSibling;
            }
            return node;
        }

        /// <summary>
        /// Reads an attribute by scanning the element's markup instead of its attribute collection.
        /// It finds the element name in OuterXml, keeps the text up to the first '&gt;', then
        /// returns the value between attr=" and the next quote. Example: &lt;spawnTime
        /// format="UTC"&gt; gives "UTC". A missing attribute gives null.
        /// </summary>
        private string GetAttribute(XmlNode currNode, string attr)
        {
            // The first case-insensitive match of the element name is taken. For an element's own
            // markup, that is the opening tag.
            int start1 = currNode.OuterXml.IndexOf(currNode.Name, StringComparison.OrdinalIgnoreCase);
            if (start1 == -1)
                return null;
            start1 += currNode.Name.Length;
            int end1 = currNode.OuterXml.IndexOf(">", start1, StringComparison.OrdinalIgnoreCase);
            if (end1 == -1)
                return null;
            string foo = currNode.OuterXml.Substring(start1, end1 - start1);
            int start = foo.IndexOf(attr + "=\"", StringComparison.OrdinalIgnoreCase);
            if (start == -1)
                return null;
            // Skips past the attribute name, the equals sign and the opening quote, which is why 2
            // is added to the length.
            start += attr.Length + 2;
            int end = foo.IndexOf("\"", start, StringComparison.OrdinalIgnoreCase);
            if (end == -1)
                return null;
            return foo.Substring(start, end - start);
        }

        /// <summary>
        /// Builds the id used to look up items. A non-empty Guid wins and is returned as its string
        /// form. An id that already starts with the server id is kept. A leading underscore is
        /// appended to the server id. Otherwise the result is server id, underscore, id,
        /// underscore, name. Example: "REC1", "CAM2", "Door" gives "REC1_CAM2_Door". subType is 1
        /// only when id is "BUTTON".
        /// </summary>
        private string IdAlign(string serverId, string id, string name, Guid guid, out int subType)
        {
            subType = 0;
            if (id == "BUTTON")   // Handle the fact that we have two object's with same id !
                subType = 1;

            // The subType is set before this early return, so callers get it even when the Guid
            // decides the id.
            if (!guid.Equals(Guid.Empty))
                return guid.ToString();

            if (id.StartsWith(serverId, StringComparison.OrdinalIgnoreCase))
                return id;
            if (id.StartsWith("_", StringComparison.Ordinal))
                return serverId + id;
            string ret = serverId + "_" + id + "_" + name;
            // Results longer than 128 characters are logged and cut to their first 125 characters.
            if (ret.Length > 128)
            {
                Loggers.Log.Info(this, "Id was too long:" + ret);
                return ret.Substring(0, 125);
            }
            return ret;
        }

        /// <summary>
        /// Queues the system-info request with an interval element of 10. The replies are read
        /// through the base XMLSystemInfo flag in DataReceived.
        /// </summary>
        private void RequestSystemInfo(Guid serverGuid)
        {
            string t = XMLstart + "<command><base>XMLSimpleCommand</base><action><commandName>Request Systeminfo</commandName><interval>10</interval></action></command>" + XMLend;

            _inQueue.Enqueue(_inQueue, serverGuid, _configHost.Address, MessageType.InData, t);
        }

        /// <summary>
        /// Queues the status-condenser request for the user id from login, tagged with STATUS_TOKEN
        /// so the reply is routed to the matching case.
        /// </summary>
        private void RequestStatus(Guid serverGuid, string signinID)
        {
            string t = XMLstart + "<command token=\"" + STATUS_TOKEN + "\"><base>XMLSimpleCommand</base><action><commandName>Request Status Condenser</commandName><destinations><object><classification>User</classification><id>" + signinID + "</id></object></destinations></action></command>" + XMLend;

            _inQueue.Enqueue(_inQueue, serverGuid, _configHost.Address, MessageType.InData, t);
        }

        /// <summary>
        /// Queues a status request for the given status list, tagged with STATUSLIST_TOKEN. It is
        /// called both from the condenser reply and from an InConfigLoaded notice.
        /// </summary>
        private void RequestStatusList(Guid serverGuid, string statusListID)
        {
            string t = XMLstart + "<command token=\"" + STATUSLIST_TOKEN + "\"><base>XMLSimpleCommand</base><action><commandName>Request Status</commandName><destinations><object><classification>StatusList</classification><id>" + statusListID + "</id></object></destinations></action></command>" + XMLend;

            _inQueue.Enqueue(_inQueue, serverGuid, _configHost.Address, MessageType.InData, t);
        }
        
        /// <summary>
        /// Queues the statistics request with resetstatistics set to no. It does nothing when the
        /// session record is missing or marked with AMWrapVersion 1. UnpackStatusObject sets that
        /// version to 2 when an object carries a guid.
        /// </summary>
        public void RequestCameraStatistics(Guid serverGuid)
        {
            ServerSessionInfo serverSessionInfo = Server.Instance.getServerController().GetServerSessionInfo(serverGuid);
            if (serverSessionInfo == null || serverSessionInfo.AMWrapVersion == 1)
                return;
            string t = XMLstart + "<command token=\"" + CAMERASTATISTICS_TOKEN + "\"><base>XMLSimpleCommand</base><action><commandName>Request Statistics List</commandName><resetstatistics>no</resetstatistics></action></command>" + XMLend;

            _inQueue.Enqueue(_inQueue, serverGuid, _configHost.Address, MessageType.InData, t);
        }
 
        /// <summary>
        /// Walks the status-list children in document order. The id seen so far is used as the
        /// server id for every following object entry, so an id element must come before the
        /// objects it prefixes. Any exception is logged and stops the rest of the list.
        /// </summary>
        private void UnpackStatusList(Guid serverGuid, Guid cameraParentGuid, XmlNode statusNode)
        {
            String alarmID = "";
            try
            {
                foreach (XmlNode node in statusNode)
                {
                    string name = node.Name;
                    switch (name)
                    {
                        case "id":
                            // Upper-cased for the same reason as item ids, so prefix checks in
                            // IdAlign line up with upper-cased object ids.
                            alarmID = node.InnerText.ToUpper(CultureInfo.InvariantCulture);
                            break;
                        case "aliveinterval":
                            // The parsed interval is handed to the server controller for this
                            // session's Guid.
                            string aliveIntervalString = node.InnerText;
                            int aliveInterval = 120;
                            int.TryParse(aliveIntervalString, out aliveInterval);
                            Server.Instance.getServerController().SetAliveInterval(serverGuid, aliveInterval);
                            break;
                        case "object":
                            // Each object entry is processed right away, so a later id element
                            // changes the prefix only for the entries after it.
                            UnpackStatusObject(serverGuid, cameraParentGuid, alarmID, node);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Log.Error(this, string.Format(CultureInfo.InvariantCulture, "UnpackStatusList: {0}", ExceptionTools.GetInnerMessage(ex)), ex);
            }
        }

        /// <summary>
        /// Collects id, name, status and guid from one status entry. Only entries with a guid are
        /// recorded: they fill the id-to-Guid map and update item state at the current UTC time.
        /// Entries without a guid are aligned and then dropped.
        /// </summary>
        private void UnpackStatusObject(Guid serverGuid, Guid cameraParentGuid, string serverId, XmlNode node)
        {
            string name = "";
            string id = "";
            string status = "";
            Guid guid = Guid.Empty;

            foreach (XmlNode n in node)
            {
                string name2 = n.Name;
                switch (name2)
                {
                    case "id":
                        id = n.InnerText.ToUpper(CultureInfo.InvariantCulture);
                        break;
                    case "name":
                        name = n.InnerText;
                        break;
                    case "status":
                        status = n.InnerText;
                        break;
                    case "guid":
                        // A guid element also marks the session as AMWrapVersion 2, and
                        // RequestCameraStatistics needs that before it will send anything.
                        ServerSessionInfo serverSessionInfo = Server.Instance.getServerController().GetServerSessionInfo(serverGuid);
                        if (serverSessionInfo != null)
                            serverSessionInfo.AMWrapVersion = 2;  // Tell session is using AMWrapVersion 2

                        // A malformed guid throws here. The exception reaches UnpackStatusList,
                        // which skips the remaining entries.
                        guid = new Guid(n.InnerText);
                        break;
                }
            }

            int subType;
            // Because the guid is non-empty whenever the result is used, the aligned id here is
            // always the Guid string.
            string iddummy = IdAlign(serverId, id, name, guid, out subType);

            if (guid != Guid.Empty)
            {
                // The map key is the upper-cased recorder id, which is the same form
                // UnpackCameraStatus looks up. A later entry with the same id replaces the earlier
                // Guid.
                _idToGuidConversion[id] = guid; // Save conversion from Id to Guid
                UpdateItemStatus(cameraParentGuid, iddummy, status, DateTime.UtcNow);
            }
        }

        /// <summary>
        /// Converts a system-info object into status details stored on the session of the given
        /// server Guid. Number parsing uses TryParse with the en-US culture, so a malformed value
        /// becomes 0. A missing required element such as cpuusage or memoryused throws, and
        /// DataReceived logs it.
        /// </summary>
        private void UnpackSystemStatus(Guid serverGuid, XmlNode node)
        {
            ServerSessionInfo serverSessionInfo = Server.Instance.getServerController().GetServerSessionInfo(serverGuid);
            if (serverSessionInfo != null)
            {
                EnterpriseRecorderStatusDetails statusDetails = new EnterpriseRecorderStatusDetails();
                CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");

                // CPU Usage
                double cpuUsageDecimal;
                double.TryParse(node["cpuusage"].InnerText, System.Globalization.NumberStyles.Number, culture, out cpuUsageDecimal);
                // The recorder reports a fraction, which is scaled to a percentage and rounded.
                // For example, 0.4567 becomes 46.
                statusDetails.CpuUsage = (UInt64)Math.Round(cpuUsageDecimal * 100.0);

                // CPU Peak Usage
                double cpuPeakDecimal;
                double.TryParse(node["cpupeak"].InnerText, System.Globalization.NumberStyles.Number, culture, out cpuPeakDecimal);
                statusDetails.CpuPeak = (UInt64)Math.Round(cpuPeakDecimal * 100.0);

                // MB Unit is used in XML, not real MB (*1024*1024)
                // Memory
                UInt64 memoryused = 0;
                UInt64.TryParse(node["memoryused"].InnerText, out memoryused);
                // Example: memoryused 512 gives 536870912 bytes. All memory and disk figures use
                // the same factor of 1024 squared.
                statusDetails.MemoryUsed = memoryused * 1024 * 1024;
                UInt64 memoryfree = 0;
                UInt64.TryParse(node["memoryfree"].InnerText, out memoryfree);
                statusDetails.MemoryFree = memoryfree * 1024 * 1024;

                // Virtual Memory
                UInt64 virtualused = 0;
                UInt64.TryParse(node["virtualused"].InnerText, out virtualused);
                statusDetails.VirtualUsed = virtualused * 1024 * 1024;
                UInt64 virtualfree = 0;
                UInt64.TryParse(node["virtualfree"].InnerText, out virtualfree);
                statusDetails.VirtualFree = virtualfree * 1024 * 1024;

                // Drives - either specific Recorder and Archive disks or generic Disks
                List<IDiskStatusDetail> diskStatusesDetails = new List<IDiskStatusDetail>();
                // The two-list format is used only when both recorderdiskfree and archivediskfree
                // are present. If only one of them is present, the single diskfree element is used
                // when it exists, and otherwise the disk list is empty.
                if (node["recorderdiskfree"] != null && node["archivediskfree"] != null) // New XML
                {
                    // Recordingpath drives
                    if (node["recorderdiskfree"] != null)
                    {
                        foreach (XmlNode rp in node["recorderdiskfree"].SelectNodes("disk"))
                        {
                            IDiskStatusDetail diskStatusDetail = new DiskStatusDetail();
                            diskStatusDetail.Path = rp["name"].InnerText;
                            UInt64 diskfree = 0;
                            UInt64.TryParse(rp["diskfree"].InnerText, out diskfree);
                            diskStatusDetail.FreeSpace = diskfree * 1024 * 1024;
                            diskStatusDetail.DiskType = DiskStatusDetailType.Recorder;
                            diskStatusesDetails.Add(diskStatusDetail);
                        }
                    }

                    // Archive drives
                    if (node["archivediskfree"] != null)
                    {
                        foreach (XmlNode archive in node["archivediskfree"].SelectNodes("disk"))
                        {
                            IDiskStatusDetail diskStatusDetail = new DiskStatusDetail();
                            diskStatusDetail.Path = archive["name"].InnerText;
                            UInt64 diskfree = 0;
                            UInt64.TryParse(archive["diskfree"].InnerText, out diskfree);
                            diskStatusDetail.FreeSpace = diskfree * 1024 * 1024;
                            diskStatusDetail.DiskType = DiskStatusDetailType.Archive;
                            diskStatusesDetails.Add(diskStatusDetail);
                        }
                    }
                }
                else if (node["diskfree"] != null) // Old XML
                {
                    IDiskStatusDetail diskStatusDetail = new DiskStatusDetail();
                    // The single-value format has no path, so a fixed path is stored and the disk
                    // is classed as a recorder disk.
                    diskStatusDetail.Path = "C:\\"; // path unknown
                    UInt64 diskfree = 0;
                    UInt64.TryParse(node["diskfree"].InnerText, out diskfree);
                    diskStatusDetail.FreeSpace = diskfree * 1024 * 1024;
                    diskStatusDetail.DiskType = DiskStatusDetailType.Recorder;
                    diskStatusesDetails.Add(diskStatusDetail);
                }
                statusDetails.DiskStatusDetails = diskStatusesDetails.ToArray();


                // Network adapters
                List<INetworkAdapterStatusDetail> networkAdapterStatusDetails = new List<INetworkAdapterStatusDetail>();
                if (node["networkinfo"] != null)
                {
                    foreach (XmlNode networkInfo in node["networkinfo"].SelectNodes("networkcard"))
                    {
                        INetworkAdapterStatusDetail networkAdapterStatusDetail = new NetworkAdapterStatusDetail();
                        networkAdapterStatusDetail.Name = networkInfo["name"].InnerText;
                        double percentNetworkUtilization;
                        double.TryParse(networkInfo["networkutilization"].InnerText, System.Globalization.NumberStyles.Number, culture, out percentNetworkUtilization);
                        // Negative utilization is clamped to 0. A value that cannot be parsed is
                        // also 0, because TryParse outputs 0 on failure.
                        networkAdapterStatusDetail.PercentNetworkUtilization = percentNetworkUtilization >= 0.0 ? percentNetworkUtilization : 0.0;
                        // Unlike the other fields, networkusage uses Parse, so a non-numeric value
                        // throws and the session's status details are not replaced.
                        networkAdapterStatusDetail.BytesTotalPerSec = UInt64.Parse(networkInfo["networkusage"].InnerText, CultureInfo.InvariantCulture);
                        networkAdapterStatusDetails.Add(networkAdapterStatusDetail);
                    }
                }
                statusDetails.NetworkAdapterStatusDetails = networkAdapterStatusDetails.ToArray();


                // The whole details object is replaced in one assignment, and only after every
                // field has been filled.
                serverSessionInfo.StatusDetails = statusDetails;
            }
        }

        /// <summary>
        /// Applies one statistics entry to a known camera item. Only CameraElement entries whose id
        /// is in the id-to-Guid map and whose item exists are used. A running value other than YES
        /// in any case sets both error states. Connection lost or established is marked only when
        /// SetItemState reports a change in ErrorNoConnection.
        /// </summary>
        private void UnpackCameraStatus(Dictionary<string, string> info)
        {
            string id = info["id"].ToUpper(CultureInfo.InvariantCulture);
            string classification = info["classification"];
            if (classification != "CameraElement")
                return;

            if (id == null)
                return;

            Guid objectGuid;
            // Ids not seen in an earlier status list are ignored, because the Guid is the only
            // link to the stored item.
            if (_idToGuidConversion.TryGetValue(id, out objectGuid))
            {
                BaseItem bi = Server.Instance.GetItemStatus().Item(objectGuid.ToString());
                if (bi != null)
                {
                    // The comparison is upper-cased, so "yes" and "Yes" both count as running.
                    bool error = !info["running"].ToUpperInvariant().Equals("YES");
                    SetItemState(bi, "Error", error);
                    // Only the return value for ErrorNoConnection is used. The Error state is set
                    // on the same item and on its related items, but its result is not checked.
                    bool crossEvent = SetItemState(bi, "ErrorNoConnection", error);
                    if (crossEvent)
                    {
                        if (error)
                            SetItemConnectionLost(bi);
                        else
                            SetItemConnectionEstablished(bi);
                    }

                    CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
                    // Each optional figure is passed as null when its element is missing. A value
                    // that is present but not numeric throws, and DataReceived logs it.
                    int? normalWidth = info.ContainsKey("width") ? int.Parse(info["width"], CultureInfo.InvariantCulture) : (int?)null;
                    int? normalHeight = info.ContainsKey("height") ? int.Parse(info["height"], CultureInfo.InvariantCulture) : (int?)null;
                    double? normalFps = info.ContainsKey("fps") ? double.Parse(info["fps"], System.Globalization.NumberStyles.Number, culture) : (double?)null;
                    double? configuredFps = info.ContainsKey("configuredfps") ? double.Parse(info["configuredfps"], System.Globalization.NumberStyles.Number, culture) : (double?)null;
                    ulong? defaultStreamBytesPerSecond = info.ContainsKey("imagesizebytes") ? UInt64.Parse(info["imagesizebytes"], CultureInfo.InvariantCulture) : (UInt64?)null;

                    // The last argument is always null here.
                    bi.UpdateStatusDetails(normalWidth, normalHeight, normalFps, configuredFps, defaultStreamBytesPerSecond, null);
                }
            }
        }

        /// <summary>
        /// Turns a recorder status into item state and rule-engine events for the item with this
        /// id. Enabled and Disabled on their own are ignored. Failed becomes Enabled followed by
        /// Not Responding. Two statuses are renamed: Archive Move Failure to Archive Failure, and
        /// Motion Ended to Motion Stopped. Any other status passes through unchanged.
        /// </summary>
        private void UpdateItemStatus(Guid cameraParentGuid, string id, string status, DateTime dateTime)
        {
            if (status == "Enabled" || status == "Disabled")
                return;

            BaseItem bi = _itemStatus.Item(id);
            if (bi != null)
            {
                List<string> events = new List<string>();
                // Failed is the only path that reaches the Enabled case below, because a direct
                // Enabled or Disabled status already returned at the top.
                if (status == "Failed")
                {
                    events.Add("Enabled");
                    events.Add("Not Responding");
                }
                else if (status == "Archive Move Failure")
                    events.Add("Archive Failure");
                else if (status == "Motion Ended")
                    events.Add("Motion Stopped");
                else
                    events.Add(status);

                foreach (string serverStatus in events)
                {
                    // Every status produces an event unless its case sets crossEvent. Only Enabled
                    // and Disabled do, so they produce an event only when the state actually
                    // changes, while motion and responding statuses produce one every time.
                    bool crossEvent = true;
                    bool connectionCrossEvent = false;
                    switch (serverStatus)
                    {
                        case "Not Responding":
                            SetItemState(bi, "Error", true);
                            connectionCrossEvent = SetItemState(bi, "ErrorNoConnection", true);
                            break;
                        case "Responding":
                            SetItemState(bi, "Error", false);
                            connectionCrossEvent = SetItemState(bi, "ErrorNoConnection", false);
                            break;
                        case "Enabled":
                            crossEvent = SetItemState(bi, "Enabled", true);
                            break;
                        case "Disabled":
                            crossEvent = SetItemState(bi, "Enabled", false);
                            break;
                        case "Motion Detected":
                            SetItemState(bi, "Motion", true);
                            break;
                        case "Motion Stopped":
                            SetItemState(bi, "Motion", false);
                            break;
                    }

                    // Connection marking follows the ErrorNoConnection change alone, so a repeated
                    // Not Responding marks the connection lost only once.
                    if (connectionCrossEvent)
                    {
                        if (serverStatus == "Not Responding")
                            SetItemConnectionLost(bi);
                        else if (serverStatus == "Responding")
                            SetItemConnectionEstablished(bi);
                    }

                    if (crossEvent)
                    {
                        Guid messageId = EventMessageConverter.ConvertToMessageId(serverStatus);
                        // The event carries the item's identifier within the parent server, the
                        // renamed status text, and the bubble or current time passed in.
                        BaseEvent EP = TypeConverter.CreateSystemEvent(TypeConverter.GetItemFQID(bi, cameraParentGuid), bi.Name, serverStatus, messageId, dateTime);
                        _ruleEngine.ProcessEvent(EP, false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the state on the item and then on each of its related items that exists in the
        /// store. Only the primary item's SetState result is returned. UpdateItemStatus and
        /// UnpackCameraStatus use that result to decide whether to mark the connection or raise an
        /// event.
        /// </summary>
        private bool SetItemState(BaseItem item, string itemState, bool enabled)
        {
            bool crossEvent = item.SetState(itemState, enabled);
            // Related ids not found in the store are skipped without an error.
            foreach (string s in item.RelatedItems)
            {
                BaseItem relatedItem = _itemStatus.Item(s);
                if (relatedItem != null)
                {
                    relatedItem.SetState(itemState, enabled);
                }
            }
            return crossEvent;
        }

        /// <summary>
        /// Marks the connection lost on the item and on every related item found in the store, so
        /// the related items follow the primary item's connection state.
        /// </summary>
        private void SetItemConnectionLost(BaseItem item)
        {
            item.MarkConnectionLost();
            foreach (string s in item.RelatedItems)
            {
                BaseItem relatedItem = _itemStatus.Item(s);
                if (relatedItem != null)
                    relatedItem.MarkConnectionLost();
            }
        }

        /// <summary>
        /// Marks the connection established on the item and its related items, mirroring
        /// SetItemConnectionLost, and follows the same rule for related ids not found in the store.
        /// </summary>
        private void SetItemConnectionEstablished(BaseItem item)
        {
            item.MarkConnectionEstablished();
            foreach (string s in item.RelatedItems)
            {
                BaseItem relatedItem = _itemStatus.Item(s);
                if (relatedItem != null)
                    relatedItem.MarkConnectionEstablished();
            }
        }

    }
}
