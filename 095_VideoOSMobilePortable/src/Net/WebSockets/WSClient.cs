/*
 * Hands every call to a WsClientImplementer built with the same security flag, exposing only the
 * client-context side.
 */
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Portable.Net.WebSockets
{
    public class WsClient : IClientContext
    {
        private readonly IClientContext _implementer;

        public WsClient(bool isSecured)
        {
            _implementer = new WsClientImplementer(isSecured);
        }

       public string Protocol => _implementer.Protocol;
       public IRequest CreateRequest(string webAddress) => _implementer.CreateRequest(webAddress);      
    }
}
