using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class describes the possible access control commands for an access control server or unit type. For
    /// example if there is a requirement to release a door, a door unit could implement a command type called
    /// ReleaseDoor with a description that can be shown to the operator, such as 'Release Entrance West Door'. The
    /// integration will report this command type as a supported command type for access control units.
    /// </summary>
    public class AccessControlCommandType : AccessControlType
    {
        /// <summary>
        /// Each command type is identified by its own id, while TypeId is shared by every command
        /// type; the manager passed here answers every later property read.
        /// </summary>
        public AccessControlCommandType(Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the sequence order.
        /// </summary>
        public int Order
        {
            // Read from the configuration on every access, so the value follows configuration
            // changes and is never cached on this object.
            get { return AccessControlSystemManager.AccessControlSystemConfiguration.GetOrder(this); }
        }
        
        /// <summary>
        /// Get the TypeId of an <see cref="AccessControlCommandType"/>.
        /// </summary>
        public override Guid TypeId
        {
            // Every command type returns the same well known id; individual commands are told
            // apart by Id, not by TypeId.
            get { return AccessControlElementTypeIds.AccessControlCommandTypeId; }
        }
    }
}
