using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Sets a Video Wall Permission.
    /// </summary>
    public sealed class VideoWallPermission : IEquatable<VideoWallPermission>
    {
        /// <summary>
        /// The permission value
        /// </summary>
        internal VideoWallPermissionSetValue Value { get; private set; }

        /// <summary>
        /// READ permission
        /// </summary>
        public static VideoWallPermission Read
        {
            // Each access makes a new instance; equality is by Value.
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Read); }
        }

        /// <summary>
        /// WRITE permission
        /// </summary>
        public static VideoWallPermission Write
        {
            // Write maps to the Edit value.
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Edit); }
        }

        /// <summary>
        /// DELETE permission
        /// </summary>
        public static VideoWallPermission Delete
        {
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Delete); }
        }

        /// <summary>
        /// OPERATE permission
        /// </summary> 
        public static VideoWallPermission Operate
        {
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Operate); }
        }

        /// <summary>
        /// Security permission
        /// </summary>
        public static VideoWallPermission AdministrateSecurity
        {
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.AdministrateSecurity); }
        }

        /// <summary>
        /// Playback permission
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static VideoWallPermission Playback
        {
            // Playback is the flag specific to video walls, along with the five that mirror the
            // other permission types.
            [DebuggerStepThrough]
            get { return new VideoWallPermission(VideoWallPermissionSetValue.Playback); }
        }

        /// <summary>
        /// Internal, and Value is internal too, so outside code can neither create nor inspect the
        /// raw value.
        /// </summary>
        internal VideoWallPermission(VideoWallPermissionSetValue permissionValue)
        {
            this.Value = permissionValue;
        }

        #region "+" operators

        /// <summary>
        /// Return new set of permission flags with "OR" applied per permission flags left and right instance.
        /// </summary>
        public static VideoWallPermissionSet Add(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            return permissionLeft + permissionRight;
        }

        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary>
        public static VideoWallPermissionSet operator +(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            // Makes a new set with both flags; same result as the | operator.
            VideoWallPermissionSet result = new VideoWallPermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        #endregion

        #region "|" operators

        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary> 
        public static VideoWallPermissionSet BitwiseOr(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// Return new PermissionSet instance with "OR" applied per permission flag for left and right instance.
        /// </summary>
        public static VideoWallPermissionSet operator |(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            VideoWallPermissionSet result = new VideoWallPermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        #endregion

        #region "==" & "!=" operators

        /// <summary>
        /// Override method to return the same result as <see cref="operator ==(VideoWallPermission,VideoWallPermission)"/>
        /// </summary>
        /// <param name="permissionLeft">Left side permission</param>
        /// <param name="permissionRight">Right side permission</param>
        /// <returns>result of equality test</returns>
        public static bool Equals(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Equality operator to test if bit arrays are exactly the same
        /// </summary>
        public static bool operator ==(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            // Handles nulls without throwing before the value comparison.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Inequality operator to test if bit arrays are not exactly the same
        /// </summary>
        public static bool operator !=(VideoWallPermission permissionLeft, VideoWallPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        #endregion

        /// <summary>
        /// Convert <see cref="VideoWallPermission" /> to <see cref="VideoWallPermissionSet" />.
        /// </summary>
        /// <param name="permission">The permission</param>
        /// <returns></returns>
        public static VideoWallPermissionSet ToVideoWallPermissionSet(VideoWallPermission permission)
        {
            return new VideoWallPermissionSet(permission);
        }

        /// <summary>
        /// Convert <see cref="VideoWallPermission" /> to <see cref="VideoWallPermissionSet" />.
        /// </summary>
        /// <param name="permission">The permission</param>
        /// <returns></returns>
        public static implicit operator VideoWallPermissionSet(VideoWallPermission permission)
        {
            // The same conversion as ToVideoWallPermissionSet, applied implicitly.
            return new VideoWallPermissionSet(permission);
        }

        /// <summary>
        /// Implementation of the IEquatable interface (generic equality support).
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(VideoWallPermission other)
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

            // Equal by value, so separate instances from the static properties compare equal.
            return Value == other.Value;
        }

        /// <summary>
        /// Sealed because of the implemented IEquatable interface (including operators)
        /// </summary>
        /// <param name="obj">The object to compare with this instance.</param>
        /// <returns>True if obj is an instance of a VideoWallPermission class and equals the value of this instance; 
        /// otherwise, false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Inequality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", MessageId = "VideoOS.Management.VmoClient.PermissionSetBase.op_Equality(VideoOS.Management.VmoClient.PermissionSetBase,VideoOS.Management.VmoClient.PermissionSetBase)")]
        public sealed override bool Equals(object obj)
        {
            VideoWallPermission permission = obj as VideoWallPermission;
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
            // Hash follows Value, consistent with Equals.
            return Value.GetHashCode();
        }
    }
}
