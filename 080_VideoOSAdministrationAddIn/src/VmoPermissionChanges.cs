using System.Collections.Generic;
using VideoOS.Management.VmoClient;

// ReSharper disable once CheckNamespace

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Holds changes for a TimeProfileId for an object
    /// </summary>
    internal class TimeBasedSecurityChanges
    {
        public TimeBasedSecurityChanges(string IdTimeProfile, bool isDefaultTimeProfile)
        {
            TimeProfileId = IdTimeProfile;
            IsDefaultTimeProfile = isDefaultTimeProfile;
        }


        public string TimeProfileId { get; private set; }
        public bool IsDefaultTimeProfile { get; private set; }
    }

    /// <summary>
    /// Class containing permission changes for a one specific permission and any time profile changes (if any)
    /// </summary>
    internal class PermissionChanges
    {
        public PermissionChanges(PermissionState permissionState)
        {
            // Both the state and any time profile change are recorded as a permission change.
            PermissionChanged = true;
            PermissionState = permissionState;
            TimeBasedSecurityChanges = null;
        }

        public PermissionChanges(PermissionState permissionState, TimeBasedSecurityChanges timeBasedSecurityChanges)
        {
            PermissionChanged = true;
            PermissionState = permissionState;
            TimeBasedSecurityChanges = timeBasedSecurityChanges;
        }

        public PermissionChanges(TimeBasedSecurityChanges timeBasedSecurityChanges)
        {
            // Only a time profile change; PermissionState keeps its default and must not be read
            // as a new state.
            PermissionChanged = false;
            TimeBasedSecurityChanges = timeBasedSecurityChanges;
        }

        /// <summary>
        /// The new permission state for the permission.
        /// </summary>
        public PermissionState PermissionState { get; private set; }

        /// <summary>
        /// Time based security changes for the permission.
        /// </summary>
        public TimeBasedSecurityChanges TimeBasedSecurityChanges { get; set; }

        /// <summary>
        /// True if changes contain a permission change otherwise just a TimeProfile change
        /// </summary>
        public bool PermissionChanged { get; private set; }
    }

    /// <summary>
    /// Class containing permission changes for one VmoObject.
    /// </summary>
    internal class VmoObjectPermissionChanges
    {
        public VmoObject VmoObject { get; private set; }

        /// <summary>
        /// Keyed by permission name; a later change for the same name should replace the earlier
        /// entry.
        /// </summary>
        public Dictionary<string, PermissionChanges> Actions { get; private set; }

        public VmoObjectPermissionChanges(VmoObject vmoObject)
        {
            VmoObject = vmoObject;
            Actions = new Dictionary<string, PermissionChanges>();
        }

        public void Clear()
        {
            // After Clear the instance no longer refers to any object and should not be reused for
            // saving.
            VmoObject = null;
            Actions.Clear();
        }
    }

    /// <summary>
    /// Class containing all the changes to permissions made in a session for all VmoObjects
    /// </summary>
    internal class VmoPermissionChanges
    {
        /// <summary>
        /// Keyed by the VmoObject instance, so the same object must be used for lookups as was used
        /// when adding.
        /// </summary>
        public Dictionary<VmoObject, VmoObjectPermissionChanges> ObjectChanges { get; private set; }

        public VmoPermissionChanges()
        {
            ObjectChanges = new Dictionary<VmoObject, VmoObjectPermissionChanges>();
        }

        public void Clear()
        {
            ObjectChanges.Clear();
        }
    }
}
