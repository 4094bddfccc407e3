using System;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.Analytics.Events.Server
{
    /// <summary>
    /// Interface for a socket, allows mocking of the socket calls
    /// </summary>
    public interface ISocket
    {
        /// <summary>
        /// Remote end point
        /// </summary>
        EndPoint RemoteEndPoint { get; }

        /// <summary>
        /// Number of bytes available for reading
        /// </summary>
        int Available { get; }

        /// <summary>
        /// Whether the socket is connected
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Shuts down the socket
        /// </summary>
        /// <param name="shutdown">Which directions to shut down</param>
        void Shutdown(SocketShutdown shutdown);

        /// <summary>
        /// Closes the socket
        /// </summary>
        void Close();

        /// <summary>
        /// Receives data into the buffer
        /// </summary>
        /// <param name="buffer">Buffer</param>
        /// <param name="offset">Offset</param>
        /// <param name="size">Size</param>
        /// <param name="flags">Flags</param>
        /// <returns>Number of bytes received</returns>
        int Receive(byte[] buffer, int offset, int size, SocketFlags flags);

        /// <summary>
        /// Sends data
        /// </summary>
        /// <param name="data">Data to send</param>
        /// <returns>Number of bytes sent</returns>
        int Send(byte[] data);
    }
}
