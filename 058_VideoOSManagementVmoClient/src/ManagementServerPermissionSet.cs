using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a set of <see cref="ManagementServerPermission"/> instances.
    /// </summary>
    public sealed class ManagementServerPermissionSet : PermissionSetBase, IEquatable<ManagementServerPermissionSet>
    {
        /// <summary>
        /// Gets a Boolean value indicating whether permission to connect has been granted to the Management Server.
        /// </summary>
        public bool Connect { get { return PermissionStorage[0]; } }

        /// <summary>
        /// Gets a Boolean value indicating whether permission to read has been granted to the Management Server.
        /// </summary>
        public bool Read { get { return PermissionStorage[1]; } }

        /// <summary>
        /// Gets a Boolean value indicating whether permission to edit has been granted to the Management Server.
        /// </summary>
        public bool Write { get { return PermissionStorage[2]; } }

        /// <summary>
        /// Gets a Boolean value indicating whether permission to administrate security has been granted to the Management Server.
        /// </summary>
        public bool AdministrateSecurity { get { return PermissionStorage[3]; } }

        /// <summary>
        /// Gets a Boolean value indicating whether permission to execute the status api has been granted to the Management Server.
        /// </summary>
        public bool StatusApi { get { return PermissionStorage[4]; } }

        /// <summary>
        /// Gets a Boolean value indicating whether permission to administrate the federated hierarchy has been granted to the Management Server.
        /// </summary>
        public bool AdministrateFederatedSiteHierarchy { get { return PermissionStorage[5]; } }

        /// <summary>
        /// Gets a Boolean value indicating whether permission to backup configuration has been granted to the Management Server.
        /// </summary>
        public bool BackupConfiguration { get { return PermissionStorage[6]; } }

        /// <summary>
        /// Gets a Boolean value indicating whether permission to approve a user has been granted to the Management Server.
        /// </summary>
        public bool AuthorizeUser { get { return PermissionStorage[7]; } }

        /// <summary>
        /// Gets the number of permissions in the set.
        /// </summary>
        protected override int NumberOfElements => 8;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerPermissionSet"/> class.
        /// Creates a permission set with nothing in it.
        /// </summary>
        public ManagementServerPermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerPermissionSet"/> class.
        /// Creates a permission set with just the given permission in it.
        /// </summary>
        public ManagementServerPermissionSet(ManagementServerPermission permission)
        {
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementServerPermissionSet"/> class.
        /// Creates a copy of the given <see cref="ManagementServerPermissionSet"/>.
        /// </summary>
        public ManagementServerPermissionSet(ManagementServerPermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds the permission to the permission set.
        /// </summary>
        /// <param name="permission">A permission to add.</param>
        /// <returns>A <see cref="ManagementServerPermissionSet"/> which contain all the permissions in this set plus the added.</returns>
        public ManagementServerPermissionSet Add(ManagementServerPermission permission)
        {
            // Unlike operator + and the static Add, this changes the set itself and returns the
            // same instance. Any other holder of this reference sees the new permission.
            SetBit(permission);
            return this;
        }

        internal void SetBit(ManagementServerPermission permission)
        {
            // The enum's integer value is the bit position: Connect 0, Read 1, Edit 2, up to
            // AuthorizeUser 7. These positions must match the getters above and
            // PermissionEnumToString. A value outside 0..7 fails at the storage indexer.
            PermissionStorage[(int)permission.Value] = true;
        }

        internal void ResetBit(ManagementServerPermission permission)
        {
            // Clearing a bit that is not set leaves the set unchanged.
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Creates a <see cref="ManagementServerPermissionSet"/> with all permissions supported by the specified server version.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1811:AvoidUncalledPrivateCode", Justification = "The method is used in vanilla code.")]
        public static ManagementServerPermissionSet SupportedPermissions(ServerVersion version)
        {
            var permissions = new ManagementServerPermissionSet();
            // Servers older than 7.0 only know Read and Edit. Requesting other bits from them is
            // avoided by returning a set with bits 1 and 2 only.
            if (version < ServerVersions.v7_0)
            {
                permissions.SetBit(ManagementServerPermission.Read);
                permissions.SetBit(ManagementServerPermission.Edit);
            }
            else
            {
                // From 7.0 every one of the 8 bits is set, even if the server version does not
                // have every permission.
                permissions.PermissionStorage.SetAll(true);
            }

            return permissions;
        }

        /// <summary>
        /// Combines a <see cref="ManagementServerPermissionSet"/> with a <see cref="ManagementServerPermission"/>.
        /// The same as the + operator.
        /// </summary>
        public static ManagementServerPermissionSet Add(ManagementServerPermissionSet permissionSetLeft, ManagementServerPermission permissionRight)
        {
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Combines a <see cref="ManagementServerPermissionSet"/> with a <see cref="ManagementServerPermission"/>.
        /// The same as the static Add method.
        /// </summary>
        public static ManagementServerPermissionSet operator +(ManagementServerPermissionSet permissionSetLeft, ManagementServerPermission permissionRight)
        {
            // The copy keeps the left operand unchanged. Adding a permission that is already
            // present gives an equal set.
            var retVal = new ManagementServerPermissionSet(permissionSetLeft);
            retVal.SetBit(permissionRight);
            return retVal;
        }

        /// <summary>
        /// Removes a <see cref="ManagementServerPermission"/> from a <see cref="ManagementServerPermissionSet"/>.
        /// The same as the - operator.
        /// </summary>
        public static ManagementServerPermissionSet Subtract(ManagementServerPermissionSet permissionSetLeft, ManagementServerPermission permissionRight)
        {
            return permissionSetLeft - permissionRight;
        }

        /// <summary>
        /// Removes a <see cref="ManagementServerPermission"/> from a <see cref="ManagementServerPermissionSet"/>.
        /// The same as the static Subtract method.
        /// </summary>
        public static ManagementServerPermissionSet operator -(ManagementServerPermissionSet permissionSetLeft, ManagementServerPermission permissionRight)
        {
            // Works on a copy. Subtracting a permission that is not in the set gives a set equal
            // to the left operand.
            var retVal = new ManagementServerPermissionSet(permissionSetLeft);
            retVal.ResetBit(permissionRight);
            return retVal;
        }

        /// <summary>
        /// Returns true if both sides of the equal sign are equal.
        /// </summary>
        public static bool operator ==(ManagementServerPermissionSet permissionSetLeft, ManagementServerPermissionSet permissionSetRight)
        {
            // Handles null on either side, then compares through the base class Equals.
            return Object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Returns true if both sides of the not equal sign are different.
        /// </summary>
        public static bool operator !=(ManagementServerPermissionSet permissionSetLeft, ManagementServerPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Compares two <see cref="ManagementServerPermissionSet"/> instances for equality.
        /// </summary>
        public bool Equals(ManagementServerPermissionSet other)
        {
            // Equality of sets is decided by the base class over the stored bits, and GetHashCode
            // defers to the base for the same reason.
            return base.Equals(other);
        }

        /// <summary>
        /// Compares two <see cref="ManagementServerPermissionSet"/> instances for equality.
        /// </summary>
        public sealed override bool Equals(Object obj)
        {
            var managementServerPermissionSet = obj as ManagementServerPermissionSet;
            if (managementServerPermissionSet == null)
                return false;

            return this.Equals(managementServerPermissionSet);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns the permission name from the value.
        /// </summary>
        /// <param name="value">Array index of the requested element.</param>
        /// <returns>A <see cref="string"/> containing the permission name.</returns>
        /// <exception cref="VmoException">The value is not a valid array index.</exception>
        protected override string PermissionEnumToString(int value)
        {
            // These action ids are the strings sent to the server. They must match the ones parsed
            // in CreateFromActionId one for one, so a name read back maps to the same bit.
            switch (value)
            {
                case 0:
                    return "CONNECT";
                case 1:
                    return "GENERIC_READ";
                case 2:
                    return "GENERIC_WRITE";
                case 3:
                    return "ADMIN_SECURITY";
                case 4:
                    return "STATUS_API";
                case 5:
                    return "ADMIN_FEDERATED_HIERARCHY";
                case 6:
                    return "BACKUP_CONFIGURATION";
                case 7:
                    return "AUTHORIZE_USER";
                default:
                    // Only indexes 0..7, the NumberOfElements range, are valid.
                    throw new InternalVmoException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        internal static ManagementServerPermission CreateFromActionId(string actionId)
        {
            // Matching is exact and case-sensitive. Any unknown id, including one from a newer
            // server, throws instead of being skipped.
            switch (actionId)
            {
                case "CONNECT":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.Connect);
                case "GENERIC_READ":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.Edit);
                case "ADMIN_SECURITY":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.AdministrateSecurity);
                case "STATUS_API":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.StatusApi);
                case "ADMIN_FEDERATED_HIERARCHY":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.AdministrateFederatedSiteHierarchy);
                case "BACKUP_CONFIGURATION":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.BackupConfiguration);
                case "AUTHORIZE_USER":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.AuthorizeUser);
                default:
                    throw new InternalVmoException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var permissions = new ManagementServerPermissionSet();
            // An empty array gives an empty set. A duplicate id only sets the same bit again. A
            // null array throws at the foreach.
            foreach(var actionId in actionIdArray)
            {
                ManagementServerPermission permission = CreateFromActionId(actionId);
                // Each += builds a new set; the loop keeps replacing the local reference.
                permissions += permission;
            }
            return permissions;
        }
    }
}
