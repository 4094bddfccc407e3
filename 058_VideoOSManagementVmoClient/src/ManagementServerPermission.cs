using VideoOS.Management.VmoClient.Properties;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Provides security permission for the ManagementServer.
    /// </summary>
    public sealed class ManagementServerPermission : IEquatable<ManagementServerPermission>
    {
        /// <summary>
        /// Gets the internal permission value.
        /// </summary>
        public ManagementServerPermissionSetValue Value { get; private set; }

        /// <summary>
        /// The 'Connect' permission.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "By design.")]
        public static ManagementServerPermission Connect
        {
            // Each read creates a new instance. Compare with == or Equals, which compare Value;
            // reference comparison fails even for the same permission.
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.Connect); }
        }

        /// <summary>
        /// Grants read privileges.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "By design.")]
        public static ManagementServerPermission Read
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.Read); }
        }

        /// <summary>
        /// Grants edit privileges.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "By design.")]
        public static ManagementServerPermission Edit
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.Edit); }
        }

        /// <summary>
        /// Grants permission to administrate security.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "By design.")]
        public static ManagementServerPermission AdministrateSecurity
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.AdministrateSecurity); }
        }

        /// <summary>
        /// Grants permission to execute the system status API
        /// </summary>
        public static ManagementServerPermission StatusApi
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.StatusApi); }
        }

        /// <summary>
        ///  Grants permission to create, setup, define sibling sites
        /// </summary>
        public static ManagementServerPermission AdministrateFederatedSiteHierarchy
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.AdministrateFederatedSiteHierarchy); }
        }

        /// <summary>
        /// Grants permission to backup the configuration
        /// </summary>
        public static ManagementServerPermission BackupConfiguration
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.BackupConfiguration); }
        }

        /// <summary>
        /// Grants permission to authorize or unauthorize a user
        /// </summary>
        public static ManagementServerPermission AuthorizeUser
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.AuthorizeUser); }
        }

        /// <summary>
        /// Only the static properties of this class and the set's action-id parser create
        /// instances. The Value is used directly as a bit index into a permission set, so it must
        /// lie between 0 and 7.
        /// </summary>
        internal ManagementServerPermission(ManagementServerPermissionSetValue permissionValue)
        {
            this.Value = permissionValue;
        }

        /// <summary>
        /// Combines two <see cref="ManagementServerPermission"/> instances.
        /// The same as the + operator.
        /// </summary>
        public static ManagementServerPermissionSet Add(ManagementServerPermission permissionLeft, ManagementServerPermission permissionRight)
        {
            // Returns a new set. Neither operand is changed.
            return permissionLeft + permissionRight;
        }

        /// <summary>
        /// Combines two <see cref="ManagementServerPermission"/> instances.
        /// The same as the static Add method.
        /// </summary>
        public static ManagementServerPermissionSet operator +(ManagementServerPermission permissionLeft, ManagementServerPermission permissionRight)
        {
            // The result is a new set holding both bits. If both sides are the same permission,
            // the set holds just one bit.
            var retVal = new ManagementServerPermissionSet(permissionLeft);
            retVal.SetBit(permissionRight);
            return retVal;
        }

        /// <summary>
        /// The bitwise Or operation.
        /// The same as the | operator.
        /// </summary>
        public static ManagementServerPermissionSet BitwiseOr(ManagementServerPermission permissionLeft, ManagementServerPermission permissionRight)
        {
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// The bitwise Or operation.
        /// The same as the static BitwiseOr method.
        /// </summary>
        public static ManagementServerPermissionSet operator |(ManagementServerPermission permissionLeft, ManagementServerPermission permissionRight)
        {
            // Same result as operator +; both give the union of the two bits.
            var retVal = new ManagementServerPermissionSet(permissionLeft);
            retVal.SetBit(permissionRight);
            return retVal;
        }


        /// <summary>
        /// Returns true if both sides of the equal sign are equal.
        /// </summary>
        public static bool Equals(ManagementServerPermission permissionLeft, ManagementServerPermission permissionRight)
        {
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Returns true if both sides of the equal sign are equal.
        /// </summary>
        public static bool operator ==(ManagementServerPermission permissionLeft, ManagementServerPermission permissionRight)
        {
            // Object.Equals returns true when both sides are null and false when only one is.
            // Otherwise it calls the virtual Equals, so two separate instances with the same Value
            // compare equal.
            return Object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Returns true if both sides of the not equal sign are different.
        /// </summary>
        public static bool operator !=(ManagementServerPermission permissionLeft, ManagementServerPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Converts an <see cref="ManagementServerPermission"/> into an <see cref="ManagementServerPermissionSet"/>.
        /// </summary>
        public static ManagementServerPermissionSet ToManagementServerPermissionSet(ManagementServerPermission permission)
        {
            return new ManagementServerPermissionSet(permission);
        }

        /// <summary>
        /// Converts an <see cref="ManagementServerPermission"/> into an <see cref="ManagementServerPermissionSet"/>.
        /// </summary>
        public static implicit operator ManagementServerPermissionSet(ManagementServerPermission permission)
        {
            // Lets a single permission be passed wherever a set is expected, such as Allow, Deny
            // and Revoke.
            return new ManagementServerPermissionSet(permission);
        }

        /// <summary>
        /// Compares two <see cref="ManagementServerPermission"/> instances for equality.
        /// </summary>
        public bool Equals(ManagementServerPermission other)
        {
            // The cast to object makes the null test skip the overloaded ==. Using == here would
            // recurse through Object.Equals back into this method.
            if ((object)other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Equality depends only on Value, which is why GetHashCode uses Value as well.
            return Value == other.Value;
        }


        /// <summary>
        /// Compares two <see cref="ManagementServerPermission"/> instances for equality.
        /// </summary>
        public sealed override bool Equals(Object obj)
        {
            var permission = obj as ManagementServerPermission;
            // This is reached only through the overloaded == after `as`. A null or a different
            // type, including a permission set, returns false.
            if (permission == null)
                return false;


            return Equals(permission);
        }

        public override int GetHashCode()
        {
            // Must stay consistent with Equals, which compares only Value.
            return Value.GetHashCode();
        }
    }
}
