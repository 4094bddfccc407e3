using System;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client.ViewerClient
{
    /// <summary>
    /// Describes a set of monitor permissions
    /// </summary>
    public sealed class MonitorPermissionSet : PermissionSetBase, IEquatable<MonitorPermissionSet>
    {
        #region Public properties for permissions

        /// <summary>
        /// Option to get Read permission
        /// </summary>
        public bool Read
        {
            // The enum hash code is used as the bit index, so Read, Write, Delete and ApplyLayout
            // must map to 0 through 3 to stay inside the four elements.
            get { return PermissionStorage[MonitorPermissionSetValue.Read.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get Write permission
        /// </summary>
        public bool Write
        {
            get { return PermissionStorage[MonitorPermissionSetValue.Write.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get Delete permission
        /// </summary>
        public bool Delete
        {
            get { return PermissionStorage[MonitorPermissionSetValue.Delete.GetHashCode()]; }
        }

        /// <summary>
        /// Option to get ApplyLayout permission
        /// </summary>
        public bool ApplyLayout
        {
            get { return PermissionStorage[MonitorPermissionSetValue.ApplyLayout.GetHashCode()]; }
        }
        #endregion Public properties for permissions

        /// <summary>
        /// Number of elements in the permission set
        /// </summary>
        protected override int NumberOfElements
        {
            // Must equal the number of permission values and the cases handled in
            // PermissionEnumToString; a new value needs all three updated.
            get { return 4; }
        }

        /// <summary>
        /// Initializes a new instance of the MonitorPermissionSet class
        /// </summary>
        public MonitorPermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the MonitorPermissionSet class using a MonitorPermission
        /// </summary>
        /// <param name="permission">MonitorPermission</param>
        public MonitorPermissionSet(MonitorPermission permission)
        {
            // Starts from an empty set and turns on just the one bit.
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the MonitorPermissionSet class using another instance
        /// of the MonitorPermissionSet
        /// </summary>
        /// <param name="permissionSet">MonitorPermissionSet</param>
        public MonitorPermissionSet(MonitorPermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds a monitor permission to this set
        /// </summary>
        public MonitorPermissionSet Add(MonitorPermission permission )
        {
            // Mutates this set in place and returns it for chaining, unlike the + operator which
            // leaves its operand untouched.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Set an individual permission bit
        /// </summary>
        internal void SetBit(MonitorPermission permission)
        {
            // Setting a bit already set is harmless, so duplicate permissions collapse to one
            // entry.
            PermissionStorage[permission.Value.GetHashCode()] = true;
        }

        /// <summary>
        /// Reset an individual permission bit
        /// </summary>
        internal void ResetBit(MonitorPermission permission)
        {
            // Clearing a bit that is not set leaves the set unchanged.
            PermissionStorage[permission.Value.GetHashCode()] = false;
        }

        /// <summary>
        /// Builds a new set on every call, so callers may modify the result without affecting later
        /// calls.
        /// </summary>
        internal static MonitorPermissionSet All
        {
            get
            {
                var allMonitorPermissionSet = new MonitorPermissionSet();
                // Turns on every one of the four elements, giving Read, Write, Delete and
                // ApplyLayout together.
                allMonitorPermissionSet.PermissionStorage.SetAll(true);
                return allMonitorPermissionSet;
            }
        }

        #region Public Operator and Equals/GetHashCode methods

        /// <summary>
        /// Adds a permission to an existing collection to obtain a MonitorPermissionSet
        /// </summary>
        /// <param name="permissionSetLeft">MonitorPermissionSet left</param>
        /// <param name="permissionRight">MonitorPermission right</param>
        public static MonitorPermissionSet operator +(MonitorPermissionSet
                                                      permissionSetLeft,
                                                  MonitorPermission permissionRight)
        {
            // Copies the left set first so the operand is not modified; for example Read + Write
            // leaves the Read set as it was.
            var permissionSet = new MonitorPermissionSet(permissionSetLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Removes a permission from an existing collection to obtain a MonitorPermissionSet
        /// </summary>
        /// <param name="permissionSetLeft">MonitorPermissionSet left</param>
        /// <param name="permissionRight">MonitorPermission right</param>
        public static MonitorPermissionSet operator -(MonitorPermissionSet
                                                      permissionSetLeft, MonitorPermission permissionRight)
        {
            // Also copies first; removing a permission that is absent returns an equal copy.
            var permissionSet = new MonitorPermissionSet(permissionSetLeft);
            permissionSet.ResetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Compares two instances of MonitorPermissionSet to determine if they are the same
        /// </summary>
        /// <param name="permissionSetLeft">First instance to compare</param>
        /// <param name="permissionSetRight">Second instance to compare</param>
        public static bool operator ==(MonitorPermissionSet permissionSetLeft, MonitorPermissionSet permissionSetRight)
        {
            // Null-safe through the static object Equals, in the same way as the single permission
            // operator.
            return Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Compares two instances of MonitorPermissionSet to determine if they are not the same
        /// </summary>
        /// <param name="permissionSetLeft">First instance to compare</param>
        /// <param name="permissionSetRight">Second instance to compare</param>
        public static bool operator !=(MonitorPermissionSet permissionSetLeft, MonitorPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Performs a type safe comparison against another instance of the same type
        /// </summary>
        /// <param name="other">The instance to compare to</param>
        public bool Equals(MonitorPermissionSet other)
        {
            // Bitwise comparison is left to the base class, so two sets holding the same
            // permissions are equal regardless of how they were built.
            return base.Equals(other);
        }

        /// <summary>
        /// Performs an overriding Equals comparison against another object
        /// </summary>
        /// <param name="obj">The instance to compare to</param>
        public sealed override bool Equals(object obj)
        {
            var other = obj as MonitorPermissionSet;

            if (ReferenceEquals(other, null))
                return false;

            return Equals(other);
        }

        /// <summary>
        /// Replaces the default GetHashCode which uses reflection
        /// </summary>
        public override int GetHashCode()
        {
            // Delegated to the base so it stays consistent with the base Equals.
            return base.GetHashCode();
        }

        #endregion Public Operator and Equals/GetHashCode methods

        /// <summary>
        /// Converts a permission as an int to the as string
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            // The index to text mapping must match the enum hash codes used as bit indexes and the
            // strings accepted by CreateFromActionId.
            switch (value)
            {
                case 0: return "GENERIC_READ";
                case 1: return "GENERIC_WRITE";
                case 2: return "DELETE";
                case 3: return "APPLYLAYOUT";
                default:
                    // Indexes outside 0 to 3 have no name and are treated as an internal error.
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Inverse of PermissionEnumToActionId; the string comparison is exact and case sensitive.
        /// </summary>
        internal static MonitorPermission CreateFromActionId(string actionId)
        {
            if (actionId == null)
                throw new ArgumentNullException("actionId");

            switch (actionId)
            {
                case "GENERIC_READ": return new MonitorPermission(MonitorPermissionSetValue.Read);
                case "GENERIC_WRITE": return new MonitorPermission(MonitorPermissionSetValue.Write);
                case "DELETE": return new MonitorPermission(MonitorPermissionSetValue.Delete);
                case "APPLYLAYOUT": return new MonitorPermission(MonitorPermissionSetValue.ApplyLayout);
            }
            // Any unknown action id is rejected rather than ignored, so one unrecognised entry
            // fails the whole array.
            throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            // An empty array yields an empty set with no permissions.
            var newMonitorPermissionSet = new MonitorPermissionSet();
            foreach (var actionId in actionIdArray)
            {
                var monitorPermission = CreateFromActionId(actionId);
                // Each += copies the set, so the cost grows with the array length; duplicate ids
                // set the same bit again.
                newMonitorPermissionSet += monitorPermission;
            }
            return newMonitorPermissionSet;
        }

        /// <summary>
        /// Same mapping as PermissionEnumToString, exposed statically so it can be used without an
        /// instance.
        /// </summary>
        internal static string PermissionEnumToActionId(int value)
        {
            switch (value)
            {
                case 0: return "GENERIC_READ";
                case 1: return "GENERIC_WRITE";
                case 2: return "DELETE";
                case 3: return "APPLYLAYOUT";
                default:
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }
    }
}
