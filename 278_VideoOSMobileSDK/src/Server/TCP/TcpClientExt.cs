/*
 * Opens a TCP connection to the given address and port and runs a background thread. That thread
 * reads whatever has arrived into a 256 KiB buffer and hands the buffer to OnNewData after each
 * read. NetStream exposes the same stream to callers. Dispose releases the thread, stream, client
 * and buffer in that order.
 */
using System;
using System.Net;
using System.Net.Sockets;
using VideoOS.Mobile.AdvancedThreading;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.SDK.Server.TCP
{
    internal class TcpClientExt : IDisposable
    {
        public delegate void OnMessage(ByteBuffer buffer);

        private TcpClient _tcpClient;
        private NetworkStream _tcpStream;
        private CycleThreadMember _thread;
        private ByteBuffer _receiveBuffer;
        private bool _disposed = false;

        public OnMessage OnNewData { get; set; }

        /// <summary>
        /// The callback is set before InternalInit starts the thread, so the first read already has
        /// a receiver; the other constructor leaves it null until OnNewData is assigned.
        /// </summary>
        public TcpClientExt(string ipAddress, uint port, OnMessage onData)
        {
            OnNewData = onData;
            InternalInit(ipAddress, port);
        }

        public TcpClientExt(string ipAddress, uint port)
        {
            InternalInit(ipAddress, port);
        }

        private void InternalInit(string ipAddress, uint port)
        {
            _tcpClient = new TcpClient();
            // Connect blocks and throws if the connection fails, and IPAddress.Parse throws on a
            // host name, so only a literal address is accepted.
            _tcpClient.Connect(IPAddress.Parse(ipAddress), (int)port);

            _tcpStream = _tcpClient.GetStream();
            _receiveBuffer = new ByteBuffer(262144);

            _thread = new CycleThreadMember(Run, null, null) { Name = "TcpChannel.Run" };
            _thread.StartThread();
        }

        ~TcpClientExt()
        {
            Dispose(true);
        }

        private void Run()
        {
            try
            {
                // Run stops once no bytes are waiting, so one call drains only what has already
                // arrived.
                while (_tcpStream.DataAvailable)
                {
                    // Reads go into the space after end, at most rest bytes. The buffer is never
                    // cleared here, so freeing consumed data is left to the callback.
                    var read = _tcpStream.Read(_receiveBuffer.data, _receiveBuffer.end, _receiveBuffer.rest);
                    _receiveBuffer.lenWritten += read;

                    if (OnNewData != null)
                        OnNewData(_receiveBuffer);
                }
            }
            catch (Exception e)
            {
                Log.Log.Error("TcpChannel.Run", e.Message);
            }
        }

        public bool IsConnected { get { return _tcpClient.Connected; } }

        public NetworkStream NetStream { get { return _tcpStream; } }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // The reading thread is released first, before the stream and buffer it uses.
                Disposing.DisposeMember(ref _thread);
                Disposing.DisposeMember(ref _tcpStream);
                Disposing.DisposeMember(ref _tcpClient);
                Disposing.DisposeMember(ref _receiveBuffer);
            }

            _disposed = true;
        }
    }

}
