using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class containing an inputdevicepermission
    /// </summary>
    public sealed class InputDevicePermission : IEquatable<InputDevicePermission>
    {
        /// <summary>
        /// The value doubles as the bit index inside the matching permission set.
        /// </summary>
        internal InputDevicePermissionSetValue Value { get; private set; }

        /// <summary>
        /// The Read permission
        /// </summary>
        public static InputDevicePermission Read => new InputDevicePermission(InputDevicePermissionSetValue.Read);
        /// <summary>
        /// The Edit permission
        /// </summary>
        public static InputDevicePermission Edit => new InputDevicePermission(InputDevicePermissionSetValue.Edit);
        /// <summary>
        /// The AdminSecurity permission
        /// </summary>
        public static InputDevicePermission AdministrateSecurity => new InputDevicePermission(InputDevicePermissionSetValue.AdministrateSecurity);

        internal InputDevicePermission(InputDevicePermissionSetValue permissionValue)
            : base()
        {
            // The static properties create a new instance on every access, so permissions must be
            // compared with == or Equals, never by reference.
            Value = permissionValue;
        }

        /// <summary>
        /// Add a permission to another permission.
        /// Same as using + operator
        /// </summary>
        /// <param name="permissionLeft">The permission to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static InputDevicePermissionSet Add(InputDevicePermission permissionLeft, InputDevicePermission permissionRight)
        {
            return permissionLeft + permissionRight;
        }

        /// <summary>
        /// Add a permission to another permission
        /// </summary>
        /// <param name="permissionLeft">The permission to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static InputDevicePermissionSet operator +(InputDevicePermission permissionLeft, InputDevicePermission permissionRight)
        {
            // Combining two permissions always yields a new set; adding a permission to itself
            // gives a set with a single bit.
            var permSet = new InputDevicePermissionSet(permissionLeft);
            permSet.SetBit(permissionRight);
            return permSet;
        }

        /// <summary>
        /// BitwiseOr performs the same operation as Add
        /// </summary>
        /// <param name="permissionLeft">The permission to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static InputDevicePermissionSet BitwiseOr(InputDevicePermission permissionLeft, InputDevicePermission permissionRight)
        {
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// BitwiseOr performs the same operation as Add
        /// </summary>
        /// <param name="permissionLeft">The permission to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static InputDevicePermissionSet operator |(InputDevicePermission permissionLeft, InputDevicePermission permissionRight)
        {
            // Behaves exactly like +, so a | b and a + b produce equal sets.
            var permSet = new InputDevicePermissionSet(permissionLeft);
            permSet.SetBit(permissionRight);
            return permSet;
        }

        #region Equals
        /// <summary>
        /// Determines whether two objects are equal
        /// </summary>
        /// <param name="permissionLeft">An permission</param>
        /// <param name="permissionRight">An permission</param>
        /// <returns></returns>
        public static bool Equals(InputDevicePermission permissionLeft, InputDevicePermission permissionRight)
        {
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Determines whether two objects are equal
        /// </summary>
        /// <param name="permissionLeft">An permission</param>
        /// <param name="permissionRight">An permission</param>
        /// <returns></returns>
        public static bool operator ==(InputDevicePermission permissionLeft, InputDevicePermission permissionRight)
        {
            // The casts route to object.Equals(object, object) so that null operands are handled
            // and this class's static Equals is not called recursively.
            return Equals((object)permissionLeft, (object)permissionRight);
        }

        /// <summary>
        /// Determines whether two objects are unequal
        /// </summary>
        /// <param name="permissionLeft">An permission</param>
        /// <param name="permissionRight">An permission</param>
        /// <returns></returns>
        public static bool operator !=(InputDevicePermission permissionLeft, InputDevicePermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Convert the InputDevicePermission to an InputDevicePermissionSet as a single statement
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public static InputDevicePermissionSet ToInputDevicePermissionSet(InputDevicePermission permission)
        {
            return new InputDevicePermissionSet(permission);
        }

        /// <summary>
        /// Convert the InputDevicePermission to an InputDevicePermissionSet as a single statement
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public static implicit operator InputDevicePermissionSet(InputDevicePermission permission)
        {
            return new InputDevicePermissionSet(permission);
        }

        #region IEquatable<InputDevicePermission>
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(InputDevicePermission other)
        {
            // Two permissions are equal when their values match, which is needed because each
            // static property returns a fresh instance.
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return Value == other.Value;
        }
        #endregion

        #region System.Object overloading
        /// <summary>
        /// Returns true if this object is equals to the other object.
        /// </summary>
        /// <returns></returns>
        /// <param name="obj">The other object.</param>
        public sealed override bool Equals(object obj)
        {
            if (!(obj is InputDevicePermission p))
            {
                return false;
            }
            return Equals(p);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1307:SpecifyStringComparison", MessageId = "System.Enum.ToString", Justification = "Does not need to be culture specific")]
        public override int GetHashCode()
        {
            // Hashing the enum value keeps the hash consistent with equality by value.
            return Value.GetHashCode();
        }
        #endregion
        #endregion
    }
}
