using System;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Provides functionality to manage a set of permissions pertaining to management
    /// server.
    /// </summary>
    public sealed class ManagementServerPermissionSet : PermissionSetBase, IEquatable<ManagementServerPermissionSet>
    {
        /// <summary>
        /// Gets a Boolean value, true means the instance of <see cref="ManagementServerPermissionSet"/>
        /// contains the permission value represented in the property name.
        /// </summary>
        public bool Read
        {
            // Each flag is read by its enum value as a bit index, so enum values must stay within
            // [0, NumberOfElements).
            get { return PermissionStorage[(int) ManagementServerPermissionSetValue.Read]; }
        }

        /// <summary>
        /// Gets a Boolean value, true means the instance of <see cref="ManagementServerPermissionSet"/>
        /// contains the permission value represented in the property name.
        /// </summary>
        public bool Write
        {
            get { return PermissionStorage[(int) ManagementServerPermissionSetValue.Write]; }
        }

        /// <summary>
        /// Gets a Boolean value, true means the instance of <see cref="ManagementServerPermissionSet"/>
        /// contains the permission value represented in the property name.
        /// </summary>
        public bool CreateVideoWall
        {
            get { return PermissionStorage[(int) ManagementServerPermissionSetValue.CreateVideoWall]; }
        }

        /// <summary>
        /// Gets a Boolean value, true means the instance of <see cref="ManagementServerPermissionSet"/>
        /// contains the permission value represented in the property name.
        /// </summary>
        public bool CreateViewGroup
        {
            get { return PermissionStorage[(int) ManagementServerPermissionSetValue.CreateViewGroup]; }
        }

        /// <summary>
        /// Gets the number of permissions this set can hold.
        /// </summary>
        protected override int NumberOfElements
        {
            // Storage size; must equal the count of enum values used as indices, here four. Adding
            // a permission without raising this makes indexing fail.
            get { return 4; }
        }

        /// <summary>
        /// Creates a new empty instance of <see cref="ManagementServerPermissionSet"/>.
        /// </summary>
        public ManagementServerPermissionSet()
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="ManagementServerPermissionSet"/> using
        /// the <see cref="ManagementServerPermission"/>.
        /// </summary>
        public ManagementServerPermissionSet(ManagementServerPermission permission)
        {
            // A null permission throws NullReferenceException when its value is read.
            SetBit(permission);
        }

        /// <summary>
        /// Creates a new instance based on an existing one. Both objects are now containing
        /// the same permission settings.
        /// </summary>
        /// <param name="permissionSet">Instance used to create copy of and associate this new instance with.</param>
        public ManagementServerPermissionSet(ManagementServerPermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds a permission to instance.
        /// </summary>
        /// <param name="permission">Permission to add to the instance.</param>
        /// <returns>A reference to this <see cref="ManagementServerPermissionSet"/>
        /// which will contain the merger of all added permissions.</returns>
        public new ManagementServerPermissionSet Add(ManagementServerPermission permission)
        {
            // Mutates this instance, unlike operator +, which returns a copy.
            SetBit(permission);
            return this;
        }

        internal void SetBit(ManagementServerPermission permission)
        {
            // Setting an already-set bit is harmless, so adding a duplicate changes nothing.
            PermissionStorage[(int) permission.Value] = true;
        }

        internal void ResetBit(ManagementServerPermission permission)
        {
            PermissionStorage[(int) permission.Value] = false;
        }

        /// <summary>
        /// A permission set of all supported permissions. Not all objects supports all permissions.
        /// An object that do not support all permissions will use underlying functionality to avoid
        /// permissions not valid for the object.
        /// </summary>
        internal static ManagementServerPermissionSet All
        {
            get
            {
                var result = new ManagementServerPermissionSet();
                // Every bit is set, including any the target object does not support.
                result.PermissionStorage.SetAll(true);
                return result;
            }
        }

        /// <summary>
        /// Adds a permission to an existing instance of class <see cref="ManagementServerPermissionSet"/>.
        /// </summary>
        /// <param name="permissionSetLeft">Set to which <paramref name="permissionRight"/> is added.</param>
        /// <param name="permissionRight">Permission to add to <paramref name="permissionSetLeft"/>.</param>
        /// <returns>The sum of <paramref name="permissionSetLeft"/> and 
        /// <paramref name="permissionRight"/>.</returns>
        public static ManagementServerPermissionSet operator +(ManagementServerPermissionSet permissionSetLeft,
                                                          ManagementServerPermission permissionRight)
        {
            // Copies the left operand so the operator never mutates it; set + Read leaves set
            // unchanged.
            var result = new ManagementServerPermissionSet(permissionSetLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Removes a permission from an existing instance of class <see cref="ManagementServerPermissionSet"/>.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set having a permission removed.</param>
        /// <param name="permissionRight">Permission to remove from <paramref name="permissionSetLeft"/>.</param>
        /// <returns>The difference of <paramref name="permissionSetLeft"/> and
        /// <paramref name="permissionRight"/>.</returns>
        public static ManagementServerPermissionSet operator -(ManagementServerPermissionSet permissionSetLeft,
                                                          ManagementServerPermission permissionRight)
        {
            // Copy then clear; removing an absent permission yields an equal copy.
            var result = new ManagementServerPermissionSet(permissionSetLeft);
            result.ResetBit(permissionRight);
            return result;
        }

        public static bool operator ==(ManagementServerPermissionSet permissionSetLeft,
            ManagementServerPermissionSet permissionSetRight)
        {
            // Routes through object.Equals, which handles nulls on either side before calling the
            // override.
            return Equals(permissionSetLeft, permissionSetRight);
        }

        public static bool operator !=(ManagementServerPermissionSet permissionSetLeft,
            ManagementServerPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Tests whether this <see cref="ManagementServerPermissionSet"/> instance is the same as the parameter
        /// <paramref name="other"/>.
        /// </summary>
        /// <param name="other">
        /// object to compare against.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.Boolean"/> value; returns true if both <see cref="ManagementServerPermissionSet"/> 
        /// objects are the same, otherwise it returns <see langword="false"/>.
        /// </returns>
        public bool Equals(ManagementServerPermissionSet other)
        {
            return base.Equals(other);
        }

        /// <summary> 
        /// Tests whether this <see cref="ManagementServerPermissionSet"/> instance is the same as the parameter
        /// <paramref name="obj"/>.
        /// </summary>
        /// <param name="obj"> 
        /// object to compare against.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.Boolean"/> value; returns <c>true</c> if the two object instances are equal, 
        /// otherwise  <c>false</c>.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public sealed override bool Equals(object obj)
        {
            var other = obj as ManagementServerPermissionSet;
            // Any other type, including another permission set type, is never equal.
            if (ReferenceEquals(other, null))
                return false;
            return Equals(other);
        }

        /// <summary>
        ///  Base hash function.
        /// </summary>
        public override int GetHashCode()
        {
            // Delegates to the base so equal sets hash alike, matching Equals.
            return base.GetHashCode();
        }

        /// <summary>
        /// Gets the appropriate string containing the <see cref="ManagementServerPermission"/> <paramref name="value"/>.
        /// A string defining an action Id for the action <paramref name="value"/>.
        /// </summary>
        /// <param name="value">Represents the value evaluated.</param>
        /// <returns>A string of the name of the permission bit.</returns>
        protected override string PermissionEnumToString(int value)
        {
            // These strings are the action ids exchanged with the server and must match
            // CreateFromActionId exactly.
            switch (value)
            {
                case (int)ManagementServerPermissionSetValue.Read:
                    return "GENERIC_READ";
                case (int)ManagementServerPermissionSetValue.Write:
                    return "GENERIC_WRITE";
                case (int)ManagementServerPermissionSetValue.CreateVideoWall:
                    return "CREATE_VIDEOWALL";
                case (int)ManagementServerPermissionSetValue.CreateViewGroup:
                    return "CREATE_VIEWGROUP";
                default:
                    // An unknown index is an internal error, not a caller error.
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        internal static ManagementServerPermission CreateFromActionId(String actionId)
        {
            // Matching is exact and case-sensitive; "generic_read" is rejected.
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.Write);
                case "CREATE_VIDEOWALL":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.CreateVideoWall);
                case "CREATE_VIEWGROUP":
                    return new ManagementServerPermission(ManagementServerPermissionSetValue.CreateViewGroup);
            }

            // Any unknown action id stops the whole conversion; none are skipped.
            throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var permissionSet = new ManagementServerPermissionSet();
            // A null array throws; an empty one yields an empty set. Duplicates collapse to one
            // bit.
            foreach (String actionId in actionIdArray)
            {
                var permission = CreateFromActionId(actionId);
                // Each += allocates a new set; with four permissions the cost is negligible.
                permissionSet += permission;
            }
            return permissionSet;
        }
    }
}
