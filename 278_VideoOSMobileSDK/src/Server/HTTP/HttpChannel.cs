/*
 * Sends command entries over HTTP or HTTPS. Each entry runs on its own task through an HttpEntry
 * that posts to one fixed address, and responses come back through OnResponse.
 */
using System.Threading.Tasks;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.SDK.Server.TCP;

namespace VideoOS.Mobile.SDK.Server.HTTP
{
    class HttpChannel : IChannel
    {
        #region private variables

        private string _ipAddress;
        private uint _port;
        private string _extension;
        private readonly string _webAddress;

        #endregion

        #region parameters

        public virtual string Protocol
        {
            get { return "http://"; }
        }

        #endregion

        public HttpChannel(string ipAddress, uint port, string extension)
        {
            _ipAddress = ipAddress;
            _port = port;
            _extension = extension;
            // Protocol is virtual and called from the constructor, so HttpSecureChannel's https
            // prefix is used. The address is the scheme, host, colon, port, slash, extension and a
            // trailing slash.
            _webAddress = Protocol + ipAddress + ":" + port + "/" + extension + "/";
        }

        #region IChannel Members

        public void SendCommandEntry(CommunicationEntry entry)
        {
            // OnResponse is read at the moment of sending, so changing it later does not reach
            // requests already started. Responses arrive on pool threads in no fixed order.
            Task.Factory.StartNew(new HttpEntry(_webAddress, entry, OnResponse).Run);
        }

        public Connection.OnReceivedResponse OnResponse { get; set; }

        #endregion
    }

    class HttpSecureChannel : HttpChannel
    {
        public override string Protocol
        {
            get { return "https://"; }
        }
        public HttpSecureChannel(string ipAddress, uint port, string extension) : base(ipAddress, port, extension)
        {
        }
    }

}
