using System;
using System.Diagnostics;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes a video wall permission
    /// </summary>
    public sealed class VideoWallPermission : IEquatable<VideoWallPermission>
    {
        /// <summary>
        /// Also acts as the bit index into VideoWallPermissionSet through its hash code.
        /// </summary>
        internal VideoWallPermissionSetValue Value { get; private set; }

        #region Public properties for available permissions

        /// <summary>
        /// Read permission
        /// </summary>
        public static VideoWallPermission Read
        {
            // Each call returns a new object; compare with == or Equals, not by reference.
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Read); }
        }

        /// <summary>
        /// Write permission
        /// </summary>
        public static VideoWallPermission Write
        {
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Write); }
        }

        /// <summary>
        /// Delete permission
        /// </summary>
        public static VideoWallPermission Delete
        {
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Delete); }
        }

        /// <summary>
        /// CreateMonitor permission
        /// </summary>
        public static VideoWallPermission CreateMonitor
        {
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.CreateMonitor); }
        }

        /// <summary>
        /// CreatePreset permission
        /// </summary>
        public static VideoWallPermission CreatePreset
        {
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.CreatePreset); }
        }
        #endregion
        
        /// <summary>
        /// Internal so instances come only from the static properties or action id parsing.
        /// </summary>
        internal VideoWallPermission(VideoWallPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Adds this permission with another permission to obtain a VideoWallPermissionSet
        /// </summary>
        /// <param name="permissionLeft">VideoWallPermission left</param>
        /// <param name="permissionRight">VideoWallPermission right</param>
        public static VideoWallPermissionSet operator +(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            // Returns a new set with both bits on and leaves both operands unchanged.
            var permissionSet = new VideoWallPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Adds this permission with another permission to obtain a VideoWallPermissionSet - same as '+' operator
        /// </summary>
        /// <param name="permissionLeft">VideoWallPermission left</param>
        /// <param name="permissionRight">VideoWallPermission right</param>
        public static VideoWallPermissionSet operator |(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            // Same behaviour as the + operator; keep the two in step.
            var permissionSet = new VideoWallPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Compares two instances of VideoWallPermission for equality
        /// </summary>
        /// <param name="permissionLeft">First instance</param>
        /// <param name="permissionRight">Second instance</param>
        public static bool operator ==(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            // Null-safe through the static object Equals: two nulls are equal, a single null is
            // not.
            return Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Compares two instances of VideoWallPermission for inequality
        /// </summary>
        /// <param name="permissionLeft">First instance</param>
        /// <param name="permissionRight">Second instance</param>
        public static bool operator !=(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Converts a VideoWallPermission instance to a VideoWallPermissionSet instance
        /// </summary>
        /// <param name="permission">Instance to convert</param>
        public static implicit operator VideoWallPermissionSet(VideoWallPermission permission)
        {
            // A set produced from one permission contains only that bit.
            return new VideoWallPermissionSet(permission);
        }

        /// <summary>
        /// Performs a type safe comparison against another instance of the same type
        /// </summary>
        /// <param name="other">The instance to compare to</param>
        public bool Equals(VideoWallPermission other)
        {
            // Null never compares equal, so == can delegate here safely.
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Value alone decides equality, because the static getters never share instances.
            return Value == other.Value;
        }

        /// <summary>
        /// Performs an overriding Equals comparison against another object
        /// </summary>
        /// <param name="obj">The instance to compare to</param>
        public sealed override bool Equals(object obj)
        {
            // Objects of another type, and null, compare unequal.
            var other = obj as VideoWallPermission;

            if (ReferenceEquals(other, null))
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Replaces the default GetHashCode which uses reflection
        /// </summary>
        public override int GetHashCode()
        {
            // Matches Equals by depending only on Value.
            return Value.GetHashCode();
        }
    }
}
