using VideoOS.Platform.AccessControl.Internal.AccessControlElements;

namespace VideoOS.Platform.AccessControl.Internal.Data.State
{
    /// <summary>
    /// Access control state change. Used to configure state change monitoring in the service and to report whole or partial
    /// access control state changes
    /// </summary>
    public class AccessControlStateChange
    {
        ///<summary>
        /// Constructor
        /// </summary>
        public AccessControlStateChange(AccessControlOperationableInstance accessControlOperationableInstance, AccessControlState accessControlState)
        {
            // Both values are stored as given with no null check, and the setters are private, so
            // an instance never changes after construction.
            AccessControlOperationableInstance = accessControlOperationableInstance;
            // A null state here can be passed on as is; callers reading AccessControlState must be
            // ready for it.
            AccessControlState = accessControlState;
        }
        /// <summary>
        /// Access control operationable instance
        /// </summary>
        public AccessControlOperationableInstance AccessControlOperationableInstance { get; private set; }
        /// <summary>
        /// Access control state
        /// </summary>
        public AccessControlState AccessControlState { get; private set; }
    }
}
