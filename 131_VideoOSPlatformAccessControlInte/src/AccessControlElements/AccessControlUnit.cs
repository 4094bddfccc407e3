using System;
using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class represents a specific access control unit which is a user space unit and uses the well known
    /// 'AccessControlUnit' unit type. Units can be arranged in a hierarchy of parents and children.
    /// </summary>
    public class AccessControlUnit : AccessControlOperationableInstance
    {
        /// <summary>
        /// Parent and children are read from the configuration each time, so the hierarchy is not
        /// held on the unit.
        /// </summary>
        public AccessControlUnit(Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the parent of an access control unit.
        /// </summary>
        public AccessControlUnit Parent
        {
            // A root unit's parent depends on what the configuration returns for it.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetParentAccessControlUnit(this); }
        }

        /// <summary>
        /// Get the children of an access control unit.
        /// </summary>
        public IEnumerable<AccessControlUnit> Children
        {
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetChildAccessControlUnits(this); }
        }

        /// <summary>
        /// Get and set the position for a unit. Setting null or the current position does nothing.
        /// </summary>
        public VideoOS.Platform.PositioningInformation Position
        {
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetAccessControlUnitPosition(this); }
            set
            {
                // Skipping null and unchanged values avoids a needless write; the comparison uses
                // PositioningInformation's != operator, so whether it compares by value or by
                // reference depends on that type.
                if (value != null && value != Position)
                    AccessControlSystemManager.AccessControlSystemConfiguration.SetAccessControlUnitPosition(this, value);
            }
        }

        /// <summary>
        /// Get the TypeId of an <see cref="AccessControlUnit"/>.
        /// </summary>
        public override Guid TypeId
        {
            // The unit element id, distinct from AccessControlUnitTypeId, which marks the unit
            // type.
            get { return AccessControlElementTypeIds.AccessControlUnitId; }
        }
    }
}
