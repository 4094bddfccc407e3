using System;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes a set of video wall permissions
    /// </summary>
    public sealed class VideoWallPermissionSet : PermissionSetBase, IEquatable<VideoWallPermissionSet>
    {
        #region Public properties for permissions

        /// <summary>
        /// Option to get Read permission
        /// </summary>
        public bool Read
        {
            // Uses the enum hash code as the bit index; the five values must map to 0 through 4.
            get { return PermissionStorage[VideoWallPermissionSetValue.Read.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get Write permission
        /// </summary>
        public bool Write
        {
            get { return PermissionStorage[VideoWallPermissionSetValue.Write.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get Delete permission
        /// </summary>
        public bool Delete
        {
            get { return PermissionStorage[VideoWallPermissionSetValue.Delete.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get CreateMonitor permission
        /// </summary>
        public bool CreateMonitor
        {
            get { return PermissionStorage[VideoWallPermissionSetValue.CreateMonitor.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get CreatePreset permission
        /// </summary>
        public bool CreatePreset
        {
            get { return PermissionStorage[VideoWallPermissionSetValue.CreatePreset.GetHashCode()]; }
        }
        #endregion Public properties for permissions

        /// <summary>
        /// Number of elements in the permission set
        /// </summary>
        protected override int NumberOfElements
        {
            // Five elements, one more than the monitor and preset sets, because CreateMonitor and
            // CreatePreset both exist here.
            get { return 5; }
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPermissionSet class
        /// </summary>
        public VideoWallPermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPermissionSet class using a VideoWallPermission
        /// </summary>
        /// <param name="permission">VideoWallPermission</param>
        public VideoWallPermissionSet(VideoWallPermission permission)
        {
            // Starts empty and turns on only the given permission.
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPermissionSet class using another instance
        /// of the VideoWallPermissionSet
        /// </summary>
        /// <param name="permissionSet">VideoWallPermissionSet</param>
        public VideoWallPermissionSet(VideoWallPermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds a video wall permission to this set
        /// </summary>
        public VideoWallPermissionSet Add(VideoWallPermission permission )
        {
            // Mutates this set in place and returns it, unlike + which copies.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Set an individual permission bit
        /// </summary>
        internal void SetBit(VideoWallPermission permission)
        {
            // Setting an already set bit changes nothing, so duplicates collapse.
            PermissionStorage[permission.Value.GetHashCode()] = true;
        }

        /// <summary>
        /// Reset an individual permission bit
        /// </summary>
        internal void ResetBit(VideoWallPermission permission)
        {
            // Clearing an absent bit has no effect.
            PermissionStorage[permission.Value.GetHashCode()] = false;
        }

        /// <summary>
        /// A fresh set on every call, so callers can modify it safely.
        /// </summary>
        internal static VideoWallPermissionSet All
        {
            get
            {
                var allVideoWallPermissionSet = new VideoWallPermissionSet();
                // Turns on all five elements, Read through CreatePreset.
                allVideoWallPermissionSet.PermissionStorage.SetAll(true);
                return allVideoWallPermissionSet;
            }
        }

        #region Public Operator and Equals/GetHashCode methods

        /// <summary>
        /// Adds a permission to an existing collection to obtain a VideoWallPermissionSet
        /// </summary>
        /// <param name="permissionSetLeft">VideoWallPermissionSet left</param>
        /// <param name="permissionRight">VideoWallPermission right</param>
        public static VideoWallPermissionSet operator +(VideoWallPermissionSet
                                                      permissionSetLeft,
                                                  VideoWallPermission permissionRight)
        {
            // The left set is copied, so the operand keeps its original bits.
            var permissionSet = new VideoWallPermissionSet(permissionSetLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Removes a permission from an existing collection to obtain a VideoWallPermissionSet
        /// </summary>
        /// <param name="permissionSetLeft">VideoWallPermissionSet left</param>
        /// <param name="permissionRight">VideoWallPermission right</param>
        public static VideoWallPermissionSet operator -(VideoWallPermissionSet
                                                      permissionSetLeft, VideoWallPermission permissionRight)
        {
            // Copies first; removing an absent permission returns an equal copy.
            var permissionSet = new VideoWallPermissionSet(permissionSetLeft);
            permissionSet.ResetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Compares two instances of VideoWallPermissionSet to determine if they are the same
        /// </summary>
        /// <param name="permissionSetLeft">First instance to compare</param>
        /// <param name="permissionSetRight">Second instance to compare</param>
        public static bool operator ==(VideoWallPermissionSet permissionSetLeft, VideoWallPermissionSet permissionSetRight)
        {
            // Null-safe through the static object Equals.
            return Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Compares two instances of VideoWallPermissionSet to determine if they are not the same
        /// </summary>
        /// <param name="permissionSetLeft">First instance to compare</param>
        /// <param name="permissionSetRight">Second instance to compare</param>
        public static bool operator !=(VideoWallPermissionSet permissionSetLeft, VideoWallPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Performs a type safe comparison against another instance of the same type
        /// </summary>
        /// <param name="other">The instance to compare to</param>
        public bool Equals(VideoWallPermissionSet other)
        {
            // Bitwise equality is delegated to the base class.
            return base.Equals(other);
        }

        /// <summary>
        /// Performs an overriding Equals comparison against another object
        /// </summary>
        /// <param name="obj">The instance to compare to</param>
        public sealed override bool Equals(object obj)
        {
            var other = obj as VideoWallPermissionSet;

            if (ReferenceEquals(other, null))
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Replaces the default GetHashCode which uses reflection
        /// </summary>
        public override int GetHashCode()
        {
            // Delegated to the base to stay consistent with Equals.
            return base.GetHashCode();
        }

        #endregion Public Operator and Equals/GetHashCode methods

        /// <summary>
        /// Converts a permission as an int to the as string
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            // Must agree with the enum hash codes and with the ids accepted by CreateFromActionId.
            switch (value)
            {
                case 0: return "GENERIC_READ";
                case 1: return "GENERIC_WRITE";
                case 2: return "DELETE";
                case 3: return "CREATE_MONITOR";
                case 4: return "CREATE_PRESET";
                default:
                    // Any index outside 0 to 4 is treated as an internal error.
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Exact, case-sensitive match of the five action ids.
        /// </summary>
        internal static VideoWallPermission CreateFromActionId(string actionId)
        {
            if (actionId == null)
                throw new ArgumentNullException("actionId");

            switch (actionId)
            {
                case "GENERIC_READ": return new VideoWallPermission(VideoWallPermissionSetValue.Read);
                case "GENERIC_WRITE": return new VideoWallPermission(VideoWallPermissionSetValue.Write);
                case "DELETE": return new VideoWallPermission(VideoWallPermissionSetValue.Delete);
                case "CREATE_MONITOR": return new VideoWallPermission(VideoWallPermissionSetValue.CreateMonitor);
                case "CREATE_PRESET": return new VideoWallPermission(VideoWallPermissionSetValue.CreatePreset);
            }
            // One unknown id aborts the whole array conversion.
            throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            // An empty array produces a set with no permissions.
            var newVideoWallPermissionSet = new VideoWallPermissionSet();
            foreach (var actionId in actionIdArray)
            {
                var videoWallPermission = CreateFromActionId(actionId);
                // Each += copies the set; repeated ids just set the same bit again.
                newVideoWallPermissionSet += videoWallPermission;
            }
            return newVideoWallPermissionSet;
        }
    }
}
