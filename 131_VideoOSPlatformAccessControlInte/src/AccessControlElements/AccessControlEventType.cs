using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class describes the possible access control events for an access control server, unit or zone type.
    /// </summary>
    public class AccessControlEventType : AccessControlType
    {
        /// <summary>
        /// Like the other types, the id tells one event type from another, while TypeId is the same
        /// for all event types.
        /// </summary>
        public AccessControlEventType(System.Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the TypeId of the <see cref="AccessControlEventType"/>.
        /// </summary>
        public override System.Guid TypeId
        {
            // Shared by every event type; use Id to tell event types apart.
            get { return AccessControlElementTypeIds.AccessControlEventTypeId;}
        }
    }
}
