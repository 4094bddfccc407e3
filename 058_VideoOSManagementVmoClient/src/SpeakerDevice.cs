using System.Collections.Generic;
using System.Globalization;

using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
	///<summary>Part of the view representing a server/Failover server service/Hardware - Input/Output</summary> 
    [EntityName("SpeakerDevice")]
    public class SpeakerDevice : RecordingDevice
    {
        #region Internal methods

        /// <summary>
        /// Speaker devices get recording settings from RecordingDevice and add speaker-specific
        /// permissions.
        /// </summary>
        internal SpeakerDevice(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Converts the EntityName of a PermissionSet from the Business namespace to the
        /// PermissionIdentity of the Management namespace.
        /// </summary>
        /// <param name="actionId">Business permission set</param>
        /// <returns>Management permission identity, or null if the conversion failed</returns>
        protected override PermissionSetBase PermissionSetFromActionId(string actionId)
        {
            // The factory returns the base type. It is narrowed here so only speaker-device sets
            // come back, and a null result passes the cast unchanged.
            PermissionSetBase permissionSet = SpeakerDevicePermissionSet.CreateFromActionId(actionId);
            return (SpeakerDevicePermissionSet)permissionSet;
        }

        #endregion       

		#region Public methods

		/// <summary>
		/// Enumerates permissions available on this instance.
		/// </summary>
		/// <returns>Permission information for all available roles</returns>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public SpeakerDevicePermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<SpeakerDevicePermissionInfo>();
        }

		/// <summary>
		/// Enumerates permissions available on this instance
		/// </summary>
		/// <param name="permissions">Permission identity describing which permissions to enumerate</param>
		/// <returns>Permission information for all available roles, it is a subset of all permissions</returns>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public SpeakerDevicePermissionInfo[] EnumPermissions(SpeakerDevicePermissionSet permissions)
        {
            return EnumPermissions<SpeakerDevicePermissionInfo>(permissions);
        }

		/// <summary>
		/// Enumerates permissions for a certain role.
		/// </summary>
		/// <param name="identity">Current logged in role</param>
		/// <returns>Permission information for specified roles</returns>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public SpeakerDevicePermissionInfo[] EnumPermissions(string identity)
        {
            // Without an explicit set, only permissions supported by the connected server version
            // are queried.
            return EnumPermissions<SpeakerDevicePermissionInfo>(
                identity,
                SpeakerDevicePermissionSet.SupportedPermissions(this.Repositories.ServerVersion));
        }

		/// <summary>
		/// Enumerates permissions for a certain role.
		/// </summary>
		/// <param name="identity">Current logged in role</param>
		/// <param name="permissions">All or a subset of permissions to be returned</param>
		/// <returns>Permission information for specified role, it is a subset of all permissions</returns>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public SpeakerDevicePermissionInfo[] EnumPermissions(string identity, SpeakerDevicePermissionSet permissions)
        {
            return EnumPermissions<SpeakerDevicePermissionInfo>(identity, permissions);
        }

		/// <summary>
		/// Returns effective permissions for identity.
		/// </summary>
		/// <param name="identity">Full or partial identity to retrieve permissions from</param>
		/// <returns>Effective permissions for identity</returns>
		/// <exception cref="PribeZoException">
		/// If the effective permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public SpeakerDevicePermissionSet EffectivePermissions(string identity)
        {
            // Fills in the version-supported set and defers to the explicit-set overload.
            return EffectivePermissions(identity, SpeakerDevicePermissionSet.SupportedPermissions(this.Repositories.ServerVersion));
        }

		/// <summary>
		/// Returns permissions for identity.
		/// </summary>
		/// <param name="identity">Full or partial identity to retrieve permissions from</param>
		/// <param name="permissions">Permission identity describing which permissions to call</param>
		/// <returns>Effective permissions for identity</returns>
		/// <exception cref="PribeZoException">
		/// If the effective permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public SpeakerDevicePermissionSet EffectivePermissions(string identity, SpeakerDevicePermissionSet permissions)
        {
            return EffectivePermissions<SpeakerDevicePermissionSet>(identity, permissions);
        }

		/// <summary>
		/// Allow permissions for a role.
		/// </summary>
		/// <param name="permissions">Permission identity describing which permissions to allow for the role</param>
		/// <param name="role">Role to give permission to</param>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public void Allow(SpeakerDevicePermissionSet permissions, Role role)
        {
            if (role == null)
            {
                throw new System.ArgumentNullException("role");
            }

            // The role becomes "[VideoOS]\name". For example, "Guards" gives "[VideoOS]\Guards",
            // formatted with the invariant culture.
            string identity = string.Format(
                CultureInfo.InvariantCulture, 
                "[VideoOS]\\{0}", 
                role.Name);

            base.Allow(permissions, new []{ identity });
        }

		/// <summary>
		/// Allow permissions for roles.
		/// </summary>
		/// <param name="permissions">Permission identity describing which permissions to allow for the roles</param>
		/// <param name="roles">Roles to give permission to</param>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public void Allow(SpeakerDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
            {
                throw new System.ArgumentNullException("roles");
            }

            List<string> identities = new List<string>();
            // All elements are validated before the single server call, so a null element means no
            // role is granted anything. An empty array sends no identities.
            foreach (Role role in roles)
            {
                if (role == null)
                {
                    throw new System.ArgumentException("Array can't contain null elements", "roles");
                }
                string identity = string.Format(
                    CultureInfo.InvariantCulture, 
                    "[VideoOS]\\{0}", 
                    role.Name);

                identities.Add(identity);
            }
            base.Allow(permissions, identities.ToArray());
        }

		/// <summary>
		/// Revoke permissions for a role.
		/// </summary>
		/// <param name="permissions">Permission identity describing which permissions to revoke for the role</param>
		/// <param name="role">Role to take permissions away from</param>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public void Revoke(SpeakerDevicePermissionSet permissions, Role role)
        {
            if (role == null)
            {
                throw new System.ArgumentNullException("role");
            }

            // Uses the same identity form as Allow, so revocation targets the identity that was
            // granted.
            string identity = string.Format(
                  CultureInfo.InvariantCulture, 
                  "[VideoOS]\\{0}", 
                  role.Name);
            base.Revoke(permissions, new []{ identity });
        }

		/// <summary>
		/// Revoke permissions for roles.
		/// </summary>
		/// <param name="permissions">Permission identity describing which permissions to revoke for the roles</param>
		/// <param name="roles">Roles to take permissions away from</param>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public void Revoke(SpeakerDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
            {
                throw new System.ArgumentNullException("roles");
            }

            List<string> identities = new List<string>();
            // A null element throws before any revocation is sent, and duplicates are passed
            // through as given.
            foreach (Role role in roles)
            {
                if (role == null)
                {
                    throw new System.ArgumentException("Array can't contain null elements", "roles");
                }
                string identity = string.Format(
                    CultureInfo.InvariantCulture, 
                    "[VideoOS]\\{0}", 
                    role.Name);

                identities.Add(identity);
            }
            base.Revoke(permissions, identities.ToArray());
        }

        #endregion
    }
}
