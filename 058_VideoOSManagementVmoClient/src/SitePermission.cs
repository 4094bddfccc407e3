using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Sets a Site Permission.
    /// </summary>
    public sealed class SitePermission : IEquatable<SitePermission>
    {
        /// <summary>
        /// The permission value
        /// </summary>
        public SitePermissionSetValue Value { get; private set; }

        /// <summary>
        /// READ permission
        /// </summary>
        public static SitePermission Read
        {
            // Each access returns a new instance, so equality must compare Value, not references.
            [DebuggerStepThrough]
            get { return new SitePermission(SitePermissionSetValue.Read); }
        }

        /// <summary>
        /// Internal, so callers outside the library can get permissions only through the static
        /// properties.
        /// </summary>
        internal SitePermission(SitePermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary>
        public static SitePermissionSet operator +(SitePermission permissionLeft, SitePermission permissionRight)
        {
            // Same result as the | operator; both give a new set holding the two flags.
            return Add(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Return new set of permission flags with "OR" applied per permission flags left and right instance.
        /// </summary>
        public static SitePermissionSet Add(SitePermission permissionLeft, SitePermission permissionRight)
        {
            // The new set starts from the left permission alone; if both sides are the same, one
            // flag is set.
            SitePermissionSet result = new SitePermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary>
        public static SitePermissionSet operator |(SitePermission permissionLeft, SitePermission permissionRight)
        {
            return BitwiseOr(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Return new set of permission flags with "OR" applied per permission flags left and right instance.
        /// </summary>
        public static SitePermissionSet BitwiseOr(SitePermission permissionLeft, SitePermission permissionRight)
        {
            SitePermissionSet result = new SitePermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Equality operator to test if bit arrays are exactly the same
        /// </summary>
        public static bool operator ==(SitePermission permissionLeft, SitePermission permissionRight)
        {
            // This goes to object.Equals, which handles nulls and then calls the overridden
            // Equals, so comparing against null never throws.
            return Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Inequality operator to test if bit arrays are not exactly the same
        /// </summary>
        public static bool operator !=(SitePermission permissionLeft, SitePermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Convert <see cref="SitePermission" /> to <see cref="SitePermissionSet" />.
        /// </summary>
        /// <param name="permission">The permission</param>
        /// <returns></returns>
        public static implicit operator SitePermissionSet(SitePermission permission)
        {
            // Lets a single permission be passed wherever a set is expected, producing a one-flag
            // set.
            return FromSitePermission(permission);
        }

        /// <summary>
        /// Creates a permission set from a permission
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public static SitePermissionSet FromSitePermission(SitePermission permission)
        {
            return new SitePermissionSet(permission);
        }

        /// <summary>
        /// Implementation of the IEquatable interface (generic equality support).
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(SitePermission other)
        {
            // Check if other is null (but only call ReferenceEquals once)
            if (Object.ReferenceEquals(other, null))
            {
                // A null argument is never equal to an existing instance.
                return false;
            }

            // Check if other and object are same
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Two separate instances holding the same value count as equal.
            return Value == other.Value;
        }

        /// <summary>
        /// Sealed because of the implemented IEquatable interface (including operators)
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>True if obj is an instance of a SitePermission class and equals the value of this instance; 
        /// otherwise, false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Inequality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Equality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        public sealed override bool Equals(object obj)
        {
            SitePermission permission = obj as SitePermission;
            if (permission == null)
            {
                return false;
            }

            return Equals(permission);
        }

        /// <summary>
        /// Override for <see cref="System.Object.GetHashCode"/>
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashes only Value, consistent with Equals.
            return Value.GetHashCode();
        }
    }
}
