using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class represents a specific access control zone.
    /// </summary>
    public class AccessControlZone : AccessControlInstance
    {
        /// <summary>
        /// A zone is an instance without commands, licence or enabled state, since it derives from
        /// AccessControlInstance, not the operationable base.
        /// </summary>
        public AccessControlZone(Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }


        /// <summary>
        /// Get the TypeId of an <see cref="AccessControlZone"/>.
        /// </summary>
        public override Guid TypeId
        {
            // The zone element id, distinct from AccessControlZoneTypeId.
            get { return AccessControlElementTypeIds.AccessControlZoneId; }
        }
    }
}
