/*
 * Keeps an accepted socket together with the data source it serves; unlike UdpState, both values
 * can be replaced through their setters after construction.
 */
using System.Net.Sockets;

namespace VideoOS.Generic.Events.Background
{
    /// <summary>
    /// State object used by async callback for TCP connections
    /// </summary>
    internal class TcpState
    {
        private Socket _socket;
        private DataSource _dataSource;

        public TcpState(Socket socket, DataSource dataSource)
        {
            _socket = socket;
            _dataSource = dataSource;
        }

        public Socket Socket
        {
            get { return _socket; }
            set { _socket = value; }
        }

        public DataSource DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }
    }
}
