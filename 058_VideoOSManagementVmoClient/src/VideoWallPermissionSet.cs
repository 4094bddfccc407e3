using System;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// The video wall permissions for a role, camera, etc. 
    /// </summary>
    public sealed class VideoWallPermissionSet : PermissionSetBase, IEquatable<VideoWallPermissionSet>
    {
        /// <summary>
        /// Gets the read permission (ability to list configured video wall items on a recording server). Use <see cref="Add" /> to enable read permission.
        /// </summary>
        public bool Read
        {
            get
            {
                return PermissionStorage[(int)VideoWallPermissionSetValue.Read];
            }
        }

        /// <summary>
        /// Gets the write permission. Use <see cref="Add" /> to enable write permission.
        /// </summary>
        public bool Write
        {
            get
            {
                return PermissionStorage[(int)VideoWallPermissionSetValue.Edit];
            }
        }

        /// <summary>
        /// Gets the delete permission. Use <see cref="Add" /> to enable delete permission.
        /// </summary>
        public bool Delete
        {
            get
            {
                return PermissionStorage[(int)VideoWallPermissionSetValue.Delete];
            }
        }

        /// <summary>
        /// Gets the operate permission. Use <see cref="Add" /> to enable operate permission.
        /// </summary>
        public bool Operate
        {
            get
            {
                return PermissionStorage[(int)VideoWallPermissionSetValue.Operate];
            }
        }

        /// <summary>
        /// Gets the administrate security permission. Use <see cref="Add" /> to enable administrate security permission.
        /// </summary>
        public bool AdministrateSecurity
        {
            get
            {
                return PermissionStorage[(int)VideoWallPermissionSetValue.AdministrateSecurity];
            }
        }

        /// <summary>
        /// Gets the playback permission. Use <see cref="Add" /> to enable playback permission.
        /// </summary>
        public bool Playback
        {
            get
            {
                return PermissionStorage[(int)VideoWallPermissionSetValue.Playback];
            }
        }

        #region PermissionSetBase methods

        /// <summary>
        /// Gets the number of the elements per permission based on the available/defined permissions
        /// </summary>
        protected override int NumberOfElements
        {
            get
            {
                // Six matches the six permission indexes used by the getters and by
                // PermissionEnumToString; a new permission needs this count raised and a new case
                // in every switch below.
                return 6;
            }
        }
        #endregion

        /// <summary>
        /// A new instance of the <see cref="VideoWallPermissionSet" /> class where no permissions are set.
        /// </summary>
        public VideoWallPermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPermissionSet" /> class.
        /// </summary>
        /// <param name="permission">Permission to set.</param>
        public VideoWallPermissionSet(VideoWallPermission permission)
        {
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoWallPermissionSet" /> class.
        /// </summary>
        /// <param name="permissionSet">Permission set to create a new permission set from.</param>
        public VideoWallPermissionSet(VideoWallPermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds <see cref="VideoWallPermission" /> to this <see cref="VideoWallPermissionSet" />.
        /// </summary>
        /// <param name="permission"><see cref="VideoWallPermission" /> to be added to the set.</param>
        /// <returns>The <see cref="VideoWallPermissionSet" /> with the added permission.</returns>
        public VideoWallPermissionSet Add(VideoWallPermission permission)
        {
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Indexes storage by the permission's numeric value, so that value has to stay below
        /// NumberOfElements or the storage access fails.
        /// </summary>
        internal void SetBit(VideoWallPermission permission)
        {
            PermissionStorage[(int)permission.Value] = true;
        }

        internal void ResetBit(VideoWallPermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Returns all the supported <see cref="VideoWallPermission" /> setting for the specified server version.
        /// </summary>
        /// <param name="version">The version of the server.</param>
        /// <returns>A set of <see cref="VideoWallPermission" />.</returns>
        public static VideoWallPermissionSet SupportedPermissions(ServerVersion version)
        {
            VideoWallPermissionSet set = new VideoWallPermissionSet();
            set.SetBit(VideoWallPermission.Read);
            set.SetBit(VideoWallPermission.Write);
            set.SetBit(VideoWallPermission.Delete);
            // Operate and AdministrateSecurity are only reported as supported from server version
            // 7.0; older servers get just read, write and delete.
            if (version >= ServerVersions.v7_0)
            {
                set.SetBit(VideoWallPermission.Operate);
                set.SetBit(VideoWallPermission.AdministrateSecurity);
            }
            // Playback is added only from version 10.0, so a 10.0 server reports all six
            // permissions, a 7.0 server five and an older one three.
            if (version >= ServerVersions.v10_0)
            {
                set.SetBit(VideoWallPermission.Playback);
            }
            return set;
        }

        #region Operator methods
        /// <summary>
        /// Adds a <see cref="VideoWallPermission" /> to a <see cref="VideoWallPermissionSet" />.
        /// </summary>
        /// <param name="permissionSetLeft"><see cref="VideoWallPermissionSet" /> to add to.</param>
        /// <param name="permissionRight"><see cref="VideoWallPermission" /> to be added to the set.</param>
        /// <returns>The <see cref="VideoWallPermissionSet" /> with the added permission.</returns>
        public static VideoWallPermissionSet Add(VideoWallPermissionSet permissionSetLeft, VideoWallPermission permissionRight)
        {
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Adds a <see cref="VideoWallPermission" /> to a <see cref="VideoWallPermissionSet" />.
        /// </summary>
        /// <param name="permissionSetLeft"><see cref="VideoWallPermissionSet" /> to add to.</param>
        /// <param name="permissionRight"><see cref="VideoWallPermission" /> to be added to the set.</param>
        /// <returns>The <see cref="VideoWallPermissionSet" /> with the added permission.</returns>
        public static VideoWallPermissionSet operator +(VideoWallPermissionSet permissionSetLeft, VideoWallPermission permissionRight)
        {
            // Copies the left set first so the operator never changes its operand; only the
            // instance Add method modifies the set in place.
            VideoWallPermissionSet newPermissionSet = new VideoWallPermissionSet(permissionSetLeft);
            newPermissionSet.SetBit(permissionRight);
            return newPermissionSet;
        }

        /// <summary>
        /// Removes the specified <see cref="VideoWallPermission" /> from a <see cref="VideoWallPermissionSet" />.
        /// </summary>
        /// <param name="permissionSetLeft"><see cref="VideoWallPermissionSet" /> to add to.</param>
        /// <param name="permissionRight"><see cref="VideoWallPermission" /> to be removed from the set.</param>
        /// <returns>A new <see cref="VideoWallPermissionSet" /> with the specified permission removed.</returns>
        public static VideoWallPermissionSet Subtract(VideoWallPermissionSet permissionSetLeft, VideoWallPermission permissionRight)
        {
            return permissionSetLeft - permissionRight;
        }

        /// <summary>
        /// Removes the specified <see cref="VideoWallPermission" /> from a <see cref="VideoWallPermissionSet" />.
        /// </summary>
        /// <param name="permissionSetLeft"><see cref="VideoWallPermissionSet" /> to alter.</param>
        /// <param name="permissionRight"><see cref="VideoWallPermission" /> to be removed from the set.</param>
        /// <returns>A new <see cref="VideoWallPermissionSet" /> with the specified permission removed.</returns>
        public static VideoWallPermissionSet operator -(VideoWallPermissionSet permissionSetLeft, VideoWallPermission permissionRight)
        {
            // Works on a copy, so the original set keeps the permission; removing a permission
            // that is not set leaves the copy equal to the original.
            VideoWallPermissionSet newPermissionSet = new VideoWallPermissionSet(permissionSetLeft);
            newPermissionSet.ResetBit(permissionRight);
            return newPermissionSet;
        }

        /// <summary>
        /// Compares two <see cref="VideoWallPermissionSet" />s to determine whether they are equal.
        /// Equality is based on the settings for each <see cref="VideoWallPermission" />.
        /// </summary>
        /// <param name="permissionSetLeft">One <see cref="VideoWallPermissionSet" /> to compare.</param>
        /// <param name="permissionSetRight">Another <see cref="VideoWallPermissionSet" /> to compare.</param>
        /// <returns>Whether the two sets of permissions are equal.</returns>
        public static bool Equals(VideoWallPermissionSet permissionSetLeft, VideoWallPermissionSet permissionSetRight)
        {
            return permissionSetLeft == permissionSetRight;
        }

        /// <summary>
        /// Compares two <see cref="VideoWallPermissionSet" />s to determine whether they are equal.
        /// Equality is based on the settings for each <see cref="VideoWallPermission" />.
        /// </summary>
        /// <param name="permissionSetLeft">One <see cref="VideoWallPermissionSet" /> to compare.</param>
        /// <param name="permissionSetRight">Another <see cref="VideoWallPermissionSet" /> to compare.</param>
        /// <returns>Whether the two sets of permissions are equal.</returns>
        public static bool operator ==(VideoWallPermissionSet permissionSetLeft, VideoWallPermissionSet permissionSetRight)
        {
            // Object.Equals handles the null cases before calling the virtual Equals, so two null
            // sets compare equal and a null against a non-null set compares unequal without
            // throwing.
            return Object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Compares to determine whether the two permission sets are not equal (in either direction).
        /// Equality is based on the settings for each <see cref="VideoWallPermission" />.
        /// </summary>
        /// <param name="permissionSetLeft">One <see cref="VideoWallPermissionSet" /> to compare.</param>
        /// <param name="permissionSetRight">Another <see cref="VideoWallPermissionSet" /> to compare.</param>
        /// <returns>Whether the two sets of permissions are not equal.</returns>
        public static bool operator !=(VideoWallPermissionSet permissionSetLeft, VideoWallPermissionSet permissionSetRight)
        {
            // Defined through == so both operators always agree, including when either side is
            // null.
            return !(permissionSetLeft == permissionSetRight);
        }
        #endregion

        #region object implementation
        /// <summary>
        /// Compares to determine whether the provided <see cref="VideoWallPermissionSet" /> is equal to this one.
        /// "Equal" means that the permissions must all have the same value.
        /// </summary>
        /// <param name="other">Another <see cref="VideoWallPermissionSet" /></param>
        /// <returns>Whether or not the two lists (this one and <paramref name="other" />) are equal.
        /// Returns <c>true</c> when both lists are null or both lists' permission values are the same.</returns>
        public bool Equals(VideoWallPermissionSet other)
        {
            // Equality and the hash code both come from the base class, so sets that compare equal
            // also hash the same.
            return base.Equals(other);
        }

        /// <summary>
        /// Compares to determine whether the provided <see cref="VideoWallPermissionSet" /> is equal to this one.
        /// "Equal" means that the permissions must all have the same value, and the lists cannot be <see langword="null"/>.
        /// </summary>
        /// <param name="obj">The (boxed) <see cref="VideoWallPermissionSet" />, must not be <see langword="null"/>.</param>
        /// <returns>Whether or not the two lists (this one and <paramref name="obj" />) are equal.
        /// Returns <c>true</c> when both lists are non-null and have the same permissions.</returns>
        public sealed override bool Equals(object obj)
        {
            // A null or a different type fails the cast, so this returns false rather than
            // throwing.
            VideoWallPermissionSet comparison = obj as VideoWallPermissionSet;
            if (comparison == null)
            {
                return false;
            }
            return this.Equals(comparison);
        }

        /// <summary>
        /// Returns an <see cref="VideoWallPermissionSet" /> hash code based upon the contents of
        /// the permissions in this set.
        /// </summary>
        /// <returns>Returns an <see cref="VideoWallPermissionSet" /> hash code based upon the contents of
        /// the permissions in this set.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region private/internal code

        /// <summary>
        /// This method returns a string with the content of each entry in the PermissionStorage array.
        /// </summary>
        /// <param name="value">The index in the PermissionStorage array.</param>
        /// <returns>The string from the PermissionStorage[value] array entry.</returns>
        /// <exception cref="InternalVmoException">If there is no match with any defined ActionId and Value</exception>
        protected override string PermissionEnumToString(int value)
        {
            // These action id strings must match the ones in CreateFromActionId and
            // PermissionEnumToActionId, or a set will not survive a round trip through action ids.
            switch (value)
            {
                case (int)VideoWallPermissionSetValue.Read:
                    return "GENERIC_READ";
                case (int)VideoWallPermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case (int)VideoWallPermissionSetValue.Delete:
                    return "DELETE";
                case (int)VideoWallPermissionSetValue.Operate:
                    return "OPERATE";
                case (int)VideoWallPermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                case (int)VideoWallPermissionSetValue.Playback:
                    return "PLAYBACK";
            }

            // Any index outside the six defined permissions ends up here.
            throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, "value", value));
        }

        /// <summary>
        /// Maps a server action id to a permission; the match is exact and case-sensitive, so an
        /// unknown or differently cased id throws instead of being skipped.
        /// </summary>
        internal static VideoWallPermission CreateFromActionId(string actionId)
        {
            if (actionId == null)
                throw new ArgumentNullException("actionId");

            switch (actionId)
            {
                case "GENERIC_READ":
                    return new VideoWallPermission(VideoWallPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    // GENERIC_WRITE corresponds to the Edit value.
                    return new VideoWallPermission(VideoWallPermissionSetValue.Edit);
                case "DELETE":
                    return new VideoWallPermission(VideoWallPermissionSetValue.Delete);
                case "OPERATE":
                    return new VideoWallPermission(VideoWallPermissionSetValue.Operate);
                case "ADMIN_SECURITY":
                    return new VideoWallPermission(VideoWallPermissionSetValue.AdministrateSecurity);
                case "PLAYBACK":
                    return new VideoWallPermission(VideoWallPermissionSetValue.Playback);
                default:
                    throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Starts from an empty set, so only the listed ids are granted; an empty array gives a set
        /// with no permissions, and a duplicate id just sets the same permission again.
        /// </summary>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            VideoWallPermissionSet newSet = new VideoWallPermissionSet();
            foreach (string item in actionIdArray)
            {
                VideoWallPermission permission = VideoWallPermissionSet.CreateFromActionId(item);
                // The + operator copies the set on each pass, so a set with n ids is copied n
                // times.
                newSet += permission;
            }
            return newSet;
        }

        /// <summary>
        /// Inverse of CreateFromActionId; the strings in both switches must stay identical.
        /// </summary>
        internal static string PermissionEnumToActionId(VideoWallPermissionSetValue value)
        {
            switch (value)
            {
                case VideoWallPermissionSetValue.Read:
                    return "GENERIC_READ";
                case VideoWallPermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case VideoWallPermissionSetValue.Delete:
                    return "DELETE";
                case VideoWallPermissionSetValue.Operate:
                    return "OPERATE";
                case VideoWallPermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                case VideoWallPermissionSetValue.Playback:
                    return "PLAYBACK";
            }

            throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, "value", value));
        }
        #endregion
    }
}
