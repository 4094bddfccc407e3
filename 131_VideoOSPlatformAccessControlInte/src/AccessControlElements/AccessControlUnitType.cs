using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class describes the possible access control commands and events for an access control unit type.
    /// </summary>
    public class AccessControlUnitType : AccessControlOperationableType
    {
        /// <summary>
        /// Describes the commands, events and states a unit may have; the unit itself is
        /// AccessControlUnit.
        /// </summary>
        public AccessControlUnitType(Guid id, AccessControlSystemManager accessControlSystemManager) : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the TypeId of the <see cref="AccessControlUnitType"/>.
        /// </summary>
        public override Guid TypeId
        {
            // Differs from AccessControlUnitId, which marks unit instances.
            get { return AccessControlElementTypeIds.AccessControlUnitTypeId; }
        }
    }
}
