/*
 * Adds no members or attributes to ServerCommandService, so every behavior is inherited from the
 * base.
 */
using System.IdentityModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using VideoOS.IdentityServer.Common.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    class ServerCommandServiceOAuth : ServerCommandService
    {
        /// <summary>
        /// The empty body still implicitly calls the base parameterless constructor.
        /// </summary>
        public ServerCommandServiceOAuth()
        {
            
        }
    }
}
