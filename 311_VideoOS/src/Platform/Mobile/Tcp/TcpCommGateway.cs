/*
 * Keeps a raw TCP connection to the server and can report whether it is open and whether unread
 * data is waiting. Connecting records the host and port so that ReConnect can dial them again. It
 * carries no commands: SendAndReceive always throws NotSupportedException, and Disconnect ignores
 * its entry and only closes the client and the stream.
 */
using System;
using System.Net.Sockets;
using VideoOS.Platform.Mobile.MetaChannel;

namespace VideoOS.Platform.Mobile.Tcp
{
    internal class TcpCommGateway : ICommGateway
    {
        #region Members

        private TcpClient _client;
        private NetworkStream _stream;

        private string _server; // server name persisted for reconnect()
        private int _port;

        #endregion Members

        #region Lifecycle

        public TcpCommGateway()
        {
        }

        #endregion Lifecycle

        #region Public methods

        public bool IsConnected()
        {
            // Socket.Connected reflects the state as of the socket's last operation, not a fresh
            // check of the link.
            return _client != null && _client.Client.Connected;
        }

        public bool DataAvailable()
        {
            // _stream is set together with _client, so it is non-null whenever IsConnected is
            // true.
            return IsConnected() && _stream.DataAvailable;
        }

        public bool Connect(Uri uri, string extension = "")
        {
            if (IsConnected())
            {
                EnvironmentManager.Instance.Log(false, GetType().Name, "Already connected. Disconnect from previous connection first.");
                return false;
            }

            // The extension is ignored; only the host and port of the URI are used.
            return CheckServerUp(uri.DnsSafeHost, uri.Port);
        }

        #endregion Public methods

        #region Private methods

        private bool CheckServerUp(string location, int port)
        {
            try
            {
                // TcpClient's constructor connects synchronously, and any failure is caught below,
                // logged, and leaves both fields null so IsConnected reports false.
                _client = new TcpClient(location, port);
                _stream = _client.GetStream();

                if (_client.Connected)
                {
                    // Host and port are stored only after a successful connect, so after a failed
                    // first attempt ReConnect uses null and 0.
                    _server = location;
                    _port = port;
                }
            }
            catch (Exception e)
            {
                _client = null;
                _stream = null;
                EnvironmentManager.Instance.ExceptionHandler(GetType().Name, "Connect", e);
            }
            return _client != null && _client.Connected;
        }

        public void Disconnect(CommunicationEntry ignored)
        {
            if (_client != null)
            {
                _client.Close();
                _client = null;
            }

            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }
            EnvironmentManager.Instance.Log(false, GetType().Name, "Disconnected from " + _server + ":" + _port);
        }

        public bool ReConnect()
        {
            // Dials the stored host and port without the already-connected check that Connect
            // makes.
            return CheckServerUp(_server, _port);
        }

        /// <summary>
        ///     We will never deserialize a response from the gateway (return channel)
        /// </summary>
        /// <param name="commEntry"></param>
        /// <param name="withRetry"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public CommunicationEntry SendAndReceive(CommunicationEntry commEntry, bool withRetry)
        {
            throw new NotSupportedException("SendAndReceive");
        }

        #endregion Private methods
    }
}
