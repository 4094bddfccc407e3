/*
 * Keeps a UDP client together with the data source whose datagrams it receives; both values are
 * fixed at construction and exposed read-only.
 */
using System.Net.Sockets;

namespace VideoOS.Generic.Events.Background
{
    /// <summary>
    /// State object used by async callback for UDP connections
    /// </summary>
    internal class UdpState
    {
        private UdpClient _udpClient;
        private DataSource _dataSource;

        public UdpState(UdpClient udpClient, DataSource dataSource)
        {
            _udpClient = udpClient;
            _dataSource = dataSource;
        }

        public UdpClient UdpClient
        {
            get { return _udpClient; }
        }

        public DataSource DataSource
        {
            get { return _dataSource; }
        }
    }
}
