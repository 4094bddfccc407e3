using System;
using System.Diagnostics;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes a video wall preset permission
    /// </summary>
    public sealed class VideoWallPresetPermission : IEquatable<VideoWallPresetPermission>
    {
        /// <summary>
        /// Also serves as the bit index into VideoWallPresetPermissionSet through its hash code.
        /// </summary>
        internal VideoWallPresetPermissionSetValue Value { get; private set; }

        #region Public properties for available permissions

        /// <summary>
        /// Read permission
        /// </summary>
        public static VideoWallPresetPermission Read
        {
            // A new instance is returned on every access, so use == or Equals rather than
            // reference comparison.
            [DebuggerStepThrough]
            get { return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Read); }
        }

        /// <summary>
        /// Write permission
        /// </summary>
        public static VideoWallPresetPermission Write
        {
            [DebuggerStepThrough]
            get { return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Write); }
        }

        /// <summary>
        /// Delete permission
        /// </summary>
        public static VideoWallPresetPermission Delete
        {
            [DebuggerStepThrough]
            get { return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Delete); }
        }

        /// <summary>
        /// Activate permission
        /// </summary>
        public static VideoWallPresetPermission Activate
        {
            [DebuggerStepThrough]
            get { return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Activate); }
        }

        #endregion
        
        /// <summary>
        /// Internal so callers can only obtain the predefined permissions or those parsed from
        /// action ids.
        /// </summary>
        internal VideoWallPresetPermission(VideoWallPresetPermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Adds this permission with another permission to obtain a VideoWallPresetPermissionSet
        /// </summary>
        /// <param name="permissionLeft">VideoWallPresetPermission left</param>
        /// <param name="permissionRight">VideoWallPresetPermission right</param>
        public static VideoWallPresetPermissionSet operator +(VideoWallPresetPermission permissionLeft, VideoWallPresetPermission permissionRight)
        {
            // Builds a fresh set from both operands without changing either; using the same
            // permission twice gives a single bit.
            var permissionSet = new VideoWallPresetPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Adds this permission with another permission to obtain a VideoWallPresetPermissionSet - same as '+' operator
        /// </summary>
        /// <param name="permissionLeft">VideoWallPresetPermission left</param>
        /// <param name="permissionRight">VideoWallPresetPermission right</param>
        public static VideoWallPresetPermissionSet operator |(VideoWallPresetPermission permissionLeft, VideoWallPresetPermission permissionRight)
        {
            // Behaves exactly like the + operator and should be kept in step with it.
            var permissionSet = new VideoWallPresetPermissionSet(permissionLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Compares two instances of VideoWallPresetPermission for equality
        /// </summary>
        /// <param name="permissionLeft">First instance</param>
        /// <param name="permissionRight">Second instance</param>
        public static bool operator ==(VideoWallPresetPermission permissionLeft, VideoWallPresetPermission permissionRight)
        {
            // Null-safe through the static object Equals: two nulls are equal, one null is not.
            return Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Compares two instances of VideoWallPresetPermission for inequality
        /// </summary>
        /// <param name="permissionLeft">First instance</param>
        /// <param name="permissionRight">Second instance</param>
        public static bool operator !=(VideoWallPresetPermission permissionLeft, VideoWallPresetPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Converts a VideoWallPresetPermission instance to a VideoWallPresetPermissionSet instance
        /// </summary>
        /// <param name="permission">Instance to convert</param>
        public static implicit operator VideoWallPresetPermissionSet(VideoWallPresetPermission permission)
        {
            // Lets one permission be used where a set is expected, producing a set containing only
            // that permission.
            return new VideoWallPresetPermissionSet(permission);
        }

        /// <summary>
        /// Performs a type safe comparison against another instance of the same type
        /// </summary>
        /// <param name="other">The instance to compare to</param>
        public bool Equals(VideoWallPresetPermission other)
        {
            // A null argument is never equal, so the == operator can call this safely.
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Equality depends only on the value, since the static getters create a new object
            // each time.
            return Value == other.Value;
        }

        /// <summary>
        /// Performs an overriding Equals comparison against another object
        /// </summary>
        /// <param name="obj">The instance to compare to</param>
        public sealed override bool Equals(object obj)
        {
            // A non-matching type or null yields false.
            var other = obj as VideoWallPresetPermission;

            if (ReferenceEquals(other, null))
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Replaces the default GetHashCode which uses reflection
        /// </summary>
        public override int GetHashCode()
        {
            // Hash code follows Value to stay consistent with Equals.
            return Value.GetHashCode();
        }
    }
}
