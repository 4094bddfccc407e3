using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class describes the possible access control commands and events for an access control server or unit type.
    /// In addition it is the base class of all server type and unit types.
    /// </summary>
    public abstract class AccessControlOperationableType : AccessControlType
    {
        /// <summary>
        /// Abstract base for server and unit types; zone, event, state and command types do not
        /// offer command, event or state lists.
        /// </summary>
        protected AccessControlOperationableType(System.Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the possible access control commands for an access control server or unit type.
        /// </summary>
        public IEnumerable<AccessControlCommandType> AccessControlCommandTypes
        {
            // These are the command types the type can offer; an instance reports its own subset
            // through SupportedAccessControlCommandTypes.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetAccessControlCommandTypes(this); }
        }

        /// <summary>
        /// Get the list of access control event types.
        /// </summary>
        public IEnumerable<AccessControlEventType> AccessControlEventTypes
        {
            // Event and state type lists are read anew from the configuration on each access.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetAccessControlEventTypes(this); }
        }

        /// <summary>
        /// Get the list of access control states.
        /// </summary>
        public IEnumerable<AccessControlStateType> AccessControlStateTypes
        {
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetAccessControlStateTypes(this); }
        }
    }
}
