using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Permission set for User Defined Event.
    /// </summary>
    public sealed class UserDefinedEventPermissionSet : PermissionSetBase, IEquatable<UserDefinedEventPermissionSet>
    {
        /// <summary>
        /// The three constants are bit positions in PermissionStorage and must stay below
        /// NumberOfElements (3); PermissionEnumToString and PermissionEnumToActionId switch on the
        /// same values.
        /// </summary>
        private const int READ = 0;
        private const int WRITE = 1;
        private const int TRIGGER = 2;

        #region Properties

        /// <summary>
        /// Indicates wheter the Read is set in the Permission Set
        /// </summary>
        public bool Read
        {
            get
            {
                return PermissionStorage[READ];
            }
        }

        /// <summary>
        /// Indicates wheter the Write is set in the Permission Set
        /// </summary>
        public bool Write
        {
            get
            {
                return PermissionStorage[WRITE];
            }
        }

        /// <summary>
        /// Indicates wheter the Trigger is set in the Permission Set
        /// </summary>
        public bool TriggerEvent
        {
            get
            {
                return PermissionStorage[TRIGGER];
            }
        }

        /// <summary>
        /// Size of the PermissionStorage bitarray.
        /// </summary>
        protected override int NumberOfElements
        {
            get
            {
                // Fixes the bit array size at one bit per permission: Read, Write and Trigger.
                return 3;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for the Permission set
        /// </summary>
        public UserDefinedEventPermissionSet()
        {
        }

        /// <summary>
        /// Constructor for the Permission set
        /// </summary>
        /// <remarks>Used to create Permission Set for a single Permission</remarks>
        public UserDefinedEventPermissionSet(UserDefinedEventPermission permission)
        {
            // Sets only the bit for the given permission; every other bit keeps its default.
            SetBit(permission);
        }
        /// <summary>
        /// Constructor for the Permission set
        /// </summary>
        /// <remarks>Used to create Permission Set from another Permission Set</remarks>
        public UserDefinedEventPermissionSet(UserDefinedEventPermissionSet permissionSet) : base(permissionSet)
        {
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Method to append a User Defined Event Permission  to a User Defined Event Permission 
        /// Set.
        /// </summary>
        /// <param name="permission"> User Defined Event Permission to be Appended to User Defined 
        /// Event Permission Set</param>
        /// <returns name="UserDefinedEventPermissionSet">Returns User Defined Event Permission Set 
        /// appended with User Defined Event Permission</returns>
        public UserDefinedEventPermissionSet Add(UserDefinedEventPermission permission)
        {
            // Changes this set in place and returns it so calls can be chained, unlike operator +
            // which leaves the left operand untouched.
            SetBit(permission);
            return this;
        }

        internal void SetBit(UserDefinedEventPermission permission)
        {
            // The cast assumes the enumeration value matches a bit index from 0 to 2; any other
            // value is out of range for the bit array.
            PermissionStorage[(int)permission.Value] = true;
        }

        internal void ResetBit(UserDefinedEventPermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        #endregion 

        /// <summary>
        /// Every call returns a fresh set with all three bits on, so a caller can change it without
        /// touching any other set.
        /// </summary>
        internal static UserDefinedEventPermissionSet All
        {
            get
            {
                UserDefinedEventPermissionSet permissionSet = new UserDefinedEventPermissionSet();
                permissionSet.PermissionStorage.SetAll(true);
                return permissionSet;
            }
        }

        /// <summary>
        /// Concatenation operator used to append a User Defined Event Permission to a User Defined
        /// Event Permission Set.
        /// </summary>
        /// <param name="permissionSetLeft">left hand operand User Defined Event Permission Set</param>
        /// <param name="permissionRight">right hand operand User Defined Event Permission to be 
        /// appended to User Defined Event Permission Set</param>
        /// <returns>A new User Defined Event Permission Set that contains the appended permission</returns>
        public static UserDefinedEventPermissionSet operator +(UserDefinedEventPermissionSet permissionSetLeft, UserDefinedEventPermission permissionRight)
        {
            // Copies the left operand first so that a + b never changes a.
            UserDefinedEventPermissionSet permissionSet = new UserDefinedEventPermissionSet(permissionSetLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Removing operator used to remove a User Defined Event Permission from a User Defined Event
        /// Permission Set.
        /// </summary>
        /// <param name="permissionSetLeft">left hand operand User Defined Event Permission Set</param>
        /// <param name="permissionRight">right hand operand User Defined Event Permission to be 
        /// removed from User Defined Event permission Set</param>
        /// <returns>A new User Defined Event Permission Set that does not contain the removed permission</returns>
        public static UserDefinedEventPermissionSet operator -(UserDefinedEventPermissionSet permissionSetLeft, UserDefinedEventPermission permissionRight)
        {
            // Copies the left operand first; removing a permission the set does not hold leaves
            // the copy equal to the original.
            UserDefinedEventPermissionSet permissionSet = new UserDefinedEventPermissionSet(permissionSetLeft);
            permissionSet.ResetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>Comparison operator to check if a User Defined EventPermission set is equal
        /// to another set</summary>
        public static bool operator ==(UserDefinedEventPermissionSet permissionSetLeft, UserDefinedEventPermissionSet permissionSetRight)
        {
            // Calls the static object.Equals, which answers true for two nulls and false for one
            // null before it reaches the instance Equals.
            return Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>Comparison operator to check if a User Defined Event permission set is different
        /// from another set</summary>
        public static bool operator !=(UserDefinedEventPermissionSet permissionSetLeft, UserDefinedEventPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        #region IEquatable<UserDefinedEventPermissionSet> interface

        /// <summary>
        /// Comparison method to check if a User Defined Event Permission Set is equal
        /// to another User Defined Event Permission Set
        /// </summary>
        /// <param name="other">The other permission set</param>
        /// <returns><code>True</code> if the User Defined Event Permission set is equal to 
        /// the other set. <code>False</code> otherwise</returns>
        public bool Equals(UserDefinedEventPermissionSet other)
        {
            return base.Equals(other);
        }

        #endregion

        /// <summary>
        /// Comparison method to check if a User Defined Event Permission Set is equal to another object
        /// </summary>
        /// <param name="obj">The other object</param>
        /// <returns><code>True</code> if the User Defined Event Permission Set is equal to another object. 
        /// <code>False</code> otherwise</returns>
        public sealed override bool Equals(object obj)
        {
            UserDefinedEventPermissionSet object2 = obj as UserDefinedEventPermissionSet;

            // ReferenceEquals is used because == on this type would call back into this method and
            // recurse without end.
            if (ReferenceEquals(object2, null))
            {
                return false;
            }

            return Equals(object2);
        }

        /// <summary>
        /// Hash function to get a unique number of the User Defined Event Permission Set.
        /// </summary>
        /// <returns>Unique hash for the permission set</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a string for the User Defined Event Permission Set.
        /// </summary>
        /// <param name="value">permission value used to return the string name of the Permission</param>
        /// <returns>returns a string of the Permission</returns>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                case READ:
                    return "GENERIC_READ";
                case WRITE:
                    return "GENERIC_WRITE";
                case TRIGGER:
                    return "TRIGGER_EVENT";
                default:
                    // Only the three known bit positions have names; any other value is a fault
                    // inside the library.
                    throw new InternalVmoException(string.Format(VideoOS.Management.Client.Properties.Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Turns a server action id into a single permission; an id other than the three known ones
        /// raises InternalVmoException.
        /// </summary>
        internal static UserDefinedEventPermission CreateFromActionId(string actionId)
        {
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Write);
                case "TRIGGER_EVENT":
                    return new UserDefinedEventPermission(UserDefinedEventPermissionSetValue.Trigger);
                default:
                    throw new InternalVmoException(string.Format(VideoOS.Management.Client.Properties.Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            UserDefinedEventPermissionSet permissionSet = new UserDefinedEventPermissionSet();

            // An empty array yields an empty set, and a repeated id only sets the same bit again.
            foreach (string actionId in actionIdArray)
            {
                UserDefinedEventPermission permission = CreateFromActionId(actionId);
                // Operator + copies the set on each pass, so one new set is built for every action
                // id.
                permissionSet += permission;
            }

            return permissionSet;
        }

        /// <summary>
        /// Converts a permission value to its action id.
        /// </summary>
        /// <param name="value">The enumeration value.</param>
        /// <returns>The action id of the permission</returns>
        internal static string PermissionEnumToActionId(int value)
        {
            // These strings must stay identical to the ones in CreateFromActionId so that a set
            // survives a round trip to the server unchanged.
            switch (value)
            {
                case READ:
                    return "GENERIC_READ";

                case WRITE:
                    return "GENERIC_WRITE";

                case TRIGGER:
                    return "TRIGGER_EVENT";

                default:
                    throw new InternalVmoException(string.Format(VideoOS.Management.Client.Properties.Resources.InvalidArgumentValue, "value", value));
            }
        }

    }
}
