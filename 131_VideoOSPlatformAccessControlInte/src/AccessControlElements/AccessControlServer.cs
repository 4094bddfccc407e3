using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class represents the special access control server element.
    /// </summary>
    public class AccessControlServer : AccessControlOperationableInstance
    {
        /// <summary>
        /// The server's TypeId is the server element id, not the server type id, which belongs to
        /// AccessControlServerType.
        /// </summary>
        public AccessControlServer(Guid id, AccessControlSystemManager accessControlSystemManager) : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the TypeId of the <see cref="AccessControlServer"/>.
        /// </summary>
        public override Guid TypeId
        {
            // This is AccessControlServerId; mixing it up with AccessControlServerTypeId would
            // make a server look like its type.
            get { return AccessControlElementTypeIds.AccessControlServerId; }
        }
    }
}
