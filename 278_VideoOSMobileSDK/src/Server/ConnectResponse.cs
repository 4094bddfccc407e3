using System;
using System.Collections.Generic;
using VideoOS.Mobile.MetaChannel;
using static VideoOS.Mobile.MetaChannel.Command;

namespace VideoOS.Mobile.SDK.Server
{
    /// <summary>
    /// Response for a ConnectResponse command
    /// </summary>
    public class ConnectResponse
    {
        /// <summary>
        /// Missing ConnectionId or Timeout keys throw KeyNotFoundException; bad values throw
        /// FormatException.
        /// </summary>
        public ConnectResponse(Command tCommand)
        {
            Dictionary<string, string> dict = tCommand.GetDictionary(Command.ParamsType.Output);
            ConnectionID = new Guid(dict["ConnectionId"]);
            ConnectionTimeoutS = Convert.ToInt32(dict["Timeout"]);

            // Authentication mode comes only from whether a PublicKey key is present; when it is
            // absent ServerPublicKey stays null.
            PlainAuthentication = !dict.ContainsKey("PublicKey");
            if (!PlainAuthentication)
            {
                ServerPublicKey = dict["PublicKey"];
            }
        }

        /// <summary>
        /// Connection ID 
        /// </summary>
        public Guid ConnectionID { get; private set; }

        /// <summary>
        /// connection will be broke, when no messages on the connection in this time [s]
        /// </summary>
        public Int32 ConnectionTimeoutS { get; private set; }

        /// <summary>
        /// null if server uses no password
        /// </summary>
        public string ServerPublicKey { get; private set; }

        /// <summary>
        /// If false, server requires authentication
        /// If true, server requires no authentication
        /// </summary>
        public bool PlainAuthentication { get; private set; }
    }
}
