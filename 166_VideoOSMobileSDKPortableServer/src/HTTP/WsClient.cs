/*
 * Forwards Protocol and CreateRequest to an IClientContext that the static Factory builds for the
 * requested secured or plain mode.
 */
#region using statements

using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Log;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    public class WsClient: IClientContext
    {
        /// <summary>
        /// Must be assigned before any WsClient is constructed, because the constructor
        /// dereferences it.
        /// </summary>
        public static IWsClientFactory Factory;

        private readonly IClientContext _implementer;

        public WsClient(bool isSecured)
        {
            _implementer = Factory.Create(isSecured);
        }


        public string Protocol => _implementer.Protocol;

        public IRequest CreateRequest(string webAddress)
        {
            return _implementer.CreateRequest(webAddress);
        }
    }
}
