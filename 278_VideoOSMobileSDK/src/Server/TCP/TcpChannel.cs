/*
 * Sends commands as XML over TCP and raises the server's replies. Each outgoing CommunicationEntry
 * is serialized as UTF-8 into a fixed 100 KB buffer and written without its preamble bytes,
 * followed by a CR LF CR LF terminator. Incoming bytes are handed to a CommandsSeparator, whose
 * parsed entries reach OnCommand and are then forwarded to OnResponse.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.SDK.Server.TCP
{
    internal class TcpChannel : IChannel, IDisposable
    {
        bool _disposed = false;

        private readonly CommandsSeparator _commandSeparator;
        private TcpClientExt _tcpClientExt;

        private readonly XmlSerializer _serializer;
        private readonly byte[] _bytesOut = new byte[1024 * 100];
        /// <summary>
        /// CR LF CR LF ends each command on the wire.
        /// </summary>
        private readonly byte[] _bytesEOC = { 13, 10, 13, 10 };

        public TcpChannel(string ipAddress, uint port)
        {
            _serializer = new XmlSerializer(typeof(CommunicationEntry));
            _commandSeparator = new CommandsSeparator(true);
            _commandSeparator.MessageEvent = new CommandsSeparator.OnMessage(OnCommand);

            _tcpClientExt = new TcpClientExt(ipAddress, port);
            _tcpClientExt.OnNewData = new TcpClientExt.OnMessage(OnMessage);
        }

        private void OnMessage(ByteBuffer buffer)
        {
            _commandSeparator.ProcessBuffer(buffer);
        }

        private void OnCommand(CommunicationEntry entry)
        {
            // Responses arriving with no handler set are dropped.
            if (OnResponse != null)
                OnResponse(entry);
        }

        public void SendCommandEntry(CommunicationEntry entry)
        {
            // Serializes senders, because _bytesOut is shared and two commands' bytes and
            // terminators must not interleave on the stream.
            lock (_tcpClientExt)
            {
                // A MemoryStream over a fixed array cannot grow, so an entry serializing past
                // 102400 bytes throws NotSupportedException.
                var stream = new MemoryStream(_bytesOut, 0, _bytesOut.Length);
                var writer = new XmlTextWriter(stream, Encoding.UTF8);
                var preamble = Encoding.UTF8.GetPreamble();
                _serializer.Serialize(writer, entry);
                // Skips the preamble.Length bytes at the front; e.g. a 3-byte preamble and
                // Position 503 send 500 bytes starting at index 3.
                _tcpClientExt.NetStream.Write(_bytesOut, preamble.Length, (int)stream.Position - preamble.Length);
                _tcpClientExt.NetStream.Write(_bytesEOC, 0, _bytesEOC.Count());
                stream.Dispose();
            }
        }

        public Connection.OnReceivedResponse OnResponse { get; set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Disposing.DisposeMember(ref _tcpClientExt);
                }
                _disposed = true;
            }
        }

        ~TcpChannel()
        {
            Dispose(true);
        }
    }
}
