/*
 * Holds which of the five recording server permissions are granted, one storage slot per
 * RecordingServerPermissionSetValue, and translates between those slots and the action id strings
 * the server uses. Sets are built from single permissions, grown in place with Add, or derived
 * with the + and - operators, which work on a new set built from the left operand.
 * CreateFromActionId turns the server's list of action ids into a set, using the single-id
 * overload for each entry, while PermissionEnumToString gives the id for a slot. Equality and
 * hashing come from PermissionSetBase.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Management.Client
{
    public sealed class RecordingServerPermissionSet : PermissionSetBase, IEquatable<RecordingServerPermissionSet>
    {
        #region public properties
        /// <summary>
        /// Determines whether the read permission is set.
        /// </summary>
        public bool Read
        {
            get { return this.PermissionStorage[(int)RecordingServerPermissionSetValue.Read]; }
        }

        /// <summary>
        /// Determines whether the write permission is set.
        /// </summary>
        public bool Write
        {
            get { return this.PermissionStorage[(int)RecordingServerPermissionSetValue.Write]; }
        }

        /// <summary>
        /// Determines whether the add device permission is set.
        /// </summary>
        public bool AddDevice
        {
            get { return this.PermissionStorage[(int)RecordingServerPermissionSetValue.AddHardware]; }
        }

        /// <summary>
        /// Determines whether the create storage permission is set.
        /// </summary>
        public bool CreateStorage
        {
            get { return this.PermissionStorage[(int)RecordingServerPermissionSetValue.CreateStorage]; }
        }

        /// <summary>
        /// Determines whether the create archive permission is set.
        /// </summary>
        public bool CreateArchive
        {
            get { return this.PermissionStorage[(int)RecordingServerPermissionSetValue.CreateArchive]; }
        }

        /// <summary>
        /// Number of elements in the enum collection.
        /// </summary>
        protected override int NumberOfElements
        {
            // Must match the count of values handled in PermissionEnumToString and
            // CreateFromActionId; adding a permission means changing all three together with a new
            // getter.
            get { return 5; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// RecordingServerPermissionSet instance with no bits set.
        /// </summary>
        public RecordingServerPermissionSet()
        {
        }

        /// <summary>
        /// RecordingServerPermissionSet instance with single bit for specified RecordingServerPermission set.
        /// </summary>
        /// <param name="permission">RecordingServerPermission to set in resulting instance.</param>
        public RecordingServerPermissionSet(RecordingServerPermission permission)
        {
            SetBit(permission);
        }

        /// <summary>
        /// RecordingServerPermissionSet instance with same permissions as specified instance.
        /// </summary>
        /// <param name="permissionSet">Permission set to copy.</param>
        public RecordingServerPermissionSet(RecordingServerPermissionSet permissionSet)
            : base(permissionSet)
        {
        }
        #endregion

        #region instance methods
        /// <summary>
        /// Set RecordingServerPermission type in object instance.
        /// </summary>
        public RecordingServerPermissionSet Add(RecordingServerPermission permission)
        {
            // Changes this set itself and returns it, so calls can be chained, e.g.
            // set.Add(Read).Add(Write); unlike the + operator, no new set is made.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Setting a bit that is already set changes nothing, which is why duplicate action ids
        /// give the same set.
        /// </summary>
        internal void SetBit(RecordingServerPermission permission)
        {
            this.PermissionStorage[(int)permission.Value] = true;
        }

        internal void ResetBit(RecordingServerPermission permission)
        {
            this.PermissionStorage[(int)permission.Value] = false;
        }
        #endregion

        #region static methods
        /// <summary>
        /// Marks every slot granted at once on a fresh set, so callers get a new instance on each
        /// read.
        /// </summary>
        internal static RecordingServerPermissionSet All
        {
            get
            {
                var rspSet = new RecordingServerPermissionSet();
                rspSet.PermissionStorage.SetAll(true);
                return rspSet;
            }
        }

        #endregion

        #region operators
        /// <summary>
        /// Sets the bit on a set built from the left operand and returns that new set; the right
        /// operand's bit is the only one added.
        /// </summary>
        public static RecordingServerPermissionSet operator + (RecordingServerPermissionSet permissionSetLeft, RecordingServerPermission permissionRight)
        {
            var permissionSet = new RecordingServerPermissionSet(permissionSetLeft);
            permissionSet.SetBit(permissionRight);
            return permissionSet;
        }

        /// <summary>
        /// Clears the bit on a set built from the left operand; removing a permission that was not
        /// set leaves the bits as they were.
        /// </summary>
        public static RecordingServerPermissionSet operator - (RecordingServerPermissionSet permissionSetLeft, RecordingServerPermission permissionRight)
        {
            var permissionSet = new RecordingServerPermissionSet(permissionSetLeft);
            permissionSet.ResetBit(permissionRight);
            return permissionSet;
        }
        #endregion

        #region Equals, GetHashCode and Equality/Inequality operators
        /// <summary>
        /// object.Equals treats two nulls as equal and one null as unequal before reaching the
        /// Equals(object) override, so comparing with null never throws.
        /// </summary>
        public static bool operator == (RecordingServerPermissionSet permissionSetLeft, RecordingServerPermissionSet permissionSetRight)
        {
            return Equals(permissionSetLeft, permissionSetRight);
        }

        public static bool operator != (RecordingServerPermissionSet permissionSetLeft, RecordingServerPermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        public bool Equals(RecordingServerPermissionSet other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Rejects null and objects of any other type, then defers to the typed Equals.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            RecordingServerPermissionSet recordingServerPermissionSet = obj as RecordingServerPermissionSet;
            if (ReferenceEquals(recordingServerPermissionSet, null))
                return false;
            return Equals(recordingServerPermissionSet);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Maps a storage slot to the server's action id, e.g. the slot of AddHardware gives
        /// "ADD_HARDWARE"; any slot outside the five cases throws InternalVmoException.
        /// CreateFromActionId below is the reverse mapping, so the strings in the two switches must
        /// stay identical.
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                case (int)RecordingServerPermissionSetValue.Read:
                    return "GENERIC_READ";
                case (int)RecordingServerPermissionSetValue.Write:
                    return "GENERIC_WRITE";
                case (int)RecordingServerPermissionSetValue.AddHardware:
                    return "ADD_HARDWARE";
                case (int)RecordingServerPermissionSetValue.CreateStorage:
                    return "CREATE_STORAGE";
                case (int)RecordingServerPermissionSetValue.CreateArchive:
                    return "CREATE_ARCHIVE";
                default:
                    throw new InternalVmoException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidArgumentValue, "value", value));
            }
        }
        #endregion

        #region static methods to get permission sets for specified actions
        /// <summary>
        /// Turns one server action id into a single permission; the match is exact and
        /// case-sensitive, so "generic_read" is not accepted and throws InternalVmoException like
        /// any unknown id.
        /// </summary>
        internal static RecordingServerPermission CreateFromActionId(string actionId)
        {
            switch (actionId)
            {
                case "GENERIC_READ": return new RecordingServerPermission(RecordingServerPermissionSetValue.Read);
                case "GENERIC_WRITE": return new RecordingServerPermission(RecordingServerPermissionSetValue.Write);
                case "ADD_HARDWARE": return new RecordingServerPermission(RecordingServerPermissionSetValue.AddHardware);
                case "CREATE_STORAGE": return new RecordingServerPermission(RecordingServerPermissionSetValue.CreateStorage);
                case "CREATE_ARCHIVE": return new RecordingServerPermission(RecordingServerPermissionSetValue.CreateArchive);
                default: throw new InternalVmoException(string.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Folds each action id into the set through +=, which replaces permissionSet with a new
        /// set per entry. For ["GENERIC_READ", "CREATE_STORAGE"] the result has Read and
        /// CreateStorage set; an empty array gives an empty set, and one unknown id aborts the
        /// whole call with an exception.
        /// </summary>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            RecordingServerPermissionSet permissionSet = new RecordingServerPermissionSet();
            foreach (string actionId in actionIdArray)
            {
                RecordingServerPermission permission = CreateFromActionId(actionId);
                permissionSet += permission;
            }
            return permissionSet;
        }
        #endregion
    }
}
