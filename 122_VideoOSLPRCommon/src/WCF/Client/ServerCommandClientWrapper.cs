using System;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Common.WCF.Client
{
    // The ServerCommandClientWrapper wraps the ServerCommandClient used to communicate with the LPR Server.
    public class ServerCommandClientWrapper : CommandClientWrapper<ServerCommandClient, IServerCommand>
    {
        // No login settings and no token are supplied to the LPR Server
        public ServerCommandClientWrapper(Uri address)
            : base(
                null,
                address,
                "LPR/ServerCommand",
                ErrorCode.LPRServerCommunicationError)
        {
        }

        /// <summary>
        /// The LPR Server takes no token, so every call sends an empty string instead of null.
        /// </summary>
        protected override string GetToken()
        {
            return String.Empty;
        }
    }
}
