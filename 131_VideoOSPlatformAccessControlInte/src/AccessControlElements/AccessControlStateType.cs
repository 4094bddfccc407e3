using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class represents a specific access control state type which is a type predefined by the
    /// <see cref="AccessControlElementTypeIds"/> class and that is the type of all possible access control states in
    /// the entire system.
    /// </summary>
    public class AccessControlStateType : AccessControlType
    {
        /// <summary>
        /// One object exists per state kind, each with its own id, but TypeId is the same for all
        /// of them.
        /// </summary>
        public AccessControlStateType(System.Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the TypeId of the <see cref="AccessControlStateType"/>.
        /// </summary>
        public override System.Guid TypeId
        {
            // Shared by every state type; use Id to tell states apart.
            get { return AccessControlElementTypeIds.AccessControlStateTypeId; }
        }
    }
}
