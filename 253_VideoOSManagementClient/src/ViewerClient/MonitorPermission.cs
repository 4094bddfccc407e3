using System;
using System.Diagnostics;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes a monitor permission
    /// </summary>
    public sealed class MonitorPermission : IEquatable<MonitorPermission>
    {
        /// <summary>
        /// The enum value whose hash code is used by permission sets as the storage index, so it
        /// must stay within that set's element count.
        /// </summary>
        internal MonitorPermissionSetValue Value { get; private set; }

        #region Public properties for available permissions

        /// <summary>
        /// Read permission
        /// </summary>
        public static MonitorPermission Read
        {
            // Each access builds a new instance, so comparisons must go through Equals or ==,
            // never by reference.
            [DebuggerStepThrough]
            get { return new MonitorPermission(MonitorPermissionSetValue.Read); }
        }

        /// <summary>
        /// Write permission
        /// </summary>
        public static MonitorPermission Write
        {
            [DebuggerStepThrough]
            get { return new MonitorPermission(MonitorPermissionSetValue.Write); }
        }

        /// <summary>
        /// Delete permission
        /// </summary>
        public static MonitorPermission Delete
        {
            [DebuggerStepThrough]
            get { return new MonitorPermission(MonitorPermissionSetValue.Delete); }
        }

        /// <summary>
        /// ApplyLayout permission
        /// </summary>
        public static MonitorPermission ApplyLayout
        {
            [DebuggerStepThrough]
            get { return new MonitorPermission(MonitorPermissionSetValue.ApplyLayout); }
        }

        #endregion
        
        /// <summary>
        /// Internal so that only the fixed values exposed by the static properties and the action
        /// id parser can be created.
        /// </summary>
        internal MonitorPermission(MonitorPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Adds this permission with another permission to obtain a MonitorPermissionSet
        /// </summary>
        /// <param name="permissionLeft">MonitorPermission left</param>
        /// <param name="permissionRight">MonitorPermission right</param>
        public static MonitorPermissionSet operator +(MonitorPermission permissionLeft, MonitorPermission permissionRight)
        {
            // The result is a fresh set; neither operand is changed. Combining a permission with
            // itself yields a set with one bit on.
            var permissionSet = new MonitorPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Adds this permission with another permission to obtain a MonitorPermissionSet - same as '+' operator
        /// </summary>
        /// <param name="permissionLeft">MonitorPermission left</param>
        /// <param name="permissionRight">MonitorPermission right</param>
        public static MonitorPermissionSet operator |(MonitorPermission permissionLeft, MonitorPermission permissionRight)
        {
            // Kept identical to the + operator; a change to one should be mirrored in the other.
            var permissionSet = new MonitorPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Compares two instances of MonitorPermission for equality
        /// </summary>
        /// <param name="permissionLeft">First instance</param>
        /// <param name="permissionRight">Second instance</param>
        public static bool operator ==(MonitorPermission permissionLeft, MonitorPermission permissionRight)
        {
            // Routes through the static object Equals, so two nulls compare equal and one null
            // compares unequal without a null dereference.
            return Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Compares two instances of MonitorPermission for inequality
        /// </summary>
        /// <param name="permissionLeft">First instance</param>
        /// <param name="permissionRight">Second instance</param>
        public static bool operator !=(MonitorPermission permissionLeft, MonitorPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Converts a MonitorPermission instance to a MonitorPermissionSet instance
        /// </summary>
        /// <param name="permission">Instance to convert</param>
        public static implicit operator MonitorPermissionSet(MonitorPermission permission)
        {
            // Allows a single permission to be passed wherever a set is expected, producing a set
            // with only that bit on.
            return new MonitorPermissionSet(permission);
        }

        /// <summary>
        /// Performs a type safe comparison against another instance of the same type
        /// </summary>
        /// <param name="other">The instance to compare to</param>
        public bool Equals(MonitorPermission other)
        {
            // A null argument is never equal, which keeps this safe to call from the == operator.
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Instances are interchangeable when they carry the same value, which matters because
            // the static getters never return a shared instance.
            return Value == other.Value;
        }

        /// <summary>
        /// Performs an overriding Equals comparison against another object
        /// </summary>
        /// <param name="obj">The instance to compare to</param>
        public sealed override bool Equals(object obj)
        {
            // Any object that is not a MonitorPermission, including null, compares unequal.
            var other = obj as MonitorPermission;

            if (ReferenceEquals(other, null))
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Replaces the default GetHashCode which uses reflection
        /// </summary>
        public override int GetHashCode()
        {
            // Consistent with Equals because both depend only on Value.
            return Value.GetHashCode();
        }
    }
}
