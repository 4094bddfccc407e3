using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class describes the type of an access control zone.
    /// </summary>
    public class AccessControlZoneType : AccessControlType
    {
        /// <summary>
        /// Zone types carry only the common type members: categories, name and icon.
        /// </summary>
        public AccessControlZoneType(Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the TypeId of an <see cref="AccessControlZoneType"/>.
        /// </summary>
        public override Guid TypeId
        {
            // Differs from AccessControlZoneId, which marks zone instances.
            get { return AccessControlElementTypeIds.AccessControlZoneTypeId; }
        }
    }
}
