using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// One access control entry of an object: who it is for, its action and the permission set
    /// that the action stands for.
    /// </summary>
    public class PermissionInfo
    {
        private PermissionSetBase _permissionSet;
        private PermissionState _permissionState = PermissionState.Revoke;
        private string _sid;
        private string _actionId;

        public string ActionId
        {
            get { return _actionId; }
        }

        public string Sid
        {
            get { return _sid; }
        }

        public PrincipalType PrincipalType
        {
            // Windows sids start with "S-"; every other sid is a role's.
            get { return _sid.StartsWith("S-", StringComparison.Ordinal) ? PrincipalType.WindowsUserOrGroup : PrincipalType.Role; }
        }

        protected internal PermissionSetBase PermissionTypeInternal
        {
            get { return _permissionSet; }
        }

        public PermissionState PermissionState
        {
            get { return _permissionState; }
        }

        internal void SetPermissionInfo(AccessControlEntry entry, PermissionSetBase permissionSet)
        {
            _sid = entry.Sid;
            _actionId = entry.ActionId;
            _permissionSet = permissionSet;
            _permissionState = PermissionState.Allow;
        }

        public override string ToString()
        {
            return _actionId;
        }
    }

    /// <summary>
    /// The time profile that limits one action of a sid on an object.
    /// </summary>
    public class TimeProfilePermissionInfo
    {
        private readonly string _sid;
        private readonly string _actionId;
        private readonly string _timeProfileId;
        private readonly bool _isDefaultTimeProfile;

        internal TimeProfilePermissionInfo(AccessControlTimeProfileEntry entry)
        {
            _sid = entry.Sid;
            _actionId = entry.ActionId;
            // No time profile is kept as null.
            _timeProfileId = string.IsNullOrEmpty(entry.TimeProfileId) ? null : entry.TimeProfileId;
            _isDefaultTimeProfile = entry.IsDefaultTimeProfile;
        }

        public string ActionId
        {
            get { return _actionId; }
        }

        public string Sid
        {
            get { return _sid; }
        }

        public string TimeProfileId
        {
            get { return _timeProfileId; }
        }

        public bool IsDefaultTimeProfile
        {
            get { return _isDefaultTimeProfile; }
        }
    }
}
