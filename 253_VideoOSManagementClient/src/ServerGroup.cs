using System;
using VideoOS.Management.Client.Properties;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Access rights on a server group.
    /// </summary>
    public sealed class ServerGroupPermission : IEquatable<ServerGroupPermission>
    {
        /// <summary>
        /// Access rights on a single server group.
        /// </summary>
        internal ServerGroupPermissionSetValue Value { get; private set; }
        /// <summary>
        /// Mode for read access rights.
        /// </summary>
        public static ServerGroupPermission Read
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Each read builds a new instance; compare with == or Equals, never by reference.
                return new ServerGroupPermission(ServerGroupPermissionSetValue.Read);
            }
        }

        /// <summary>
        /// Mode for write access rights.
        /// </summary>
        public static ServerGroupPermission Write
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return new ServerGroupPermission(ServerGroupPermissionSetValue.Write);
            }
        }

        /// <summary>
        /// Mode for delete access rights.
        /// </summary>
        public static ServerGroupPermission Delete
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Delete is bit 2 and maps to "DELETE"; the value must match PermissionStorage[2].
                return new ServerGroupPermission(ServerGroupPermissionSetValue.Delete);
            }
        }

        /// <summary>
        /// Mode for create-children access rights (create folders).
        /// </summary>
        public static ServerGroupPermission CreateChildren
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // CreateChildren is bit 3 and maps to "CREATE_CHILDREN".
                return new ServerGroupPermission(ServerGroupPermissionSetValue.CreateChildren);
            }
        }

        /// <summary>
        /// Access rights on a single server group.
        /// </summary>
        /// <param name="permissionValue">PermissionSetValue for the Vmo Entity class.</param>
        internal ServerGroupPermission(ServerGroupPermissionSetValue permissionValue)
        {
            Value = permissionValue;

        }

        /// <summary>
        /// Through overloading this operator, it is possible to combine individual permissions using
        /// the + operator
        /// </summary>
        /// <param name="permissionLeft">Left side.</param>
        /// <param name="permissionRight">Right side.</param>
        /// <returns>Combined permission set.</returns>
        public static ServerGroupPermissionSet operator +(ServerGroupPermission permissionLeft, ServerGroupPermission permissionRight)
        {
            // A new set is built from the left operand; neither operand is changed.
            ServerGroupPermissionSet newSet = new ServerGroupPermissionSet(permissionLeft);
            newSet.SetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        /// Through overloading this operator, it is possible to combine individual permissions using the | operator
        /// </summary>
        /// <param name="permissionLeft">Left side.</param>
        /// <param name="permissionRight">Right side.</param>
        /// <returns>New permission set.</returns>
        public static ServerGroupPermissionSet operator |(ServerGroupPermission permissionLeft, ServerGroupPermission permissionRight)
        {
            ServerGroupPermissionSet newSet = new ServerGroupPermissionSet(permissionLeft);
            newSet.SetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        /// Through overloading this operator, it is possible to compare 2 permission values.
        /// </summary>
        /// <param name="permissionLeft">Left side.</param>
        /// <param name="permissionRight">Right side.</param>
        /// <returns>True if same.</returns>
        public static bool operator ==(ServerGroupPermission permissionLeft, ServerGroupPermission permissionRight)
        {
            // object.Equals handles nulls: null equals null, and one null operand gives false.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Through overloading this operator, it is possible to compare 2 permission values.
        /// </summary>
        /// <param name="permissionLeft">Left side.</param>
        /// <param name="permissionRight">Right side.</param>
        /// <returns>True if different.</returns>
        public static bool operator !=(ServerGroupPermission permissionLeft, ServerGroupPermission permissionRight)
        {
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Through overloading this operator, it is possible to convert this single permission object
        /// into a permission set - so 1 single permission can be added to other permissions using the
        /// | operator or + operator.
        ///
        /// For example
        /// ServerGroupPermission.Read|ServerGroupPermission.Write
        /// 
        /// which is equal to
        /// 
        /// ServerGroupPermission perm = new ServerGroupPermission();
        /// ServerGroupPermissionSet permSet = perm;
        /// permset += ServerGroupPermission.Write;
        /// </summary>
        /// <param name="permission">VMO ServerGroup Permission.</param>
        /// <returns>Permission set.</returns>
        public static implicit operator ServerGroupPermissionSet(ServerGroupPermission permission)
        {
            return new ServerGroupPermissionSet(permission);
        }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="other">Other object.</param>
        /// <returns>True if success.</returns>
        public bool Equals(ServerGroupPermission other)
        {
            if (ReferenceEquals(other, null))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Separate instances with the same Value are equal, which the new instance from each
            // static read needs.
            return Value == other.Value;
        }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>True if success.</returns>
        public sealed override bool Equals(object obj)
        {
            // Objects of any other type, including permission sets, are never equal.
            ServerGroupPermission other = obj as ServerGroupPermission;
            if (ReferenceEquals(other, null))
                return false;
            return this.Equals(other);
        }

        /// <summary>
        /// GetHashCode.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }
    }

    /// <summary>
    /// This helper class is used to expose permission on an object.
    /// </summary>
    public sealed class ServerGroupPermissionInfo : PermissionInfo
    {
        /// <summary>
        /// Returns the permissions information as a ServerGroupPermissionSet object
        /// </summary>
        public ServerGroupPermissionSet PermissionType
        {
            // A direct cast, which throws InvalidCastException if the stored set is of another
            // type.
            get { return (ServerGroupPermissionSet)PermissionTypeInternal; }
        }
    }

    /// <summary>
    /// Expose access rights on a single server group.
    /// </summary>
    public sealed class ServerGroupPermissionSet : PermissionSetBase, IEquatable<ServerGroupPermissionSet>
    {
        #region Public operators

        /// <summary>
        /// Return Read permission
        /// </summary>
        public bool Read
        {
            // The bit order 0..3 (Read, Write, Delete, CreateChildren) must match
            // ServerGroupPermissionSetValue and the string mappings below.
            get { return PermissionStorage[0]; }
        }

        /// <summary>
        /// Return Write permission
        /// </summary>
        public bool Write
        {
            get { return PermissionStorage[1]; }
        }
        /// <summary>
        /// Return Delete permission
        /// </summary>
        public bool Delete
        {
            get { return PermissionStorage[2]; }
        }

        /// <summary>
        /// Return Create Children permission
        /// </summary>
        public bool CreateChildren
        {
            get { return PermissionStorage[3]; }
        }
        #endregion

        /// <summary>
        /// number of bits in bit array
        /// </summary>
        protected override int NumberOfElements
        {
            // Four bits; a permission value of 4 or more would index outside the storage.
            get { return 4; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServerGroupPermissionSet()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="permission">Permission.</param>
        public ServerGroupPermissionSet(ServerGroupPermission permission)
        {
            SetBit(permission);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="permissionSet">ServerGroupPermission set.</param>
        public ServerGroupPermissionSet(ServerGroupPermissionSet permissionSet)
            : base(permissionSet)
        { }

        /// <summary>
        /// Add more permissions
        /// </summary>
        /// <param name="permission">permission you want to add</param>
        /// <returns>ServerGroupPermission set.</returns>
        public ServerGroupPermissionSet Add(ServerGroupPermission permission)
        {
            // Changes this set in place and returns it for chaining, unlike +.
            SetBit(permission);
            return this;
        }

        internal void SetBit(ServerGroupPermission permission)
        {
            // The enum value is the bit index; a value outside 0..3 throws
            // ArgumentOutOfRangeException.
            PermissionStorage[(int)permission.Value] = true;
        }

        internal void ResetBit(ServerGroupPermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Enables all rights
        /// </summary>
        internal static ServerGroupPermissionSet All
        {
            get
            {
                ServerGroupPermissionSet result = new ServerGroupPermissionSet();
                // Every bit is set, so this stays correct if NumberOfElements changes.
                result.PermissionStorage.SetAll(true);
                return result;
            }
        }

        /// <summary>
        /// Combine two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">Permission.</param>
        /// <param name="permissionRight">ServerGroupPermission.</param>
        /// <returns>New permission set.</returns>
        public static ServerGroupPermissionSet operator +(ServerGroupPermissionSet permissionSetLeft, ServerGroupPermission permissionRight)
        {
            // Works on a copy; the left operand is never changed.
            ServerGroupPermissionSet newSet = new ServerGroupPermissionSet(permissionSetLeft);
            newSet.SetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        ///  Subtract two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">ServerGroupPermission set.</param>
        /// <param name="permissionRight">ServerGroupPermission.</param>
        /// <returns>New permission set.</returns>
        public static ServerGroupPermissionSet operator -(ServerGroupPermissionSet permissionSetLeft, ServerGroupPermission permissionRight)
        {
            ServerGroupPermissionSet newSet = new ServerGroupPermissionSet(permissionSetLeft);
            // Removing a bit that is not set leaves the copy unchanged.
            newSet.ResetBit(permissionRight);
            return newSet;
        }

        /// <summary>
        /// Compare two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">ServerGroupPermission set.</param>
        /// <param name="permissionSetRight">ServerGroupPermission set.</param>
        /// <returns>True if same.</returns>
        public static bool operator ==(ServerGroupPermissionSet permissionSetLeft, ServerGroupPermissionSet permissionSetRight)
        {
            // null equals null, and null never equals a set.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Compare two permission sets.
        /// </summary>
        /// <param name="permissionSetLeft">ServerGroupPermission set.</param>
        /// <param name="permissionSetRight">ServerGroupPermission set.</param>
        /// <returns>True if different.</returns>
        public static bool operator !=(ServerGroupPermissionSet permissionSetLeft, ServerGroupPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Check if two permissions are the same.
        /// </summary>
        /// <param name="other">Other object.</param>
        /// <returns>True if same.</returns>
        public bool Equals(ServerGroupPermissionSet other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Check if two permissions are the same.
        /// </summary>
        /// <param name="obj">Other object.</param>
        /// <returns>True if same.</returns>
        public sealed override bool Equals(object obj)
        {
            // Sets of another permission type never equal a server group set.
            ServerGroupPermissionSet other = obj as ServerGroupPermissionSet;
            if (ReferenceEquals(other, null))
                return false;
            return this.Equals(other);
        }

        /// <summary>
        /// GetHashCode.
        /// </summary>
        /// <returns>Hash code.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Enum to string
        /// </summary>
        /// <param name="value">Enum value</param>
        /// <returns>String</returns>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                // Must stay the exact inverse of CreateFromActionId, or action ids from the server
                // will not map back to their bits.
                case 0:
                    return "GENERIC_READ";
                case 1:
                    return "GENERIC_WRITE";
                case 2:
                    return "DELETE";
                case 3:
                    return "CREATE_CHILDREN";
                default:
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Convert ActionId string to ServerGroupPermission object
        /// </summary>
        /// <param name="actionId">ActionId</param>
        /// <returns>ServerGroupPermission</returns>
        internal static ServerGroupPermission CreateFromActionId(string actionId)
        {
            // Unlike the site version, a null id fails here with ArgumentNullException and does
            // not reach the InternalVmoException default branch.
            if (actionId == null)
            {
                throw new ArgumentNullException("actionId");
            }
            // The match is exact and case-sensitive; any other string throws InternalVmoException.
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new ServerGroupPermission(ServerGroupPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new ServerGroupPermission(ServerGroupPermissionSetValue.Write);
                case "DELETE":
                    return new ServerGroupPermission(ServerGroupPermissionSetValue.Delete);
                case "CREATE_CHILDREN":
                    return new ServerGroupPermission(ServerGroupPermissionSetValue.CreateChildren);
                default:
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Convert array of ActionId strings to ServerGroupPermissionSet object 
        /// </summary>
        /// <param name="actionIdArray">Array of ActionId strings</param>
        /// <returns>ServerGroupPermissionSet object</returns>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var result = new ServerGroupPermissionSet();
            // An empty array gives an empty set and duplicates set the same bit again. A null
            // element throws ArgumentNullException.
            foreach (string s in actionIdArray)
            {
                ServerGroupPermission accessRights = ServerGroupPermissionSet.CreateFromActionId(s);
                // += returns a new set, so result is reassigned on every pass.
                result += accessRights;
            }
            return result;
        }

    }
}
