using System;
using System.Globalization;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A bit mask used as a bit container to add one or several permissions
    /// </summary>
    public sealed class OutputDevicePermissionSet : PermissionSetBase,
                                                            IEquatable<OutputDevicePermissionSet>
    {
        /// <summary>
        /// Gets the status of the <see cref="OutputDevicePermission.Read"/> permission
        /// </summary>
        public bool Read
        {
            // The index is the enum value, so the enum order decides which storage slot each
            // property reads.
            get { return PermissionStorage[(int)OutputDevicePermissionSetValue.Read]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="OutputDevicePermission.Edit"/> permission
        /// </summary>
        public bool Edit
        {
            get { return PermissionStorage[(int)OutputDevicePermissionSetValue.Edit]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="OutputDevicePermission.Activate"/> permission
        /// </summary>
        public bool Activate
        {
            get { return PermissionStorage[(int)OutputDevicePermissionSetValue.Activate]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="OutputDevicePermission.AdministrateSecurity"/> permission
        /// </summary>
        public bool AdministrateSecurity
        {
            get { return PermissionStorage[(int)OutputDevicePermissionSetValue.AdministrateSecurity]; }
        }

        /// <summary>
        /// The storage length follows NumberOfElements, which must stay the last member of the
        /// enum for all indexes to fit.
        /// </summary>
        protected override int NumberOfElements => (int)OutputDevicePermissionSetValue.NumberOfElements;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputDevicePermissionSet"/> class
        /// </summary>
        public OutputDevicePermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputDevicePermissionSet"/> class
        /// with the specified permission
        /// </summary>
        /// <param name="permission">The specified permission</param>
        public OutputDevicePermissionSet(OutputDevicePermission permission)
        {
            // The permission's Value is used directly as an index into storage sized by
            // NumberOfElements.
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputDevicePermissionSet"/> class
        /// with the specified permission
        /// </summary>
        /// <param name="permissionSet">The specified permissions</param>
        public OutputDevicePermissionSet(OutputDevicePermissionSet permissionSet) : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permission">Specified permission</param>
        /// <returns>Permission set with the added permission</returns>
        /// <remarks>Note: This method modifies the instance</remarks>
        public OutputDevicePermissionSet Add(OutputDevicePermission permission)
        {
            // Changes this set in place and returns it; the + operator copies it instead.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Sets the specified permission bit
        /// </summary>
        /// <param name="permission">Permission to set</param>
        /// <remarks>Note: This method modifies the instance</remarks>
        internal void SetBit(OutputDevicePermission permission)
        {
            // Setting a bit that is already set is harmless, so adding a duplicate changes
            // nothing.
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Resets the specified permission bit
        /// </summary>
        /// <param name="permission">Permission to reset</param>
        /// <remarks>This method modifies the underlying units</remarks>
        internal void ResetBit(OutputDevicePermission permission)
        {
            // Clearing a bit that is already clear changes nothing.
            PermissionStorage[(int) permission.Value] = false;
        }

        /// <summary>
        ///     Get all permissions supported by specific version
        /// </summary>
        public static OutputDevicePermissionSet SupportedPermissions(ServerVersion version)
        {
            // Servers older than the check get an empty set rather than null.
            var supportedPermissions = new OutputDevicePermissionSet();

            // All four output permissions are tied to this one version; a later addition needs its
            // own check.
            if (version >= ServerVersions.v10_1)
            {
                supportedPermissions.SetBit(OutputDevicePermission.Read);
                supportedPermissions.SetBit(OutputDevicePermission.Edit);
                supportedPermissions.SetBit(OutputDevicePermission.Activate);
                supportedPermissions.SetBit(OutputDevicePermission.AdministrateSecurity);
            }
            
            return supportedPermissions;
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static OutputDevicePermissionSet Add(OutputDevicePermissionSet permissionSetLeft, OutputDevicePermission permissionRight)
        {
            return permissionSetLeft + permissionRight; // Uses overloaded operator
        }
        
        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static OutputDevicePermissionSet operator +(OutputDevicePermissionSet permissionSetLeft, OutputDevicePermission permissionRight)
        {
            // The caller's set is copied, so += binds a new set and leaves other references to the
            // old one as they were.
            var microphoneDevicePermissions = new OutputDevicePermissionSet(permissionSetLeft);
            microphoneDevicePermissions.SetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Removes a specified permission from a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the removed permission</returns>
        public static OutputDevicePermissionSet Subtract(OutputDevicePermissionSet permissionSetLeft, OutputDevicePermission permissionRight)
        {
            return permissionSetLeft - permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Removes a specified permission from a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the removed permission</returns>
        public static OutputDevicePermissionSet operator -(OutputDevicePermissionSet permissionSetLeft, OutputDevicePermission permissionRight)
        {
            // Works on a copy; removing a permission that is absent returns a set equal to the
            // input.
            var microphoneDevicePermissions = new OutputDevicePermissionSet(permissionSetLeft);
            microphoneDevicePermissions.ResetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Determines whether two specified OutputDevicePermissionSet instances are equal.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionSetRight">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public static bool Equals(OutputDevicePermissionSet permissionSetLeft, OutputDevicePermissionSet permissionSetRight)
        {
            return permissionSetLeft == permissionSetRight; // Uses overloaded operator
        }

        /// <summary>
        /// Determines whether two specified OutputDevicePermissionSet instances are equal.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionSetRight">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public static bool operator ==(OutputDevicePermissionSet permissionSetLeft, OutputDevicePermissionSet permissionSetRight)
        {
            // object.Equals deals with nulls first, so two nulls are equal and a single null is
            // not.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Determines whether two specified OutputDevicePermissionSet instances are equal.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionSetRight">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public static bool operator !=(OutputDevicePermissionSet permissionSetLeft, OutputDevicePermissionSet permissionSetRight)
        {
            // Built on == so the two operators can never disagree.
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the OutputDevicePermissionSet instance.
        /// </summary>
        /// <param name="other">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public bool Equals(OutputDevicePermissionSet other)
        {
            // The bit comparison lives in the base class, which also supplies the hash.
            return base.Equals(other);
        }
        
        /// <summary>
        /// Determines whether the specified object is equal to the OutputDevicePermissionSet instance.
        /// </summary>
        /// <param name="obj">An object to compare with this instance</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public sealed override bool Equals(object obj)
        {
            // Sets of other device types never count as equal, even when their bits match.
            var otherSet = obj as OutputDevicePermissionSet;

            if (otherSet == null)
            {
                return false;
            }

            return this.Equals(otherSet);
        }

        /// <summary>
        /// Works as hash function for OutputDevicePermissionSet objects
        /// </summary>
        /// <returns>A hash code for an OutputDevicePermissionSet object</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Must stay in step with CreateFromActionId and PermissionEnumToActionId, or a set will
        /// not survive the trip to the server and back.
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                case (int)OutputDevicePermissionSetValue.Read:
                    // The same generic identifiers are used by microphones and speakers; the set's
                    // type decides which enum they map to.
                    return "GENERIC_READ";
                case (int)OutputDevicePermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case (int)OutputDevicePermissionSetValue.Activate:
                    return "ACTIVATE";
                case (int)OutputDevicePermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    // A slot with no identifier is an internal error, so the permission is never
                    // dropped without notice.
                    throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        internal static OutputDevicePermission CreateFromActionId(string actionId)
        {
            if (actionId == null)
            {
                // Null is reported on its own before the exact, case-sensitive match is tried.
                throw new ArgumentNullException(nameof(actionId));
            }

            switch (actionId)
            {
                case "GENERIC_READ":
                    return new OutputDevicePermission(OutputDevicePermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new OutputDevicePermission(OutputDevicePermissionSetValue.Edit);
                case "ACTIVATE":
                    return new OutputDevicePermission(OutputDevicePermissionSetValue.Activate);
                case "ADMIN_SECURITY":
                    return new OutputDevicePermission(OutputDevicePermissionSetValue.AdministrateSecurity);
                default:
                    // Any identifier not listed, whatever its source, makes the call throw.
                    throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Empty input gives an empty set, duplicates collapse into one bit, and one unknown
        /// identifier makes the whole call throw.
        /// </summary>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            OutputDevicePermissionSet outputDevicePermissionSet = new OutputDevicePermissionSet();
            foreach (var actionId in actionIdArray)
            {
                var outputDevicePermission = CreateFromActionId(actionId);
                outputDevicePermissionSet += outputDevicePermission;
            }
            return outputDevicePermissionSet;
        }

        /// <summary>
        /// The same table as PermissionEnumToString, taking the typed enum; a change to one must be
        /// made in both.
        /// </summary>
        internal static string PermissionEnumToActionId(OutputDevicePermissionSetValue value)
        {
            switch (value)
            {
                case OutputDevicePermissionSetValue.Read:
                    return "GENERIC_READ";
                case OutputDevicePermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case OutputDevicePermissionSetValue.Activate:
                    return "ACTIVATE";
                case OutputDevicePermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }
    }
}
