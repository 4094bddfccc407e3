/*
 * Sends one test event to a host using the TCP or UDP settings of a data source entry and reports
 * any text the host sends back. The constructor fixes the host, the first data source and the
 * encoding. Send resolves the host, connects, posts an asynchronous receive, then writes the event
 * followed by the separator bytes. ReceiveCallback decodes replies, keeps posting receives and
 * raises EchoReceivedEvent for each non-empty chunk.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using VideoOS.Generic.Events;

namespace VideoOS.Generic.Events.Test
{
    internal class EventSender
    {
        string _hostname;
        DataSource _dataSource;
        Socket _socket;
        Encoding _encoding;

        // Gather DataSource information and Encoding
        public EventSender(string hostname, DataSourceEntry dse)
        {
            _hostname = hostname;
            // Only the first data source created from the entry is used; its address family,
            // protocol, port and separator drive Send.
            _dataSource = dse.CreateDataSources()[0];
            _encoding = Encoding.GetEncoding(dse.Encoding);
        }

        // Send the test event. 
        // We connect to the NVR and listen for possible responses
        // Returns an empty string in case of success, otherwise an error text
        public string Send(string testEvent)
        {
            IPAddress remoteIpAddress = null;
            try
            {
                // A literal address is used without checking its family; any other text goes
                // through DNS.
                remoteIpAddress = IPAddress.Parse(_hostname);
            }
            catch
            {
                IPHostEntry remoteHost;
                try
                {
                    remoteHost = Dns.GetHostEntry(_hostname);
                }
                catch (SocketException)
                {
                    return VideoOS.Generic.Events.Properties.Resources.CantResolveHostname + " " + _hostname;
                }

                // For example, with an IPv4 data source, a host resolving to one IPv6 and one IPv4
                // address gets the IPv4 one, while a host with only IPv6 addresses leaves
                // remoteIpAddress null and yields the resolve error.
                foreach (IPAddress ipAddress in remoteHost.AddressList)
                {
                    if (ipAddress.AddressFamily == _dataSource.AddressFamily)
                    {
                        remoteIpAddress = ipAddress;
                        break;
                    }
                }
            }

            if (remoteIpAddress == null)
            {
                return VideoOS.Generic.Events.Properties.Resources.CantResolveHostname + " " + _hostname;
            }

            try
            {
                AddressFamily addressFamily = _dataSource.AddressFamily;
                // TCP gets a stream socket and any other protocol a datagram socket.
                SocketType socketType = _dataSource.Protocol == ProtocolType.Tcp ? SocketType.Stream : SocketType.Dgram;
                ProtocolType protocolType = _dataSource.Protocol;

                _socket = new Socket(addressFamily, socketType, protocolType);

                int port = _dataSource.Port;

                IPEndPoint remoteEndPoint = new IPEndPoint(remoteIpAddress, port);

                _socket.Connect(remoteEndPoint);

                // Receive into this buffer
                byte[] buffer = new byte[2048];
                // The receive is posted before sending, and replies are handled by ReceiveCallback
                // on another thread after Send has returned.
                _socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ReceiveCallback, buffer);

                byte[] eventBuffer = _encoding.GetBytes(testEvent);
                // The event and separator are joined into one buffer and sent in a single call;
                // for example, 5 encoded bytes plus a 2-byte separator give a 7-byte send.
                byte[] sendBuffer = new byte[eventBuffer.Length + _dataSource.Separator.Length];

                Array.Copy(eventBuffer, sendBuffer, eventBuffer.Length);
                Array.Copy(_dataSource.Separator, 0, sendBuffer, eventBuffer.Length, _dataSource.Separator.Length);
                _socket.Send(sendBuffer, sendBuffer.Length, SocketFlags.None);
                // With no separator, shutting down the send direction marks the end of the event
                // for the receiver.
                if (_dataSource.Separator.Length == 0) // take this as the close symbol
                {
                    _socket.Shutdown(SocketShutdown.Send);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return string.Empty;
        }

        public delegate void EchoReceivedEventHandler(object sender, EchoReceivedEventArgs e);
        public event EchoReceivedEventHandler EchoReceivedEvent;

        // Keep listening for replies while the socket is connected
        void ReceiveCallback(IAsyncResult ar)
        {
            string receivedEcho = string.Empty;
            try
            {
                // Only the first bytesRead bytes of the buffer passed as state are decoded.
                byte[] buf = (byte[])(ar.AsyncState);
                int bytesRead = _socket.EndReceive(ar);

                byte[] receivedBuffer = new byte[bytesRead];
                Array.Copy(buf, receivedBuffer, bytesRead);
                receivedEcho = _encoding.GetString(receivedBuffer);

                // continue reading
                if (bytesRead > 0 && _socket.Connected)
                {
                    // A fresh buffer is posted while data keeps arriving; a zero-byte read means
                    // the peer closed, which ends the loop.
                    byte[] buffer = new byte[2048];
                    _socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, ReceiveCallback, buffer);
                }
            }
            catch (Exception)
            {
            }


            // An exception above leaves receivedEcho empty, and empty text never raises the event.
            if (EchoReceivedEvent != null)
            {
                if (!String.IsNullOrEmpty(receivedEcho))
                    EchoReceivedEvent(this, new EchoReceivedEventArgs(receivedEcho));
            }
        }
    }
    internal class EchoReceivedEventArgs
    {
        public EchoReceivedEventArgs(string s)
        {
            Echo = s;
        }
        public string Echo { get; private set; }
    }
}
