/*
 * Base for element instances: an instance keeps only its id and manager, and its type is looked up
 * in the manager's configuration on every read.
 */
using System;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    public abstract class AccessControlInstance : AccessControlElement
    {
        public AccessControlInstance(Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the type of the instance. 
        /// </summary>
        public AccessControlType AccessControlType
        {
            // Returns null instead of throwing when the instance has no manager.
            get { return AccessControlSystemManager?.AccessControlSystemConfiguration.GetAccessControlType(this); }
        }
    }
}
