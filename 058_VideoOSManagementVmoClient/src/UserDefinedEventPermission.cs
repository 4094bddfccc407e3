using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Sets a User-defined-event Permission.
    /// </summary>
    public sealed class UserDefinedEventPermission : IEquatable<UserDefinedEventPermission>
    {
        /// <summary>
        /// The permission value
        /// </summary>
        public UserDefinedEventPermissionSetValue Value { get; private set; }

        /// <summary>
        /// READ permission
        /// </summary>
        public static UserDefinedEventPermission Read  
        {
            // Each access gives a new instance; compare with == or Equals, never by reference.
            [DebuggerStepThrough]
            get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Read); }
        }

        /// <summary>
        /// WRITE permission
        /// </summary>
        public static UserDefinedEventPermission Write
        {
            // The public name Write maps to the Edit value, which the server knows as
            // GENERIC_WRITE.
            [DebuggerStepThrough]
            get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Edit); }
        }

        /// <summary>
        /// DELETE permission
        /// </summary>
        public static UserDefinedEventPermission Delete
        {
            [DebuggerStepThrough]
            get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Delete); }
        }
       
        /// <summary>
        /// Trigger permission
        /// </summary>
        public static UserDefinedEventPermission Trigger
        {
            // Trigger is the flag specific to user-defined events; the view-group sets have
            // Operate in its place.
            [DebuggerStepThrough]
            get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Trigger); }
        }

        /// <summary>
        /// Security permission
        /// </summary>
        public static UserDefinedEventPermission AdministrateSecurity
        {
            [DebuggerStepThrough]
            get { return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.AdministrateSecurity); }
        }

        /// <summary>
        /// Internal, so outside code gets permissions only through the static properties.
        /// </summary>
        internal UserDefinedEventPermission(UserDefinedEventPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        #region "+" operators

        /// <summary>
        /// Return new set of permission flags with "OR" applied per permission flags left and right instance.
        /// </summary>
        public static UserDefinedEventPermissionSet Add(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            // Gives the same set as BitwiseOr; + and | are interchangeable here.
            return permissionLeft + permissionRight;
        }
        
        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary>
        public static UserDefinedEventPermissionSet operator +(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            // Starts from the left flag and then adds the right; identical operands give a set
            // with one flag.
            UserDefinedEventPermissionSet result = new UserDefinedEventPermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        #endregion

        #region "|" operators

        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary> 
        public static UserDefinedEventPermissionSet BitwiseOr(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary>
        public static UserDefinedEventPermissionSet operator |(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            UserDefinedEventPermissionSet result = new UserDefinedEventPermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        #endregion

        #region "==" & "!=" operators

        /// <summary>
        /// Override method to return the same result as <see cref="operator ==(UserDefinedEventPermission,UserDefinedEventPermission)"/>
        /// </summary>
        /// <param name="permissionLeft">Left side permission</param>
        /// <param name="permissionRight">Right side permission</param>
        /// <returns>result of equality test</returns>
        public static bool Equals(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Equality operator to test if bit arrays are exactly the same
        /// </summary>
        public static bool operator ==(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            // Goes through object.Equals, which handles nulls and then calls the instance Equals
            // that compares Value.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Inequality operator to test if bit arrays are not exactly the same
        /// </summary>
        public static bool operator !=(UserDefinedEventPermission permissionLeft, UserDefinedEventPermission permissionRight)
        {
            // Built on ==, so the two always agree.
            return !(permissionLeft == permissionRight);
        }

        #endregion

        /// <summary>
        /// Convert <see cref="UserDefinedEventPermission" /> to <see cref="UserDefinedEventPermissionSet" />.
        /// </summary>
        /// <param name="permission">The permission</param>
        /// <returns></returns>
        public static UserDefinedEventPermissionSet ToUserDefinedEventPermissionSet(UserDefinedEventPermission permission)
        {
            return new UserDefinedEventPermissionSet(permission);
        }

        /// <summary>
        /// Convert <see cref="UserDefinedEventPermission" /> to <see cref="UserDefinedEventPermissionSet" />.
        /// </summary>
        /// <param name="permission">The permission</param>
        /// <returns></returns>
        public static implicit operator UserDefinedEventPermissionSet(UserDefinedEventPermission permission)
        {
            // Lets one permission stand wherever a set is expected; gives the same set as
            // ToUserDefinedEventPermissionSet.
            return new UserDefinedEventPermissionSet(permission);
        }

        /// <summary>
        /// Implementation of the IEquatable interface (generic equality support).
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(UserDefinedEventPermission other)
        {
            // Check if other is null (but only call ReferenceEquals once)
            if (Object.ReferenceEquals(other, null))
            {
                // An existing instance is never equal to null.
                return false;
            }

            // Check if other and object are same
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality is by value only, matching GetHashCode.
            return Value == other.Value;
        }

        /// <summary>
        /// Sealed because of the implemented IEquatable interface (including operators)
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>True if obj is an instance of a UserDefinedEventPermission class and equals the value of this instance; 
        /// otherwise, false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Inequality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Equality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        public sealed override bool Equals(object obj)
        {
            // Anything not of this type, including null, compares as false.
            UserDefinedEventPermission permission = obj as UserDefinedEventPermission;
            if (permission == null)
            {
                return false;
            }

            return Equals(permission);
        }

        /// <summary>
        /// Override for <see cref="object.GetHashCode"/>
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }
}
