/*
 * Picks, from a process-wide communication type set by Init, whether new client contexts talk over
 * WebSocket or HTTP.
 */
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Net.WebSockets;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    public class ClientCtxFactory
    {
        private static CommunicationType _communicationType;

        public static void Init(CommunicationType type)
        {
            _communicationType = type;
        }

        /// <summary>
        /// Any type other than WebSocket yields an HttpClient, and so does the enum's default value
        /// if Init was never called.
        /// </summary>
        public static IClientContext Create(bool isSecured)
        {
            IClientContext returnValue;
            if (_communicationType == CommunicationType.WebSocket)
            {
                returnValue = new WsClient(isSecured);
            }
            else
            {
                returnValue = new HttpClient(isSecured);
            }

            return returnValue;
        }
    }
}
