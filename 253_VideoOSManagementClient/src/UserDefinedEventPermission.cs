using System;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Permissions that can valid for UserDefinedEvent.
    /// 
    /// Convertion operators is supported to make the usage of the API easier. Both from UserDefinedEventPermissionEntry and a set of UserDefinedEventPermissionEntry. This way it is possible to combine permissions.
    /// </summary>
    /// <example>
    /// UserDefinedEventPermissionSet permissionSet;
    /// 
    /// permissionSet = UserDefinedEventPermission.Read | UserDefinedEventPermission.Write;
    /// 
    /// or
    /// 
    /// permissionSet.SetBit(UserDefinedEventPermission.Read);
    /// permissionSet.SetBit(UserDefinedEventPermission.Write);
    /// </example>
    public sealed class UserDefinedEventPermission : IEquatable<UserDefinedEventPermission>
    {

        /// <summary>
        /// The value of this permission entry.
        /// </summary>
        public UserDefinedEventPermissionSetValue Value { get; private set; }

        /// <summary>
        /// Short cut for <see cref="UserDefinedEventPermissionSetValue.Read"/>.
        /// </summary>
        public static UserDefinedEventPermission Read { [System.Diagnostics.DebuggerStepThrough] get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Read); } }

        /// <summary>
        /// Short cut for <see cref="UserDefinedEventPermissionSetValue.Write"/>.
        /// </summary>
        public static UserDefinedEventPermission Write { [System.Diagnostics.DebuggerStepThrough] get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Write); } }

        /// <summary>
        /// Short cut for <see cref="UserDefinedEventPermissionSetValue.Trigger"/>.
        /// </summary>
        public static UserDefinedEventPermission Trigger { [System.Diagnostics.DebuggerStepThrough] get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Trigger); } }

        /// <summary>
        /// Constructor used from Constants class.
        /// </summary>
        /// <param name="permissionValue"></param>
        internal UserDefinedEventPermission(UserDefinedEventPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Add two instances and get a new set containing set.bits(left).set.bits(right);
        /// </summary>
        /// <param name="permissionLeft">Left side permission that will be added to the right side in the returned new instance.</param>
        /// <param name="permissionRight">Right side permission that will be added to the left side in the returned new instance.</param>
        /// <returns>A new instance with added rights.</returns>
        public static UserDefinedEventPermissionSet operator +(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            // The set starts from the left permission and adds the right one; adding the same
            // permission twice gives a set with a single bit.
            UserDefinedEventPermissionSet permissionSet = new UserDefinedEventPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Or two instances and get a new set that contains (left | right)		
        /// </summary>
        /// <param name="permissionLeft">Left side permission that will be added to the right side in the returned new instance.</param>
        /// <param name="permissionRight">Right side permission that will be added to the left side in the returned new instance.</param>
        /// <returns>A new instance with added rights.</returns>
        public static UserDefinedEventPermissionSet operator |(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            // This gives the same result as operator +; both exist so that either syntax builds a
            // set.
            UserDefinedEventPermissionSet permissionSet = new UserDefinedEventPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Check for equality between two instances.
        /// </summary>
        /// <param name="permissionLeft">The instance on the left side of the operator.</param>
        /// <param name="permissionRight">The instance on the right side of the operator.</param>
        /// <returns>True if both permission sets is containing the same items.</returns>
        public static bool operator ==(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            // The static object.Equals handles null on either side before calling the typed
            // Equals, so null == null is true.
            return Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Check for inequality between two instances.
        /// </summary>
        /// <param name="permissionLeft">The instance on the left side of the operator.</param>
        /// <param name="permissionRight">The instance on the right side of the operator.</param>
        /// <returns>True if both permission sets is not containing the same items.</returns>
        public static bool operator !=(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Allow conversion from UserDefinedEventPermission type to UserDefinedEventPermissionSet.
        /// </summary>
        /// <param name="permission">The instance to convert.</param>
        /// <returns>A new instance with the permission given as parameter.</returns>
        public static implicit operator UserDefinedEventPermissionSet(UserDefinedEventPermission permission)
        {
            return new UserDefinedEventPermissionSet(permission);
        }

        /// <summary>
        /// Check equality.
        /// </summary>
        /// <param name="other">The instance to check agains.</param>
        /// <returns>True if the current instance is equal to <paramref name="other"/> instance.</returns>
        public bool Equals(UserDefinedEventPermission other)
        {
            // handle other instance is a null reference
            if (ReferenceEquals(other, null))
                return false;

            // are we comparing against ourselves
            if (ReferenceEquals(this, other)) return true;

            // Equality rests on Value alone, because each static accessor returns a new instance
            // and reference comparison would always fail.
            return Value == other.Value;
        }

        /// <summary>
        /// Check equality
        /// </summary>
        /// <param name="obj">The instance to check agains.</param>
        /// <returns>True if the current instance is equal to <paramref name="obj"/> instance.</returns>
        public sealed override bool Equals(object obj)
        {
            // Objects of any other type, and null, compare unequal.
            UserDefinedEventPermission permission = obj as UserDefinedEventPermission;
            if (ReferenceEquals(permission, null))
                return false;

            return Equals(permission);
        }

        /// <summary>
        /// HashCode for this object.
        /// </summary>
        /// <returns>A hashcode.</returns>
        public override int GetHashCode()
        {
            // The hash is consistent with Equals, since both use only Value.
            return Value.GetHashCode();
        }
    }
}
