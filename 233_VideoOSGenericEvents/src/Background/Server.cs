/*
 * Runs the network listeners for generic events. Start expands each configured entry into concrete
 * data sources. It then opens one TCP listening socket or UDP client per source on the any-address
 * of its family, and starts an asynchronous accept or receive on it. Each callback re-arms itself
 * before handling its connection or datagram. It admits the peer if the peer is this host or
 * matches the source's allowed IPv4 or IPv6 list, and hands admitted traffic to DataSourceSession;
 * refused peers get the NoAccess resource text. Open sockets and clients are registered in
 * GuardedSocketList and GuardedUdpClientList, which Stop drains, and the Stati field makes Start
 * and Stop alternate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Diagnostics;
using VideoOS.Generic.Events.Properties;

namespace VideoOS.Generic.Events.Background
{
    /// <summary>
    /// Server
    /// </summary>
    public class Server
    {
        /// <summary>
        /// Concrete sources built by ParseConfiguration during Start; set back to null by Stop, so
        /// it holds data only while the server is Starting or Started.
        /// </summary>
        List<DataSource> _dataSources;

        /// <summary>
        /// Server.Stati. None, Starting, Started, Closing, Closed
        /// </summary>
        public enum Stati { None, Starting, Started, Closing, Closed };
        /// <summary>
        /// Begins as Closed, so the first accepted call is Start; Start moves it through Starting
        /// to Started, and Stop moves it through Closing back to Closed.
        /// </summary>
        Stati _status = Stati.Closed;
        /// <summary>
        /// Server-Status
        /// </summary>
        public Stati Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Starts Server
        /// </summary>
        /// <param name="configuration">Configuration</param>
        /// <returns>true - Started successfully</returns>
        public bool Start(List<DataSourceEntry> configuration)
        {
            // Only a closed server may start; a second Start while running returns false and opens
            // nothing.
            if (_status != Stati.Closed)
                return false;
            _status = Stati.Starting;
            // Rebuilds _dataSources from scratch; disabled entries contribute nothing and each
            // enabled entry yields one to four sources.
            ParseConfiguration(configuration);
            // A source that fails to bind is only traced inside StartListen, so Start still
            // reaches Started and returns true even when some or all ports could not be opened.
            foreach (DataSource ds in _dataSources)
                StartListen(ds);
            _status = Stati.Started;
            return true;
        }

        /// <summary>
        /// Stops Server
        /// </summary>
        /// <returns>true - Stopped successfully</returns>
        public bool Stop()
        {
            // Stop is accepted only from Started; calling it when Closed or during a transition
            // returns false.
            if (_status != Stati.Started)
                return false;
            _status = Stati.Closing;
            // Drains the registries filled by StartListen and AcceptCallback, which cover
            // listeners, UDP clients and accepted TCP connections alike.
            GuardedUdpClientList.RemoveFinalizeAll();
            GuardedSocketList.RemoveFinalizeAll();
            _dataSources = null;
            _status = Stati.Closed;
            return true;
        }

        /// <summary>
        /// Flattens every entry's CreateDataSources result into one list; an empty configuration
        /// leaves the server Started with no listeners.
        /// </summary>
        void ParseConfiguration(List<DataSourceEntry> configuration)
        {
            _dataSources = new List<DataSource>();
            foreach (DataSourceEntry dse in configuration)
            {
                DataSource[] dsa = dse.CreateDataSources();
                foreach (DataSource ds in dsa)
                {
                    _dataSources.Add(ds);
                }
            }
        }

        /// <summary>
        /// Opens the listener for a single source and starts its asynchronous loop; every failure
        /// is swallowed and traced only when the source has Log set.
        /// </summary>
        void StartListen(DataSource dataSource)
        {
            try
            {
                string msg = "MiGV: DataSource " + dataSource.Name + " " + dataSource.Port + " " + dataSource.AddressFamily.ToString() + " " + dataSource.Protocol.ToString();
                System.Diagnostics.Trace.WriteLine(msg);
                IPAddress ipa = dataSource.AddressFamily == AddressFamily.InterNetwork ? IPAddress.Any : IPAddress.IPv6Any;
                try
                {
                    if (dataSource.Protocol == ProtocolType.Tcp)
                    {
                        Socket socket = new Socket(dataSource.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                        IPEndPoint ipe = new IPEndPoint(ipa, dataSource.Port);
                        socket.Bind(ipe);
                        // Backlog of 10 pending connections; the socket is registered only after
                        // BeginAccept succeeds, so a bind or listen failure leaves nothing in
                        // GuardedSocketList.
                        socket.Listen(10);
                        // TcpState carries the listener and its source into AcceptCallback, so the
                        // callback knows which allowed list and settings apply.
                        TcpState state = new TcpState(socket, dataSource);
                        socket.BeginAccept(new AsyncCallback(AcceptCallback), state);
                        GuardedSocketList.Add(socket);
                    }
                    else if (dataSource.Protocol == ProtocolType.Udp)
                    {
                            IPEndPoint ipe = new IPEndPoint(ipa, dataSource.Port);
                            // One bound UdpClient both receives datagrams and sends the echo or
                            // NoAccess reply back to the sender.
                            UdpClient udpClient = new UdpClient(ipe);
                            UdpState state = new UdpState(udpClient, dataSource);
                            udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), state);
                            GuardedUdpClientList.Add(udpClient);
                    }
                }
                catch (Exception x)
                {
                    if (dataSource.Log)
                        System.Diagnostics.Trace.WriteLine("MiGV: Failed to listen " + dataSource.Protocol.ToString() + " " + ipa.ToString() + " " + dataSource.Port + x.Message);
                }
            }
            catch (Exception x)
            {
                if (dataSource.Log)
                    System.Diagnostics.Trace.WriteLine("MiGV: Failed to start server: " + x.Message);
            }
        }

        /// <summary>
        /// Handles one datagram per call and re-arms the receive before the access check and
        /// dispatch, so the next packet can arrive while this one is processed.
        /// </summary>
        void ReceiveCallback(IAsyncResult ar)
        {
            try
            {
                UdpState state = (UdpState)ar.AsyncState;
                UdpClient udpClient = state.UdpClient;
                DataSource dataSource = state.DataSource;

                IPEndPoint remoteIPEndPoint = new IPEndPoint(IPAddress.Any, 0);
                Byte[] data;
                try
                {
                    // EndReceive overwrites remoteIPEndPoint with the sender's address and port.
                    data = udpClient.EndReceive(ar, ref remoteIPEndPoint);
                }
                catch (SocketException)
                {
                    // A failed receive still re-arms the loop so the port keeps listening; the
                    // rethrown exception is then traced by the outer SocketException handler.
                    udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), state);    // Keep receiving
                    throw;
                }
                Trace.WriteLine("MiGV: UDP packet from " + remoteIPEndPoint.Address.ToString() + " with " + data.Length + " bytes.");

                // The payload is copied before BeginReceive is called again, so the echo and
                // DataSourceSession work on their own bytes.
                Byte[] cr = new Byte[data.Length];
                Array.Copy(data, cr, data.Length);
                udpClient.BeginReceive(new AsyncCallback(ReceiveCallback), state);    // Trigger next receiving

                bool allowed = false;
                // Peers on this machine are admitted without a list: the bound local address, any
                // loopback address, or any address the local host name resolves to; every other
                // sender must match the source's allowed list.
                IPEndPoint local = (IPEndPoint)udpClient.Client.LocalEndPoint;
                if (remoteIPEndPoint.Address.Equals(local.Address) || IPAddress.IsLoopback(remoteIPEndPoint.Address) || Dns.GetHostAddresses(Dns.GetHostName()).Contains(remoteIPEndPoint.Address))     // Client is Recording Server -> always allowed
                    allowed = true;
                else if (IsInAllowedList(remoteIPEndPoint.Address, remoteIPEndPoint.AddressFamily, dataSource))   // Fixed Access
                {
                    Trace.WriteLine("MiGV: UDP packets allowed from " + remoteIPEndPoint.Address.ToString());
                    allowed = true;
                }

                if (allowed)    // allowed -> DataSourceSession
                {
                    // Full echo returns the raw datagram to the sender; a send failure is only
                    // traced and the session is still created.
                    if (dataSource.Echo == DataSourceEntry.EchoType.Full)
                    {
                        try
                        {
                            udpClient.Send(cr, cr.Length, remoteIPEndPoint);   // Echo Back
                        }
                        catch (Exception e)
                        {
                            Trace.WriteLine("MiGV: Full echo exception: " + e.Message);
                        }
                    }
                    // The session gets the UDP client, the sender and the copied payload; the
                    // created object is not kept here.
                    DataSourceSession dss = new DataSourceSession(udpClient, remoteIPEndPoint, dataSource, cr);
                }
                else            // not allowed -> fake Echo with "No Access"
                {
                    Trace.WriteLine("MiGV: No access. Packet ignored.");
                    try
                    {
                        // Refused senders get the NoAccess resource text as UTF-8 bytes, and their
                        // packet is not processed.
                        string noAccess = Resources.NoAccess;    // No Access to Recording Server
                        byte[] bNoAccess = System.Text.Encoding.UTF8.GetBytes(noAccess);
                        udpClient.Send(bNoAccess, bNoAccess.Length, remoteIPEndPoint);   // Echo Back
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("MiGV: Failed to echo 'No Access' " + e.Message);
                    }
                }
            }
            catch (SocketException x)
            {
                // A SocketException from EndReceive arrives here after the loop was already
                // re-armed, so the port stays open.
                Trace.WriteLine("MiGV: ReceiveCallback SocketException: " + x.Message);
                // does not harm
            }
            catch (ObjectDisposedException)
            {
                // end of program, although this thread is still receiving packets (or server stopped)
            }
            catch (Exception x)
            {
                Trace.WriteLine("MiGV: ReceiveCallback Exception: " + x.Message);
            }
        }

        /// <summary>
        /// Accepts one TCP connection per call, re-arms the listener first and registers the new
        /// socket, then either runs a DataSourceSession on it or sends NoAccess and closes it.
        /// </summary>
        void AcceptCallback(IAsyncResult ar)
        {
            // Declared outside the try so the catch blocks can unregister and close an accepted
            // connection whose handling failed.
            Socket socket = null;
            try
            {
                TcpState state = (TcpState)ar.AsyncState;
                Socket listener = state.Socket;

                try
                {
                    socket = listener.EndAccept(ar);
                }
                catch (SocketException)
                {
                    listener.BeginAccept(new AsyncCallback(AcceptCallback), state);     // Keep accepting
                    throw;
                }
                // Re-arming before the access check lets further clients be accepted while this
                // one is processed.
                listener.BeginAccept(new AsyncCallback(AcceptCallback), state);     // Trigger next accepting
                // Registered at once so Stop also closes connections that are still open in a
                // session.
                GuardedSocketList.Add(socket);

                IPEndPoint remoteIPEndPoint = (IPEndPoint)socket.RemoteEndPoint;
                string txt = string.Format("MiGV: TCP connection from {0}", remoteIPEndPoint.Address.ToString());
                Trace.WriteLine(txt);

                bool allowed = false;
                IPEndPoint remote = (IPEndPoint)socket.RemoteEndPoint;
                IPEndPoint local = (IPEndPoint)socket.LocalEndPoint;
                if (remote.Address.Equals(local.Address))     // Client is Recording Server -> always allowed
                    allowed = true;
                else if (IsInAllowedList(remote.Address, remote.AddressFamily, state.DataSource))   // Fixed Access
                {
                    txt = string.Format("MiGV: Remote connection allowed from {0}.", remoteIPEndPoint.Address.ToString());
                    Trace.WriteLine(txt);
                    allowed = true;
                }

                if (allowed)
                {
                    // The session gets the accepted socket and the listener's source; RunTcp is
                    // called on this callback's thread.
                    DataSourceSession dss = new DataSourceSession(socket, state.DataSource);
                    dss.RunTcp();
                }
                else    // No Access
                {
                    txt = string.Format("MiGV: Connection from {0} refused.", remoteIPEndPoint.Address.ToString());
                    Trace.WriteLine(txt);
                    try
                    {
                        string noAccess = Resources.NoAccess;    // No Access to Recording Server
                        byte[] bNoAccess = System.Text.Encoding.UTF8.GetBytes(noAccess);
                        socket.Send(bNoAccess, bNoAccess.Length, SocketFlags.None);
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine("MiGV: Failed to echo 'No Access' " + e.Message);
                    }
                    // With linger enabled for 5 seconds, closing the socket waits up to that long
                    // for unsent NoAccess bytes instead of discarding them.
                    LingerOption lo = new LingerOption(true, 5);    // Let's give the client a chance to read the message
                    socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lo);
                    GuardedSocketList.RemoveFinalize(socket, true);
                }
            }
            catch (ObjectDisposedException)
            {
                // end of program, although this thread is still waiting for accepting connections (or server stopped)
                if(socket!=null)
                    GuardedSocketList.RemoveFinalize(socket, true);
            }
            catch (Exception x)
            {
                System.Diagnostics.Trace.WriteLine("MiGV: AcceptCallback exception: " + x.Message);
                if (socket != null)
                    GuardedSocketList.RemoveFinalize(socket, true);
            }
        }

        /// <summary>
        /// Picks the list for the peer's family (Allowed for IPv4, Allowed6 for IPv6) and returns
        /// true at the first entry that matches; any other address family is never allowed.
        /// </summary>
        bool IsInAllowedList(IPAddress addr, AddressFamily family, DataSource ds)
        {
            bool allowed = false;
            switch (family)
            {
                case AddressFamily.InterNetwork:   // IPv4
                    Regex reg4 = new Regex("[;|\\s]+");                                                 // Clean up allowed list  
                    string allow4 = reg4.Replace(ds.Allowed, ";");
                    string[] allows4 = allow4.Split(';');
                    foreach (string allow in allows4)
                    {
                        if (IsInRangeIPv4(addr, allow))
                        {
                            allowed = true;
                            break;
                        }
                    }
                    break;
                case AddressFamily.InterNetworkV6: // IPv6
                    Regex reg6 = new Regex("[;|\\s]+");                                                 // Clean up allowed list  
                    string allow6 = reg6.Replace(ds.Allowed6, ";");
                    string[] allows6 = allow6.Split(';');
                    foreach (string allow in allows6)
                    {
                        if (IsInRangeIPv6(addr, allow))
                        {
                            allowed = true;
                            break;
                        }
                    }
                    break;
            }
            return allowed;
        }

        bool IsInRangeIPv4(IPAddress addr, string rangeOrAddress)
        {
            Byte[] addrB = addr.GetAddressBytes();                                          // Address to check
            if (addrB.Length != 4)
                return false;
            String[] rangeOrAddressS = rangeOrAddress.Split('.');
            if (rangeOrAddressS.Length != 4)                                                // Fixed range or address
                return false;

            for (int addrI = 0; addrI < addrB.Length; ++addrI)                              // Compare every byte of address
            {
                Byte bc = addrB[addrI];
                Regex reg = new Regex("\\[|\\]");                                           // Clean up allowed list with [] or without
                // Brackets are removed, then the part is split at '-': the first number is the low
                // end and the second, if it parses, the high end; otherwise both ends are equal.
                string rang = reg.Replace(rangeOrAddressS[addrI], string.Empty);
                string[] rangS = rang.Split('-');                                           // . [ - ]
                byte ub, lb;
                if (rangS.Length < 1)
                    continue;
                // A part whose first number does not parse as a byte, such as "*", is skipped and
                // so accepts any value in that position.
                if (!Byte.TryParse(rangS[0], out ub))
                    continue;
                if (rangS.Length < 2 || !Byte.TryParse(rangS[1], out lb))
                    lb = ub;
                // A byte outside the span rejects the address, except when the part's first number
                // is 255; then any byte value is accepted.
                if (bc < ub || bc > lb)
                {
                    if (ub != 255)                                                          // byte 0 up to ub
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Splits the pattern once at "::"; groups before it are checked from the first 16-bit
        /// group on, groups after it are aligned to the end of the address, and groups in between
        /// go unchecked. For "fe80::[0-ff]", the first group must be fe80 and the last must be 0 to
        /// ff; a pattern of just "::" accepts every address.
        /// </summary>
        bool IsInRangeIPv6(IPAddress addr, string rangeOrAddress)
        {
            Byte[] addrB = addr.GetAddressBytes();                                          // Address to check
            Regex reg0 = new Regex("::");                                                   // Range with ::
            string rangeOrAddress0 = reg0.Replace(rangeOrAddress, "$");
            String[] rangeOrAddress0S = rangeOrAddress0.Split('$');
            // A pattern with more than one "::" splits into three or more pieces and is rejected.
            if (rangeOrAddress0S.Length < 1 || rangeOrAddress0S.Length > 2)                 // not really legal range or address
                return false;

            // An empty piece before "::" means there are no leading groups to check; without "::"
            // the whole pattern counts as leading groups, so only as many groups as written are
            // compared.
            String[] rangeOrAddressS = (rangeOrAddress0S.Length > 1 && rangeOrAddress0S[0].Length == 0) ? new string[0] : rangeOrAddress0S[0].Split(':');
            String[] rangeOrAddressSR = null;
            if (rangeOrAddress0S.Length > 1 && rangeOrAddress0S[1].Length > 0)
                rangeOrAddressSR = rangeOrAddress0S[1].Split(':');
            else
                rangeOrAddressSR = new string[0];

            int addrI = -1;
            foreach (string rang in rangeOrAddressS)
            {
                // Combines two address bytes into one big-endian 16-bit group; for example, bytes
                // 0xfe and 0x80 give 0xfe80.
                ushort addrB16 = (ushort)(((ushort)(addrB[++addrI] * 256)) + (ushort)(addrB[++addrI] & 0x00ff));
                if (!IsInRangeUshort(addrB16, rang))
                    return false;
            }
            // Start index for the pre-incremented reads: two trailing groups give 15 - 4 = 11, so
            // bytes 12 to 15 are compared.
            addrI = 15 - (rangeOrAddressSR.Length * 2);
            foreach (string rang in rangeOrAddressSR)
            {
                ushort addrB16 = (ushort)(((ushort)(addrB[++addrI] * 256)) + (ushort)(addrB[++addrI] & 0x00ff));
                if (!IsInRangeUshort(addrB16, rang))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the group pattern as hexadecimal without a 0x prefix, with optional brackets and
        /// an optional '-' upper end, and tests the value inclusively; an empty or unparsable first
        /// number fails the match, unlike the IPv4 parts.
        /// </summary>
        bool IsInRangeUshort(ushort u, string rang)
        {
            Regex reg = new Regex("\\[|\\]");                                           // Clean up allowed list with [] or without []
            string rango = reg.Replace(rang, string.Empty);
            string[] rangS = rango.Split('-');                                          // . [ - ]
            ushort ub, lb;
            if (rangS.Length < 1)
                return false;
            if (!UInt16.TryParse(rangS[0], System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out ub))
                return false;
            if (rangS.Length < 2 || !UInt16.TryParse(rangS[1], System.Globalization.NumberStyles.AllowHexSpecifier, System.Globalization.CultureInfo.InvariantCulture, out lb))
                lb = ub;
            if (u < ub || u > lb)
                return false;
            return true;
        }
    }
}
