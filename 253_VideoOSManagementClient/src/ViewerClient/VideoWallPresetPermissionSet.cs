using System;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes a set of video wall preset permissions
    /// </summary>
    public sealed class VideoWallPresetPermissionSet : PermissionSetBase, IEquatable<VideoWallPresetPermissionSet>
    {
        #region Public properties for permissions

        /// <summary>
        /// Option to get Read permission
        /// </summary>
        public bool Read
        {
            // Uses the enum hash code as the bit index; Read, Write, Delete and Activate must fall
            // in 0 to 3.
            get { return PermissionStorage[VideoWallPresetPermissionSetValue.Read.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get Write permission
        /// </summary>
        public bool Write
        {
            get { return PermissionStorage[VideoWallPresetPermissionSetValue.Write.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get Delete permission
        /// </summary>
        public bool Delete
        {
            get { return PermissionStorage[VideoWallPresetPermissionSetValue.Delete.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get Activate permission
        /// </summary>
        public bool Activate
        {
            get { return PermissionStorage[VideoWallPresetPermissionSetValue.Activate.GetHashCode()]; }
        }
        #endregion Public properties for permissions

        /// <summary>
        /// Number of elements in the permission set
        /// </summary>
        protected override int NumberOfElements
        {
            // Must match the enum values and the switch cases below; adding a permission means
            // updating all of them.
            get { return 4; }
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPresetPermissionSet class
        /// </summary>
        public VideoWallPresetPermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPresetPermissionSet class using a VideoWallPresetPermission
        /// </summary>
        /// <param name="permission">VideoWallPresetPermission</param>
        public VideoWallPresetPermissionSet(VideoWallPresetPermission permission)
        {
            // Only the given permission's bit is on after construction.
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the VideoWallPresetPermissionSet class using another instance
        /// of the VideoWallPresetPermissionSet
        /// </summary>
        /// <param name="permissionSet">VideoWallPresetPermissionSet</param>
        public VideoWallPresetPermissionSet(VideoWallPresetPermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds a video wall preset permission to this set
        /// </summary>
        public VideoWallPresetPermissionSet Add(VideoWallPresetPermission permission )
        {
            // Changes this set in place and returns it for chaining, whereas + returns a new set.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Set an individual permission bit
        /// </summary>
        internal void SetBit(VideoWallPresetPermission permission)
        {
            // Setting the same bit twice has no further effect.
            PermissionStorage[permission.Value.GetHashCode()] = true;
        }

        /// <summary>
        /// Reset an individual permission bit
        /// </summary>
        internal void ResetBit(VideoWallPresetPermission permission)
        {
            // Clearing an absent bit leaves the set unchanged.
            PermissionStorage[permission.Value.GetHashCode()] = false;
        }

        /// <summary>
        /// A new, independent set is created on every call.
        /// </summary>
        internal static VideoWallPresetPermissionSet All
        {
            get
            {
                var allVideoWallPresetPermissionSet = new VideoWallPresetPermissionSet();
                // Switches on all four elements, from Read through Activate.
                allVideoWallPresetPermissionSet.PermissionStorage.SetAll(true);
                return allVideoWallPresetPermissionSet;
            }
        }

        #region Public Operator and Equals/GetHashCode methods

        /// <summary>
        /// Adds a permission to an existing collection to obtain a VideoWallPresetPermissionSet
        /// </summary>
        /// <param name="permissionSetLeft">VideoWallPresetPermissionSet left</param>
        /// <param name="permissionRight">VideoWallPresetPermission right</param>
        public static VideoWallPresetPermissionSet operator +(VideoWallPresetPermissionSet
                                                      permissionSetLeft,
                                                  VideoWallPresetPermission permissionRight)
        {
            // The left operand is copied before the bit is set, so it is never altered.
            var permissionSet = new VideoWallPresetPermissionSet(permissionSetLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Removes a permission from an existing collection to obtain a VideoWallPresetPermissionSet
        /// </summary>
        /// <param name="permissionSetLeft">VideoWallPresetPermissionSet left</param>
        /// <param name="permissionRight">VideoWallPresetPermission right</param>
        public static VideoWallPresetPermissionSet operator -(VideoWallPresetPermissionSet
                                                      permissionSetLeft, VideoWallPresetPermission permissionRight)
        {
            // Copies first; subtracting an absent permission returns an equal copy.
            var permissionSet = new VideoWallPresetPermissionSet(permissionSetLeft);
            permissionSet.ResetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Compares two instances of VideoWallPresetPermissionSet to determine if they are the same
        /// </summary>
        /// <param name="permissionSetLeft">First instance to compare</param>
        /// <param name="permissionSetRight">Second instance to compare</param>
        public static bool operator ==(VideoWallPresetPermissionSet permissionSetLeft, VideoWallPresetPermissionSet permissionSetRight)
        {
            // Null-safe through the static object Equals.
            return Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Compares two instances of VideoWallPresetPermissionSet to determine if they are not the same
        /// </summary>
        /// <param name="permissionSetLeft">First instance to compare</param>
        /// <param name="permissionSetRight">Second instance to compare</param>
        public static bool operator !=(VideoWallPresetPermissionSet permissionSetLeft, VideoWallPresetPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Performs a type safe comparison against another instance of the same type
        /// </summary>
        /// <param name="other">The instance to compare to</param>
        public bool Equals(VideoWallPresetPermissionSet other)
        {
            // Comparison of the stored bits is left to the base class.
            return base.Equals(other);
        }

        /// <summary>
        /// Performs an overriding Equals comparison against another object
        /// </summary>
        /// <param name="obj">The instance to compare to</param>
        public sealed override bool Equals(object obj)
        {
            var other = obj as VideoWallPresetPermissionSet;

            if (ReferenceEquals(other, null))
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Replaces the default GetHashCode which uses reflection
        /// </summary>
        public override int GetHashCode()
        {
            // Taken from the base so it matches the base Equals.
            return base.GetHashCode();
        }

        #endregion Public Operator and Equals/GetHashCode methods

        /// <summary>
        /// Converts a permission as an int to the as string
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            // Must agree with the enum hash codes and with the strings parsed in
            // CreateFromActionId.
            switch (value)
            {
                case 0: return "GENERIC_READ";
                case 1: return "GENERIC_WRITE";
                case 2: return "DELETE";
                case 3: return "ACTIVATE";
                default:
                    // Indexes beyond 3 have no defined name and raise an internal error.
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Exact, case-sensitive match; the inverse of PermissionEnumToActionId.
        /// </summary>
        internal static VideoWallPresetPermission CreateFromActionId(string actionId)
        {
            if (actionId == null)
                throw new ArgumentNullException("actionId");

            switch (actionId)
            {
                case "GENERIC_READ": return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Read);
                case "GENERIC_WRITE": return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Write);
                case "DELETE": return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Delete);
                case "ACTIVATE": return new VideoWallPresetPermission(VideoWallPresetPermissionSetValue.Activate);
            }
            // An unrecognised id fails the whole conversion instead of being skipped.
            throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            // An empty array gives an empty set.
            var newVideoWallPresetPermissionSet = new VideoWallPresetPermissionSet();
            foreach (var actionId in actionIdArray)
            {
                var videoWallPresetPermission = CreateFromActionId(actionId);
                // Each += allocates a copy; repeated ids simply set the same bit again.
                newVideoWallPresetPermissionSet += videoWallPresetPermission;
            }
            return newVideoWallPresetPermissionSet;
        }

        /// <summary>
        /// Same mapping as PermissionEnumToString, available without an instance.
        /// </summary>
        internal static string PermissionEnumToActionId(int value)
        {
            switch (value)
            {
                case 0: return "GENERIC_READ";
                case 1: return "GENERIC_WRITE";
                case 2: return "DELETE";
                case 3: return "ACTIVATE";
                default:
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }
    }
}
