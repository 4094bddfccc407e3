using System;
using System.Diagnostics;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Permissions specific for the Management Server.
    /// </summary>
    public sealed class ManagementServerPermission : IEquatable<ManagementServerPermission>
    {
        /// <summary>
        /// Value of the <see cref="ManagementServerPermission"/> instance.
        /// </summary>
        public ManagementServerPermissionSetValue Value { get; private set; }

        /// <summary>
        /// Gets an object of type <see cref="ManagementServerPermission"/> with a value of
        /// <see cref="ManagementServerPermissionSetValue.Read">Read</see>.
        /// </summary>
        public static ManagementServerPermission Read
        {
            // Every access creates a new instance, so compare with == or Equals, not by reference.
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.Read); }
        }

        /// <summary>
        /// Gets an object of type <see cref="ManagementServerPermission"/> with a value of
        /// <see cref="ManagementServerPermissionSetValue.Write">Write</see>.
        /// </summary>
        public static ManagementServerPermission Write
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.Write); }
        }

        /// <summary>
        /// Gets an object of type <see cref="ManagementServerPermission"/> with a value of
        /// <see cref="ManagementServerPermissionSetValue.CreateVideoWall">CreateVideoWall</see>.
        /// </summary>
        public static ManagementServerPermission CreateVideoWall
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.CreateVideoWall); }
        }

        /// <summary>
        /// Gets an object of type <see cref="ManagementServerPermission"/> with a value of
        /// <see cref="ManagementServerPermissionSetValue.CreateViewGroup">CreateViewGroup</see>.
        /// </summary>
        public static ManagementServerPermission CreateViewGroup
        {
            [DebuggerStepThrough]
            get { return new ManagementServerPermission(ManagementServerPermissionSetValue.CreateViewGroup); }
        }


        /// <summary>
        /// Internal so callers get permissions only through the static properties and the values
        /// stay within range.
        /// </summary>
        internal ManagementServerPermission(ManagementServerPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Merges two <see cref="ManagementServerPermission"/> instances together to create a
        /// new <see cref="ManagementServerPermissionSet"/> instance containing both
        /// <paramref name="permissionLeft"/> and <paramref name="permissionRight"/>.
        /// </summary>
        /// <param name="permissionLeft"><see cref="ManagementServerPermission"/> instance.</param>
        /// <param name="permissionRight">Other <see cref="ManagementServerPermission"/>
        /// instance.</param>
        /// <returns><see cref="ManagementServerPermissionSet"/> containing <paramref name="permissionLeft"/>
        /// and <paramref name="permissionRight"/>, instances of <see cref="ManagementServerPermission"/>.</returns>
        public static ManagementServerPermissionSet operator +(ManagementServerPermission permissionLeft,
                                                          ManagementServerPermission permissionRight)
        {
            // The left operand goes through the implicit conversion to a set, then the right bit
            // is set; Read + Write gives a set holding both.
            var permissionSet = new ManagementServerPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Merges two <see cref="ManagementServerPermission"/> instances together to create a
        /// new <see cref="ManagementServerPermissionSet"/> instance containing both
        /// <paramref name="permissionLeft"/> and <paramref name="permissionRight"/>.
        /// </summary>
        /// <param name="permissionLeft"><see cref="ManagementServerPermission"/> instance.</param>
        /// <param name="permissionRight">Other <see cref="ManagementServerPermission"/>
        /// instance.</param>
        /// <returns><see cref="ManagementServerPermissionSet"/> containing <paramref name="permissionLeft"/>
        /// and <paramref name="permissionRight"/>, instances of <see cref="ManagementServerPermission"/>.</returns>
        public static ManagementServerPermissionSet operator |(ManagementServerPermission permissionLeft,
                                                          ManagementServerPermission permissionRight)
        {
            // Same as operator +; both spellings are offered.
            var permissionSet = new ManagementServerPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        public static bool operator ==(ManagementServerPermission permissionLeft,
            ManagementServerPermission permissionRight)
        {
            // object.Equals handles null operands: two nulls are equal, one null is not.
            return Equals(permissionLeft, permissionRight);
        }

        public static bool operator !=(ManagementServerPermission permissionLeft, 
            ManagementServerPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Implicit conversion operator to allow a <see cref="ManagementServerPermission"/> instance
        /// to be cast into a <see cref="ManagementServerPermissionSet"/> type.
        /// </summary>
        /// <param name="permission">Instance to cast into a set.</param>
        /// <returns>Newly created set containing <paramref name="permission"/>.</returns>
        public static implicit operator ManagementServerPermissionSet(ManagementServerPermission permission)
        {
            // Each conversion builds a new single-bit set.
            return new ManagementServerPermissionSet(permission);
        }

        /// <summary>
        /// Tests whether this <see cref="ManagementServerPermission"/> instance is the same as the parameter
        /// <paramref name="other"/>.
        /// </summary>
        /// <param name="other">
        /// object to compare against.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.Boolean"/> value; returns true if both <see cref="ManagementServerPermission"/> objects 
        /// are the same, otherwise it returns <see langword="false"/>.
        /// </returns>
        public bool Equals(ManagementServerPermission other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Equality is by value only, since instances are created on every access.
            return Value == other.Value;
        }

        /// <summary>
        /// Tests whether this <see cref="ManagementServerPermission"/> instance is the same as the parameter
        /// <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj"> 
        /// object to compare against.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.Boolean"/> value; returns true if both <see cref="ManagementServerPermission"/>
        /// objects are the same, otherwise it returns false.
        /// </returns>
        public sealed override bool Equals(object obj)
        {
            var other = obj as ManagementServerPermission;
            if (ReferenceEquals(other, null))
                return false;
            return Equals(other);
        }

        /// <summary>
        ///  Hash function based on the permission value.
        /// </summary>
        public override int GetHashCode()
        {
            // Consistent with Equals: equal values hash equally.
            return Value.GetHashCode();
        }
    }
}
