using System;
using VideoOS.Management.VmoClient.Proxy;
using AccessControlEntry = VideoOS.Management.Client.Proxy.AccessControlEntry;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Defines a new instance of the PermissionInfo class.
    /// </summary>
    public class PermissionInfo
    {
        /// <summary>
        /// Gets or sets the permission set that this instance provides security information for.
        /// </summary>
        private PermissionSetBase _permissionSet;

        /// <summary>
        /// Gets or sets a value representing the state of the permission.
        /// </summary>
        private PermissionState _permissionState;

        /// <summary>
        /// Gets or sets a value that identifies the user or group this instance provides security information for.
        /// </summary>
        private string _sid;

        /// <summary>
        /// Gets or sets the name of the action for which this instance provides security information for.
        /// </summary>
        private string _actionId;


        /// <summary>
        /// Gets a value that identifies the action the permission applies to.
        /// </summary>
        public string ActionId
        {
            // Null until SetPermissionInfo has been called.
            get { return _actionId; }
        }

        /// <summary>
        /// Gets a value that identifies the user or group, associated with
        /// the permission. The value can either be a local machine SID or a SID from a domain.
        /// </summary>
        public string Sid
        {
            get { return _sid; }
        }

        /// <summary>
        /// Gets the type of the principal the permission is for.
        /// </summary>
        public PrincipalType PrincipalType
        {
            get
            {
                // Throws NullReferenceException if called before SetPermissionInfo has set the
                // sid. The check is ordinal and case-sensitive, so "s-" counts as a role.
                if (_sid.StartsWith("S-", StringComparison.Ordinal))
                {
                    return PrincipalType.WindowsUserOrGroup;
                }
                else
                {
                    return PrincipalType.Role;
                }
            }
        }

        /// <summary>
        /// Gets the internal permission type.
        /// </summary>
        protected internal PermissionSetBase PermissionTypeInternal
        {
            get { return _permissionSet; }
        }

        /// <summary>
        /// Gets the permission state.
        /// </summary>
        public PermissionState PermissionState
        {
            get { return _permissionState; }
        }

        /// <summary>
        /// Creates a new instance of the PermissionInfo class.
        /// </summary>
        protected PermissionInfo()
        {
            // The state stays Revoke until SetPermissionInfo sets it to Allow.
            _permissionState = PermissionState.Revoke;
        }


        /// <summary>
        /// Sets the information contained in this instance based on the <paramref name="entry"/> parameter.
        /// </summary>
        /// <param name="entry">The <see cref="AccessControlEntry"/> to use as the contents for this instance.</param>
        /// <param name="permissionSet"></param>
        internal void SetPermissionInfo(AccessControlEntry entry, PermissionSetBase permissionSet)
        {
            // A null entry throws here, before any field has been assigned.
            _sid = entry.Sid;
            _actionId = entry.ActionId;
            // The set is stored by reference, not copied. Later changes to it show through
            // PermissionTypeInternal.
            _permissionSet = permissionSet;
            _permissionState = PermissionState.Allow;
        }

        /// <summary>
        /// Returns a string that represents the current security, corresponds to the <see cref="ActionId"/> property.
        /// </summary>
        public override string ToString()
        {
            // Returns null before SetPermissionInfo has run.
            return _actionId;
        }

    }
}
