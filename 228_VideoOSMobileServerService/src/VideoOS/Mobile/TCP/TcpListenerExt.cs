using System;
using System.Net;
using System.Net.Sockets;

namespace VideoOS.Mobile.TCP
{
    /// <summary>
    /// A TCP listener that accepts clients until it is stopped and hands each one to OnNewTcpClient.
    /// </summary>
    public class TcpListenerExt : TcpListener
    {
        public delegate void OnTcpClient(TcpClient client);

        public OnTcpClient OnNewTcpClient { get; set; }

        public TcpListenerExt(string address, int port)
            : base(IPAddress.Parse(address), port)
        {
        }

        public new void Start()
        {
            base.Start();
            BeginAcceptTcpClient(OnAccept, null);
        }

        private void OnAccept(IAsyncResult result)
        {
            TcpClient client;
            try
            {
                client = EndAcceptTcpClient(result);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is SocketException || ex is InvalidOperationException)
            {
                // The listener was stopped.
                return;
            }
            BeginAcceptTcpClient(OnAccept, null);
            OnNewTcpClient?.Invoke(client);
        }
    }
}
