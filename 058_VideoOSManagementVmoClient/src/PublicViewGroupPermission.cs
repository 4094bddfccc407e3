using System;
using System.Diagnostics;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Defines individual enum type for the PublicViewGroupPermission.
    /// </summary>
    public sealed class PublicViewGroupPermission : IEquatable<PublicViewGroupPermission>
    {
        /// <summary>
        /// Gets the internal rule flag value.
        /// </summary>
        internal PublicViewGroupPermissionSetValue Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the value representing the Read permission.
        /// </summary>
        public static PublicViewGroupPermission Read
        {
            // Each access creates a new instance. Compare these values with == or Equals, never by
            // reference.
            [DebuggerStepThrough]
            get { return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Read); }
        }

        /// <summary>
        /// Gets the value representing the Write permission.
        /// </summary>
        public static PublicViewGroupPermission Write
        {
            [DebuggerStepThrough]
            get { return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Edit); }
        }

        /// <summary>
        /// Gets the value representing the Delete permission.
        /// </summary>
        public static PublicViewGroupPermission Delete
        {
            [DebuggerStepThrough]
            get { return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Delete); }
        }

        /// <summary>
        /// Gets the value representing the Operate permission.
        /// </summary>
        public static PublicViewGroupPermission Operate
        {
            [DebuggerStepThrough]
            get { return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.Operate); }
        }

        /// <summary>
        /// Gets the value representing the Administrate Security permission.
        /// </summary>
        public static PublicViewGroupPermission AdministrateSecurity
        {
            [DebuggerStepThrough]
            get { return new PublicViewGroupPermission(PublicViewGroupPermissionSetValue.AdministrateSecurity); }
        }


        /// <summary>
        /// Defines a new instance of the PublicViewGroupPermission class.
        /// </summary>
        internal PublicViewGroupPermission(PublicViewGroupPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }


        #region Arithmetic operations

        /// <summary>
        /// Returns a new PermissionSet object that is the union of a specified PublicViewGroupPermission enum 
        /// value plus the value of a specified PublicViewGroupPermission object. 
        /// </summary>
        /// <param name="permissionLeft">First argument.</param>
        /// <param name="permissionRight">Second arument.</param>
        /// <returns>Result of the arithmetic operation.</returns>
        public static PublicViewGroupPermissionSet Add(PublicViewGroupPermission permissionLeft, PublicViewGroupPermission permissionRight)
        {
            return permissionLeft + permissionRight;
        }

        /// <summary>
        /// Returns a new PermissionSet object that is the union of a specified PublicViewGroupPermission enum 
        /// value plus the value of a specified PublicViewGroupPermission object. 
        /// </summary>
        /// <param name="permissionLeft">First argument.</param>
        /// <param name="permissionRight">Second arument.</param>
        /// <returns>Result of the arithmetic operation.</returns>
        public static PublicViewGroupPermissionSet operator +(PublicViewGroupPermission permissionLeft, PublicViewGroupPermission permissionRight)
        {
            // Identical to operator |. The result is a new set holding both flags, or one flag if
            // both operands are the same.
            var output = new PublicViewGroupPermissionSet(permissionLeft);
            output.SetBit(permissionRight);
            return output;
        }

        /// <summary>
        /// Returns a new PermissionSet object that is bitwise OR of a specified PublicViewGroupPermission enum 
        /// value and the value of a specified PublicViewGroupPermission object. 
        /// </summary>
        /// <param name="permissionLeft">First argument.</param>
        /// <param name="permissionRight">Second arument.</param>
        /// <returns>Result of the bitwise OR operation.</returns>
        public static PublicViewGroupPermissionSet BitwiseOr(PublicViewGroupPermission permissionLeft, PublicViewGroupPermission permissionRight)
        {
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// Returns a new PermissionSet object that is bitwise OR of a specified PublicViewGroupPermission enum 
        /// value and the value of a specified PublicViewGroupPermission object. 
        /// </summary>
        /// <param name="permissionLeft">First argument.</param>
        /// <param name="permissionRight">Second arument.</param>
        /// <returns>Result of the bitwise OR operation.</returns>
        public static PublicViewGroupPermissionSet operator |(PublicViewGroupPermission permissionLeft, PublicViewGroupPermission permissionRight)
        {
            // Same behaviour as operator +. Both are kept so that either syntax builds a set.
            var output = new PublicViewGroupPermissionSet(permissionLeft);
            output.SetBit(permissionRight);
            return output;
        }

        #endregion

        #region Comparison operations

        /// <summary>
        /// Returns a value that indicates whether a specified PublicViewGroupPermission object has the same value as another specified PublicViewGroupPermission object. 
        /// </summary>
        /// <param name="permissionLeft"></param>
        /// <param name="permissionRight"></param>
        /// <returns></returns>
        public static bool Equals(PublicViewGroupPermission permissionLeft, PublicViewGroupPermission permissionRight)
        {
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Returns a value that indicates whether a specified PublicViewGroupPermission object has the same value as another specified PublicViewGroupPermission object. 
        /// </summary>
        /// <param name="permissionLeft"></param>
        /// <param name="permissionRight"></param>
        /// <returns></returns>
        public static bool operator ==(PublicViewGroupPermission permissionLeft, PublicViewGroupPermission permissionRight)
        {
            // Object.Equals handles nulls before calling the overridden Equals. Two nulls are
            // equal.
            return Object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Returns a value that indicates whether a specified PublicViewGroupPermission object has a different value from another specified PublicViewGroupPermission object.
        /// </summary>
        /// <param name="permissionLeft"></param>
        /// <param name="permissionRight"></param>
        /// <returns></returns>
        public static bool operator !=(PublicViewGroupPermission permissionLeft, PublicViewGroupPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        #endregion

        /// <summary>
        /// Returns a PublicViewGroupPermissionSet instance based on the current instance.
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public static PublicViewGroupPermissionSet ToPublicViewGroupPermissionSet(PublicViewGroupPermission permission)
        {
            return new PublicViewGroupPermissionSet(permission);
        }

        /// <summary>
        /// Defines an explicit operator for converting invidual instance of the PublicViewGroupPermission enum to a bit array.
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public static implicit operator PublicViewGroupPermissionSet(PublicViewGroupPermission permission)
        {
            // Allocates a new set holding this single flag. A null permission is passed on to the
            // set constructor, which is not shown here.
            return new PublicViewGroupPermissionSet(permission);
        }

        /// <summary>
        /// Returns a value that indicates whether this instance is equal to a specified PublicViewGroupPermission instance.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(PublicViewGroupPermission other)
        {
            // The cast to object avoids the overloaded ==, which would call back into Equals.
            if ((object)other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality depends only on Value, so two separate instances for the same permission
            // are equal.
            return (Value == other.Value);
        }

        /// <summary>
        /// Returns a value that indicates whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public sealed override bool Equals(object obj)
        {
            var output = obj as PublicViewGroupPermission;
            if ((object)output == null) return false;
            return Equals(output);
        }

        /// <summary>
        /// Returns the hash code for this PermissionSet.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Matches Equals, because instances with the same Value produce the same hash.
            return Value.GetHashCode();
        }
    }
}
