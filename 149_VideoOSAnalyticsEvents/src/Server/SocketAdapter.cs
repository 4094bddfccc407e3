using System;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// This a a adapter class for System.Net.Sockets.Socket.  
    /// It allows the decoration of the calls and to inherit from a interface instead of sealed class, which would prevent mocking.
    /// </summary>
    public class SocketAdapter : ISocket, IDisposable
    {
        /// <summary>
        /// The wrapped socket is owned by this adapter: Close and Dispose act on it directly.
        /// </summary>
        private Socket _socket;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="socket">Socket to decorate</param>
        public SocketAdapter(Socket socket)
        {
            _socket = socket;
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary>
        public EndPoint RemoteEndPoint
        {
            get { return _socket.RemoteEndPoint; }
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary>
        public int Available
        {
            get { return _socket.Available; }
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary> 
        public bool Connected 
        { 
            get { return _socket.Connected; } 
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary>
        public void Shutdown(SocketShutdown shutdown)
        {
            // Shutdown throws like the Socket it wraps; callers handle that, because the adapter
            // adds no handling.
            _socket.Shutdown(shutdown);
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary>
        public void Close()
        {
            _socket.Close();
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary>
        public int Receive(byte[] buffer, int offset, int size, SocketFlags flags)
        {
            // Returns 0 when the remote side has closed in an orderly way, as Socket.Receive does.
            return _socket.Receive(buffer, offset, size, flags);
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary>
        public int Send(byte[] data)
        {
            // Send may send fewer bytes than given; the return value is the count actually sent.
            return _socket.Send(data);
        }

        /// <summary>
        /// Decorated method, see Socket for details
        /// </summary>
        public void Dispose()
        {
            _socket.Dispose();
        }
    }
}
