/*
 * Reads records from one TCP connection or one UDP datagram of a configured data source, decodes
 * them with the data source's encoding, and tests them against the regular expressions of the
 * generic events defined for that source. For TCP, RunTcp loops over GetNextRecord. That method
 * uses separator-delimited stream reading, carrying leftover bytes between calls in _pendingBytes,
 * or block reading when no separator is configured. A UDP session handles its single datagram
 * inside the constructor. Every record goes through HandleRecord, which sends trigger commands for
 * matching events, optionally echoes a statistics line, and posts receive and match notifications.
 * The record counter and the name-to-item cache of trigger events are static, so all sessions
 * share them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Generic.Events.Background
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// One instance per TCP connection or per UDP datagram. Status reads Starting until RunTcp
    /// begins, Started while records are processed, then Closing and Closed as the session winds
    /// down; a UDP session is already Closed when its constructor returns.
    /// </summary>
    internal class DataSourceSession
    {
        public enum Stati
        {
            None,
            Starting,
            Started,
            Closing,
            Closed,
        }

        /// <summary>
        /// Shared by every session and changed only through the RecordCount getter under
        /// _recordCountGuard.
        /// </summary>
        private static int _recordCount = 0;
        private static object _recordCountGuard = new object();

        /// <summary>
        /// Each read increments the shared counter and returns the new value, so reading has a side
        /// effect and yields 1, 2, 3 and so on. When the count would pass Int32.MaxValue - 2 it
        /// wraps back to 1, so the stored value never overflows and every returned value lies
        /// between 1 and Int32.MaxValue - 2.
        /// </summary>
        private static int RecordCount
        {
            get
            {
                int result;
                lock (_recordCountGuard)
                {
                    _recordCount++;
                    if (_recordCount > Int32.MaxValue - 2)
                        _recordCount = 1;
                    result = _recordCount;
                }
                return result;
            }
        }

        private DataSource _dataSource;
        private Socket _socket;
        private UdpClient _udpClient;
        private IPEndPoint _remoteEndPoint;
        /// <summary>
        /// Bytes that followed a separator in GetNextStreamRecord; they start the buffer on the
        /// next call, and null means nothing is carried over.
        /// </summary>
        private byte[] _pendingBytes = null;
        /// <summary>
        /// Shared by every session and never cleared or refreshed, so a renamed or deleted trigger
        /// event keeps resolving to the cached item. Lookups and adds both take the lock.
        /// </summary>
        private static Dictionary<string, Item> _shadowEventCache = new Dictionary<string, Item>();

        private Stati _status;
        /// <summary>
        /// Applied to the TCP socket at the start of each stream read. RunTcp may replace it with a
        /// value from the data source name, and a value of zero or less leaves the socket's timeout
        /// as it is.
        /// </summary>
        private int _receiveTimeoutSeconds = 120;

        private DataSourceSession() {}

        /// <summary>
        /// Prepares a TCP session without reading anything; reading starts only when RunTcp is
        /// called. The UDP fields stay null, so HandleRecord echoes over the socket.
        /// </summary>
        public DataSourceSession(Socket socket, DataSource dataSource)
        {
            _socket = socket;
            _udpClient = null;
            _remoteEndPoint = null;
            _dataSource = dataSource;
            _status = Stati.Starting;
        }

        /// <summary>
        /// Processes the whole datagram synchronously inside the constructor: the bytes are decoded
        /// as one record and handled, any exception is only traced, and the session is Closed by
        /// the time construction returns. The UDP client itself is not closed here.
        /// </summary>
        public DataSourceSession(UdpClient udpClient, IPEndPoint remoteEndPoint, DataSource dataSource, byte[] bytes)
        {
            _socket = null;
            _udpClient = udpClient;
            _remoteEndPoint = remoteEndPoint;
            _dataSource = dataSource;
            _status = Stati.Started;

            int id = System.Threading.Thread.CurrentThread.ManagedThreadId;
            string message = string.Format("MiGV: [{2}] UDP datagram from data source {0} with {1} bytes", dataSource.Name, bytes.Length, id);
            Trace.WriteLine(message);

            try
            {
                string record = GetRecord(bytes);
                HandleRecord(record);
            }
            catch (Exception e)
            {
                message = string.Format("MiGV: [{1}] Exception: {0}", e.Message, id);
                Trace.WriteLine(message);
            }
            finally
            {
                _status = Stati.Closed;
            }
        }

        public Socket Socket
        {
            get { return _socket; }
        }

        public DataSource DataSource
        {
            get { return _dataSource; }
        }

        public Stati Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Handles one decoded record in a fixed order. First it fires the matching events, then it
        /// builds and possibly echoes a statistics line, then it posts one receive indication
        /// carrying the record and one match indication for each fired event name.
        /// </summary>
        private void HandleRecord(string record)
        {
            int id = System.Threading.Thread.CurrentThread.ManagedThreadId;
            string message = string.Format("MiGV: [{0}] Record with {1} characters: {2}", id, record.Length, record);
            Trace.WriteLine(message);

            // Match and fire events
            GenericEvent[] matches = FireMatchingEvents(record);

            // Echo if requested, or if logging is enabled
            if (_dataSource.Echo == DataSourceBase.EchoType.Statistics || _dataSource.Log)
            {
                // The line has the form count,length,matches followed by each fired event name.
                // For example, the 5th record, 12 characters long and firing events A and B, gives
                // "5,12,2,A,B". The shared counter advances whenever Echo is Statistics or Log is
                // set, even if nothing is sent.
                StringBuilder statLine = new StringBuilder();
                statLine.Append(RecordCount.ToString());
                statLine.Append(",");
                statLine.Append(record.Length.ToString());
                statLine.Append(",");
                statLine.Append(matches.Length.ToString());
                foreach (GenericEvent grEvent in matches)
                {
                    statLine.Append(",");
                    statLine.Append(grEvent.Name);
                }
                string newRecord = statLine.ToString();

                // Echo if requested
                if (_dataSource.Echo == DataSourceBase.EchoType.Statistics)
                {
                    // Uses the TCP socket when the session has one and otherwise sends to the UDP
                    // sender's endpoint. The line is encoded with the data source's encoding plus
                    // CRLF, and a failure is only traced, so record handling goes on.
                    try
                    {
                        // Encode respond
                        byte[] echoBytes = Encoding.GetEncoding(_dataSource.Encoding).GetBytes(newRecord + "\r\n");

                        // Echo back TCP
                        if (_socket != null)
                        {
                            // Send the entire record to the connected client
                            _socket.Send(echoBytes, echoBytes.Length, SocketFlags.None);
                        }
                        // Echo back UDP
                        else if (_udpClient != null && _remoteEndPoint != null)
                        {
                            _udpClient.Send(echoBytes, echoBytes.Length, _remoteEndPoint);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("MiGV: Echo exception: " + e.Message);
                    }
                }
            }

            // Dispatch messages for data sources connected to this background plugin thread
            Message notificationMessage = new Message(GenericEventsDefinition.ReceiveIndication, record);
            // Posted for every record, including records that matched no event.
            EnvironmentManager.Instance.PostMessage(notificationMessage);

            // Only events whose trigger item was found and sent a trigger command are listed,
            // because FireMatchingEvents leaves out matches whose item is missing.
            foreach (GenericEvent grEvent in matches)
            {
                notificationMessage = new Message(GenericEventsDefinition.MatchIndication, grEvent.Name);
                EnvironmentManager.Instance.PostMessage(notificationMessage);
            }
        }

        /// <summary>
        /// Runs the blocking read loop on the calling thread until GetNextRecord signals the end or
        /// returns nothing. It then hands the socket to GuardedSocketList.RemoveFinalize, which
        /// shuts the socket down and closes it only if the socket was still registered there.
        /// </summary>
        public void RunTcp()
        {
            _status = Stati.Started;

            // Sets Log on the DataSource object itself, so every record of a TCP session builds a
            // statistics line and advances the shared counter in HandleRecord.
            _dataSource.Log = true;
            try
            {
                // Allow special timeout, like "203.0.113.10:2002&timeout=20"
                string name = _dataSource.Name;
                // A name such as "host:2002&timeout=20;x" gives the timeout text "20". Only the
                // text before the first ';' is parsed, and the marker must not sit at position 0.
                // A value that can't be parsed keeps the current 120 seconds, and any exception
                // here is ignored.
                int ipos = name.IndexOf("&timeout=");
                if (ipos > 0)
                {
                    string specs = name.Substring(ipos + "&timeout=".Length);
                    string[] specElements = specs.Split(new char[] {';'});
                    int newTimeoutSeconds = _receiveTimeoutSeconds;
                    bool parsed = Int32.TryParse(specElements[0], out newTimeoutSeconds);
                    if (parsed)
                    {
                        _receiveTimeoutSeconds = newTimeoutSeconds;
                        Trace.WriteLine(string.Format("MiGV: [{0}] Special timeout {1} seconds (0 = infinite)", System.Threading.Thread.CurrentThread.ManagedThreadId, _receiveTimeoutSeconds));
                    }
                }
            }
            catch {}


            string logString = string.Format("MiGV: [{0}] Session started.", System.Threading.Thread.CurrentThread.ManagedThreadId);
            Trace.WriteLine(logString);

            try
            {
                bool endSession = false;
                do
                {
                    // Get next record
                    string record = GetNextRecord(out endSession);

                    // A null or empty record ends the session. Two separators in a row, which
                    // decode to an empty record, therefore also close the connection.
                    if (string.IsNullOrEmpty(record))
                    {
                        logString = string.Format("MiGV: [{0}] Empty record skipped.", System.Threading.Thread.CurrentThread.ManagedThreadId);
                        Trace.WriteLine(logString);
                        endSession = true;
                    }
                    else
                    {
                        HandleRecord(record);
                    }
                } while (!endSession);
            }
            catch (Exception ex)
            {
                // Any exception from decoding or handling a record, such as an unknown encoding
                // name, ends the whole session instead of skipping that record.
                logString = string.Format("MiGV: [{0}] Exception: {1}.", System.Threading.Thread.CurrentThread.ManagedThreadId, ex.Message);
                Trace.WriteLine(logString);
            }
            finally
            {
                // Closing covers the socket cleanup that follows, and Closed is set only after it.
                _status = Stati.Closing;

                GuardedSocketList.RemoveFinalize(_socket, true);

                logString = string.Format("MiGV: [{0}] Session ended.", System.Threading.Thread.CurrentThread.ManagedThreadId);
                Trace.WriteLine(logString);

                _status = Stati.Closed;
            }
        }

        /// <summary>
        /// Decodes a whole UDP datagram as one record, with no separator handling; null bytes give
        /// an empty string.
        /// </summary>
        private string GetRecord(byte[] bytes)
        {
            if (bytes == null) return string.Empty;

            // Use any code page supported.
            Encoding currentEncoding = Encoding.GetEncoding(_dataSource.Encoding);
            string record = currentEncoding.GetString(bytes);
            return record;
        }

        /// <summary>
        /// An empty separator selects block mode, which sets endSession before reading, so such a
        /// TCP session yields at most one record. Otherwise stream mode decides endSession. A null
        /// byte array is returned as null and is not decoded.
        /// </summary>
        private string GetNextRecord(out bool endSession)
        {
            endSession = false;

            byte[] recordBytes = null;
            if (_dataSource.Separator.Length == 0)
            {
                endSession = true;
                recordBytes = GetNextBlockRecord();
            }
            else
            {
                recordBytes = GetNextStreamRecord(out endSession);
            }


            if (recordBytes == null) return null;

            // Use any code page supported.
            Encoding currentEncoding = Encoding.GetEncoding(_dataSource.Encoding);
            string record = currentEncoding.GetString(recordBytes);
            return record;
        }

        /// <summary>
        /// Reads until the separator is found, returns the bytes before it and keeps the bytes
        /// after it in _pendingBytes. Without a separator it returns whatever was read when the
        /// peer closes, the socket disconnects, a receive fails or 16 KiB have accumulated.
        /// endSession is set on a zero-byte receive, on any failure, and when the socket is no
        /// longer connected.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private byte[] GetNextStreamRecord(out bool endSession)
        {
            endSession = false;
            bool errorOccurred = false;
            try
            {
                int bytesReceived = 0;
                const int packetSize = 1024;
                // A record may hold at most 16 KiB. Each receive asks for at most one 1024-byte
                // packet.
                const int maximumMessageSize = 16 * packetSize;
                byte[] messageBytes = new byte[maximumMessageSize];

                // Start with bytes left after the previous record's separator
                int pendingLength = 0;
                // Leftover bytes are at most 16 KiB minus the separator length, so they always fit
                // in the fresh buffer.
                if (_pendingBytes != null)
                {
                    pendingLength = _pendingBytes.Length;
                    Array.Copy(_pendingBytes, messageBytes, pendingLength);
                    bytesReceived = pendingLength;
                    _pendingBytes = null;
                }
                // Carried-over bytes are scanned once before any receive, because they may already
                // hold a complete record and its separator.
                bool scanPending = pendingLength > 0;

                bool endOfMessage = false;

                int receiveCount = 0;
                int separatorSize = _dataSource.Separator.Length;
                int receivedBytes = 0;
                int separatorStart = 0;
                try
                {
                    // A receive that times out throws; this is handled below as a read error and
                    // ends the session.
                    if (_receiveTimeoutSeconds > 0)
                    {
                        _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, _receiveTimeoutSeconds*1000);
                    }
                }
                catch (Exception ex)
                {
                    errorOccurred = true;
                    Trace.WriteLine(string.Format("MiGV: [{0}] Exception setting socket options: {1}.", System.Threading.Thread.CurrentThread.ManagedThreadId, ex.Message));
                }

                while (!errorOccurred)
                {
                    try
                    {
                        if (scanPending)
                        {
                            // Scan the carried-over bytes before reading more
                            scanPending = false;
                            // Treating all carried bytes as just received makes separatorStart
                            // come out negative and clamp to 0, so the scan covers every one of
                            // them.
                            receivedBytes = bytesReceived;
                        }
                        else
                        {
                            // Receive block of data from socket
                            receivedBytes = _socket.Receive(messageBytes, bytesReceived, Math.Min(packetSize, maximumMessageSize - bytesReceived), SocketFlags.None);
                            bytesReceived += receivedBytes;
                        }
                    }
                    catch (Exception ex)
                    {
                        errorOccurred = true;
                        Trace.WriteLine(string.Format("MiGV: [{0}] Exception reading from socket: {1}.", System.Threading.Thread.CurrentThread.ManagedThreadId, ex.Message));
                        break;
                    }

                    // No bytes read from socket
                    if (receivedBytes == 0)
                    {
                        // The peer closed the connection; bytes gathered so far are still returned
                        // below as a final record.
                        endSession = true;
                        break;
                    }

                    if (bytesReceived == 0)
                    {
                        endSession = true;
                        Trace.WriteLine(string.Format("MiGV: [{0}] No bytes read.", System.Threading.Thread.CurrentThread.ManagedThreadId));
                        return null;
                    }

                    // Consider bytes read from previous receive, because the separator may have crossed the boundary
                    separatorStart = bytesReceived - receivedBytes - separatorSize;
                    // Example with a 2-byte separator: 1000 bytes already held plus 24 new bytes
                    // give bytesReceived 1024 and a scan starting at 998, so a separator split
                    // across the two receives is still found.
                    if (separatorStart < 0) separatorStart = 0;

                    // Get the received entire block
                    for (int i = separatorStart; i <= bytesReceived - separatorSize; ++i)
                    {
                        endOfMessage = true;
                        for (int j = 0; j < separatorSize; ++j)
                        {
                            // Pattern does not match
                            if (messageBytes[i + j] != _dataSource.Separator[j])
                            {
                                endOfMessage = false;
                                break;
                            }
                        }

                        // Pattern matches
                        if (endOfMessage)
                        {
                            // Adjust bytes so separator will not be included in the returned message
                            receiveCount = i;
                            // Example: 30 bytes held and a 2-byte separator at index 10 give a
                            // record of bytes 0 to 9, and the 18 bytes from index 12 to 29 are
                            // kept for the next call.
                            int remaining = bytesReceived - i - separatorSize;
                            if (remaining > 0)
                            {
                                _pendingBytes = new byte[remaining];
                                Array.Copy(messageBytes, i + separatorSize, _pendingBytes, 0, remaining);
                            }
                            break;
                        }
                    }

                    // Check for encountered separator
                    if (endOfMessage) break;

                    // Check for message too big
                    if (bytesReceived >= maximumMessageSize)
                    {
                        // Reaching 16 KiB without a separator returns the full buffer as one
                        // record and leaves the session open; the next call starts with an empty
                        // buffer.
                        Trace.WriteLine(string.Format("MiGV: [{0}] Stream buffer reached maximum message size.", System.Threading.Thread.CurrentThread.ManagedThreadId));
                        break;
                    }

                    // Check for end of stream
                    if (!_socket.Connected)
                    {
                        endSession = true;
                        break;
                    }
                }

                // Echo received bytes
                if (_dataSource.Echo == DataSourceBase.EchoType.Full && !errorOccurred)
                {
                    // Starting at pendingLength skips carried-over bytes, because an earlier call
                    // already echoed them.
                    try
                    {
                        // Echoes everything newly received for this record, including the separator
                        // and any trailing bytes.
                        _socket.Send(messageBytes, pendingLength, bytesReceived - pendingLength, SocketFlags.None);
                    }
                    catch (Exception ex)
                    {
                        // A failed echo still returns the record, but the finally block then ends
                        // the session.
                        errorOccurred = true;
                        Trace.WriteLine(string.Format("MiGV: [{0}] Exception sending echo bytes: {1}.", System.Threading.Thread.CurrentThread.ManagedThreadId, ex.Message));
                    }
                }

                // With a separator, only the bytes before it are returned; otherwise everything
                // read is returned. A zero-length result becomes null, which RunTcp treats as the
                // end of the session.
                int actualBytesRead = endOfMessage ? receiveCount : bytesReceived;
                if (actualBytesRead > 0)
                {
                    byte[] currentMessage = new byte[actualBytesRead];
                    Array.Copy(messageBytes, currentMessage, actualBytesRead);
                    return currentMessage;
                }
                return null;
            }
            catch (Exception ex)
            {
                endSession = true;
                Trace.WriteLine(string.Format("MiGV: [{0}] Exception: {1}.", System.Threading.Thread.CurrentThread.ManagedThreadId, ex.Message));
                return null;
            }
            finally
            {
                // Setting endSession here also covers an echo failure, which happens after the
                // read loop has exited.
                if (errorOccurred)
                {
                    endSession = true;
                }
            }
        }

        /// <summary>
        /// Reads until the peer sends nothing more (a zero-byte receive), a receive fails, or 1024
        /// bytes have accumulated, then returns everything as one record. With Full echo each chunk
        /// is sent back as it arrives. Null means nothing was read or an unexpected exception
        /// occurred.
        /// </summary>
        private byte[] GetNextBlockRecord()
        {
            try
            {
                int bytesReceived = 0;
                const int maximumMessageSize = 1024;
                byte[] messageBytes = new byte[maximumMessageSize];

                bool endOfMessage = false;
                bool errorOccurred = false;

                int receivedBytes;
                while (!endOfMessage)
                {
                    try
                    {
                        Trace.WriteLine("MiGV: start Receive (Block)");
                        receivedBytes = _socket.Receive(messageBytes, bytesReceived, maximumMessageSize - bytesReceived, SocketFlags.None);
                        Trace.WriteLine("MiGV: stop Receive (Block)");
                    }
                    catch (Exception)
                    {
                        receivedBytes = 0;
                        errorOccurred = true;
                    }
                    if (receivedBytes == 0)
                    {
                        endOfMessage = true;
                    }
                    else
                    {
                        bytesReceived += receivedBytes;
                        if (bytesReceived >= maximumMessageSize)
                        {
                            endOfMessage = true;
                        }
                    }

                    // Echo received bytes
                    if (_dataSource.Echo == DataSourceBase.EchoType.Full && !errorOccurred)
                    {
                        try
                        {
                            // bytesReceived - receivedBytes is where the latest chunk starts;
                            // after a zero-byte receive the count is 0 and nothing is sent.
                            _socket.Send(messageBytes, bytesReceived - receivedBytes, receivedBytes, SocketFlags.None);
                        }
                        catch
                        {
                        }
                    }
                }

                if (bytesReceived == 0) return null;

                byte[] currentMessage = new byte[bytesReceived];
                Array.Copy(messageBytes, currentMessage, bytesReceived);
                return currentMessage;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Walks DefinedEvents in stored order and tests only events of this data source. After the
        /// first match its priority is kept, and the walk stops at the next event of this source
        /// with a different priority, so only that first priority group can fire, possibly several
        /// events of it. The priority is kept even when the trigger item is not found.
        /// </summary>
        private GenericEvent[] FireMatchingEvents(string record)
        {
            List<GenericEvent> matches= new List<GenericEvent>();

            int priorityFound = -1;
            foreach (GenericEvent grEvent in GenericEventsDefinition.DefinedEvents)
            {
                // Events for this data source only
                if (grEvent.DataSource != _dataSource.Guid) continue;

                // Event with matching priority already found
                if (priorityFound > -1  &&  grEvent.Priority != priorityFound)
                {
                    string message1 = string.Format("MiGV: [{0}] Priority {1} and larger will be skipped", System.Threading.Thread.CurrentThread.ManagedThreadId, grEvent.Priority);
                    Trace.WriteLine(message1);
                    break;
                }

                // Match regular expression
                string textExpression = grEvent.RegularExpression;
                try
                {
                    // A null or invalid pattern throws here and is caught below, so only that
                    // event is skipped.
                    if (Regex.IsMatch(record, textExpression))
                    {
                        string message3 = string.Format("MiGV: [{0}] Match on event {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, grEvent.Name);
                        Trace.WriteLine(message3);

                        // Priority gets set in first match on event, so all others can be skipped
                        priorityFound = grEvent.Priority;

                        // We do not have access to the internal rule system, but the configured rule may call a DRARIVEL trigger "Generic Event"
                        // module. In configuration mode the results to test the rules come back.
                        string eventName = grEvent.Name;
                        Item shadowItem = FindShadowEvent(eventName);
                        if (shadowItem != null)
                        {
                            Message triggerMessage = new Message(MessageId.Control.TriggerCommand);
                            // The event counts as fired only after the trigger command has been
                            // sent to the found item.
                            EnvironmentManager.Instance.SendMessage(triggerMessage, shadowItem.FQID);
                            matches.Add(grEvent);
                        }
                        else
                        {
                            string message4 = string.Format("MiGV: Event {0} not found. If you recently created or renamed this event, please try again in 30 seconds.", grEvent.Name);
                            Trace.WriteLine(message4);
                        }
                    }
                }
                catch (Exception e)
                {
                    string message2 = string.Format("[{2}] Exception on event {0}: {1}", grEvent.Name, e.Message, System.Threading.Thread.CurrentThread.ManagedThreadId);
                    Trace.WriteLine("MiGV: " + message2);
                }
            }

            return matches.ToArray();
        }

        /// <summary>
        /// Looks for a trigger-event item whose name equals name exactly and case-sensitively,
        /// searching each top-level configuration item depth-first in order. The first hit is
        /// cached for good. Names that aren't found are not cached, so each lookup of a missing
        /// name repeats the full search.
        /// </summary>
        public static Item FindShadowEvent(string name)
        {
            // Return from cache
            lock (_shadowEventCache)
            {
                // The lock is released before the tree search, so two threads may search for the
                // same name at once; the add below then skips the second result.
                if (_shadowEventCache.ContainsKey(name)) return _shadowEventCache[name];
            }

            Item shadoweventItem = null;
            List<Item> topConfigItems = Configuration.Instance.GetItems();
            foreach (Item item in topConfigItems)
            {
                shadoweventItem = CheckChildren(item, name);
                if (shadoweventItem != null)
                {
                    lock (_shadowEventCache)
                    {
                        // Checks again inside the lock, because another thread may have added the
                        // same name since the first check.
                        if (!_shadowEventCache.ContainsKey(name)) _shadowEventCache.Add(name, shadoweventItem);
                    }
                    return shadoweventItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches depth-first in child order. A trigger-event item outside any folder is compared
        /// by name and never searched further, while any other item whose HasChildren is not No is
        /// searched recursively. A null child list counts as empty.
        /// </summary>
        private static Item CheckChildren(Item parent, string name)
        {
            List<Item> children = parent.GetChildren();
            if (children != null)
            {
                foreach (Item child in children)
                {
                    // Trigger event is only interesting, if not on a view
                    if (child.FQID.Kind == Kind.TriggerEvent && child.FQID.FolderType == FolderType.No)
                    {
                        if (child.Name.Equals(name)) return child;
                        continue;
                    }

                    if (child.HasChildren != HasChildren.No)
                    {
                        Item foundItem = CheckChildren(child, name);
                        if (foundItem != null) return foundItem;
                    }
                }
            }

            return null;
        }
    }
}
