using System;
using System.Collections.Generic;
using System.Globalization;

using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
	///<summary>Part of the view representing a server/Failover server service/Hardware - Input/Output</summary> 
    [EntityName("OutputDevice")]
    public class OutputDevice : Device
    {
		#region Internal methods

        /// <summary>
        /// Instances are built only inside this library, from property and relation data already
        /// loaded from the server.
        /// </summary>
        internal OutputDevice(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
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
            // The factory is typed to the base class, so the result is narrowed here to keep the
            // override returning output-device sets only.
            PermissionSetBase permissionSet = OutputDevicePermissionSet.CreateFromActionId(actionId);
            // A null from the factory passes through this cast unchanged. A different
            // permission-set subtype would throw InvalidCastException instead of returning null.
            return (OutputDevicePermissionSet)permissionSet;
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
		public OutputDevicePermissionInfo[] EnumPermissions()
        {
            return EnumPermissions<OutputDevicePermissionInfo>();
        }

		/// <summary>
		/// Enumerates permissions available on this instance
		/// </summary>
		/// <param name="permissions">Permission identity describing which permissions to enumerate</param>
		/// <returns>Permission information for all available roles, it is a subset of all permissions</returns>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public OutputDevicePermissionInfo[] EnumPermissions(OutputDevicePermissionSet permissions)
        {
            return EnumPermissions<OutputDevicePermissionInfo>(permissions);
        }

		/// <summary>
		/// Enumerates permissions for a certain role.
		/// </summary>
		/// <param name="identity">Current logged in role</param>
		/// <returns>Permission information for specified roles</returns>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public OutputDevicePermissionInfo[] EnumPermissions(string identity)
        {
            // No explicit set is given, so the query covers only the permissions the connected
            // server version supports. The result can therefore differ between server versions.
            return EnumPermissions<OutputDevicePermissionInfo>(
                identity,
                OutputDevicePermissionSet.SupportedPermissions(this.Repositories.ServerVersion));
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
		public OutputDevicePermissionInfo[] EnumPermissions(string identity, OutputDevicePermissionSet permissions)
        {
            return EnumPermissions<OutputDevicePermissionInfo>(identity, permissions);
        }

		/// <summary>
		/// Returns effective permissions for identity.
		/// </summary>
		/// <param name="identity">Full or partial identity to retrieve permissions from</param>
		/// <returns>Effective permissions for identity</returns>
		/// <exception cref="PribeZoException">
		/// If the effective permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public OutputDevicePermissionSet EffectivePermissions(string identity)
        {
            // Defaults to every permission the connected server version supports, then defers to
            // the explicit-set overload.
            return EffectivePermissions(identity, OutputDevicePermissionSet.SupportedPermissions(this.Repositories.ServerVersion));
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
		public OutputDevicePermissionSet EffectivePermissions(string identity, OutputDevicePermissionSet permissions)
        {
            return EffectivePermissions<OutputDevicePermissionSet>(identity, permissions);
        }

		/// <summary>
		/// Allow permissions for a role.
		/// </summary>
		/// <param name="permissions">Permission identity describing which permissions to allow for the role</param>
		/// <param name="role">Role to give permission to</param>
		/// <exception cref="PribeZoException">
		/// If the permissions could not be enumerated for any reason an exception is thrown.
		/// </exception>
		public void Allow(OutputDevicePermissionSet permissions, Role role)
        {
            if (role == null)
            {
                throw new System.ArgumentNullException("role");
            }

            // Roles are addressed by a prefixed name. For example, role "Operators" becomes
            // "[VideoOS]\Operators". The invariant culture keeps the text independent of the
            // machine locale, and the role name is inserted as is.
            string identity = string.Format(
                CultureInfo.InvariantCulture,
                "[VideoOS]\\{0}",
                role.Name);

            // A single role is still sent as a one-element array, because the base call takes many
            // identities.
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
		public void Allow(OutputDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
            {
                throw new System.ArgumentNullException("roles");
            }

            List<string> identities = new List<string>();
            // Every element is checked before any server call. A null anywhere throws and no role
            // gets permissions. An empty array passes an empty identity list, and duplicate roles
            // are not removed.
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
            // One call covers all roles, so the server receives them together rather than role by
            // role.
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
		public void Revoke(OutputDevicePermissionSet permissions, Role role)
        {
            if (role == null)
            {
                throw new System.ArgumentNullException("role");
            }

            // Revocation uses the same "[VideoOS]\name" form as Allow, so an identity that was
            // granted is matched when revoked.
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
		public void Revoke(OutputDevicePermissionSet permissions, Role[] roles)
        {
            if (roles == null)
            {
                throw new System.ArgumentNullException("roles");
            }

            List<string> identities = new List<string>();
            // As in Allow, the array is fully validated first, so a null element means nothing is
            // revoked.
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
