using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A single output permission; instances are compared by value, not by reference, so two
    /// separately created Read permissions are equal.
    /// </summary>
    public sealed class OutputDevicePermission : IEquatable<OutputDevicePermission>
    {
        /// <summary>
        /// The setter is private and only the constructor assigns it, so a permission's value never
        /// changes once created.
        /// </summary>
        internal OutputDevicePermissionSetValue Value { get; private set; }
        
        public static OutputDevicePermission Read
        {
            // Each access makes a new instance, so code must compare these with == or Equals,
            // never by reference.
            get { return new OutputDevicePermission(OutputDevicePermissionSetValue.Read); }
        }

        public static OutputDevicePermission Edit
        {
            get { return new OutputDevicePermission(OutputDevicePermissionSetValue.Edit); }
        }

        public static OutputDevicePermission Activate
        {
            get { return new OutputDevicePermission(OutputDevicePermissionSetValue.Activate); }
        }

        public static OutputDevicePermission AdministrateSecurity
        {
            get { return new OutputDevicePermission(OutputDevicePermissionSetValue.AdministrateSecurity); }
        }
        
        /// <summary>
        /// Internal so that outside code can only get permissions through the static properties,
        /// which keeps every value inside the known range.
        /// </summary>
        internal OutputDevicePermission(OutputDevicePermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static OutputDevicePermissionSet Add(OutputDevicePermission permissionLeft, OutputDevicePermission permissionRight)
        {
            return permissionLeft + permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static OutputDevicePermissionSet operator +(OutputDevicePermission permissionLeft, OutputDevicePermission permissionRight)
        {
            // The result always holds the left permission, plus the right one when it differs;
            // adding a permission to itself gives a set of one.
            var microphoneDevicePermissions = new OutputDevicePermissionSet(permissionLeft);
            microphoneDevicePermissions.SetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static OutputDevicePermissionSet BitwiseOr(OutputDevicePermission permissionLeft, OutputDevicePermission permissionRight)
        {
            return permissionLeft | permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static OutputDevicePermissionSet operator |(OutputDevicePermission permissionLeft, OutputDevicePermission permissionRight)
        {
            // Does exactly what the + operator does; both exist so either style of combining
            // builds the same set.
            var microphoneDevicePermissions = new OutputDevicePermissionSet(permissionLeft);
            microphoneDevicePermissions.SetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Determines whether two specified OutputDevicePermission instances are equal. 
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>true if permissionLeft and permissionRight are equal; otherwise, false.</returns>
        public static bool Equals(OutputDevicePermission permissionLeft, OutputDevicePermission permissionRight)
        {
            return permissionLeft == permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Determines whether two specified OutputDevicePermission instances are equal. 
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>true if permissionLeft and permissionRight are equal; otherwise, false.</returns>
        public static bool operator ==(OutputDevicePermission permissionLeft, OutputDevicePermission permissionRight)
        {
            // object.Equals handles nulls before calling the typed Equals, so comparing null with
            // null is true and never throws.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Determines whether two specified OutputDevicePermission instances are equal. 
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>true if permissionLeft and permissionRight are not equal; otherwise, false.</returns>
        public static bool operator !=(OutputDevicePermission permissionLeft, OutputDevicePermission permissionRight)
        {
            return (permissionLeft == permissionRight) == false;
        }

        /// <summary>
        /// Converts specified permission to OutputDevicePermissionSet
        /// </summary>
        /// <param name="permission">Permission to convert</param>
        /// <returns>Converted permission</returns>
        public static OutputDevicePermissionSet ToOutputDevicePermissionSet(OutputDevicePermission permission)
        {
            return new OutputDevicePermissionSet(permission);
        }

        /// <summary>
        /// Converts specified permission to OutputDevicePermissionSet
        /// </summary>
        /// <param name="permission">Permission to convert</param>
        /// <returns>Converted permission</returns>
        public static implicit operator OutputDevicePermissionSet(OutputDevicePermission permission)
        {
            // Implicit so that a single permission can be passed wherever a set is expected; each
            // conversion makes a new set.
            return new OutputDevicePermissionSet(permission);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the OutputDevicePermission instance.
        /// </summary>
        /// <param name="other">An object to compare with this instance</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public bool Equals(OutputDevicePermission other)
        {
            // Here == is the overloaded operator, which goes through object.Equals and returns
            // false for a null argument without calling back into this method.
            if (other == null)
            {
                return false;
            }

            // A shortcut only; the value comparison that follows would give the same answer.
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            
            // Make compare on the permitted actions
            return Value == other.Value;
        }
        
        /// <summary>
        /// Determines whether the specified object is equal to the OutputDevicePermission instance.
        /// </summary>
        /// <param name="obj">An object to compare with this instance</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public sealed override bool Equals(object obj)
        {
            var otherObject = obj as OutputDevicePermission;
            if (otherObject == null)
            {
                return false;
            }

            // The typed overload is called after the cast, so both overloads always agree.
            return Equals(otherObject);
        }

        /// <summary>
        /// Works as hash function for OutputDevicePermission objects
        /// </summary>
        /// <returns>A hash code for an OutputDevicePermission object</returns>
        public override int GetHashCode()
        {
            // Hashes on the same Value that equality compares, so equal permissions always hash
            // the same.
            return Value.GetHashCode();
        }
    }
}
