/*
 * Factory that returns either the older GenericClientOld or the current GenericClient behind the
 * shared IGenericClient interface, chosen by the oldVersion flag.
 */
using System.ServiceModel.Channels;
using VideoOS.SCH.Base;
using System.ServiceModel.Security.Tokens;
using System.ServiceModel;
using System.Security.Principal;
using System.ServiceModel.Security;
using VideoOS.SCH.Clients.Generic;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.SCH.Clients.Generic.Contracts;

namespace VideoOS.SCH.Clients.Generic
{
    public static class GenericClientProvider
    {
        
        /// <summary>
        /// The current client is built with a null ITokenCache and true as its second argument; the
        /// old one takes no arguments.
        /// </summary>
        public static IGenericClient CreateGenericClient(bool oldVersion)
        {
            return oldVersion ? (IGenericClient)new VideoOS.SCH.Clients.Generic.Old.GenericClientOld() : new VideoOS.SCH.Clients.Generic.GenericClient((ITokenCache)null, true);
        }

    }
}
