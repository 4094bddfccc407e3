using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class describes the possible access control commands and events for an access control server type.  
    /// </summary>
    public class AccessControlServerType : AccessControlOperationableType
    {
        /// <summary>
        /// Describes the commands, events and states a server may have; the server itself is
        /// AccessControlServer.
        /// </summary>
        public AccessControlServerType(Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Returns the TypeId of the <see cref="AccessControlServerType"/>.
        /// </summary>
        public override Guid TypeId
        {
            // Differs from AccessControlServerId, which marks the server instance rather than its
            // type.
            get { return AccessControlElementTypeIds.AccessControlServerTypeId; }
        }
    }
}
