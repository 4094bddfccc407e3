using VideoOS.Management.Common;
using VideoOS.Management.Server.Service;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to identity service.
    /// </summary>
    internal interface IIdentityService
    {


        /// <summary>
        /// Check if a user or group is a memeber of another group.
        /// </summary>
        /// <param name="requestContext">The IGeminiRequestContext.</param>
        /// <param name="identityDescriptor">The user or group.</param>
        /// <param name="descriptor">The group.</param>
        /// <returns>True if identity is member of group false otherwise.</returns>
        bool IsMember(IGeminiRequestContext requestContext, IdentityDescriptor identityDescriptor, IdentityDescriptor descriptor);
    }
}
