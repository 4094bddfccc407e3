using System;
using System.Globalization;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class representing set of metadata-device-related permissions. 
    /// This class is used to grant or deny permissions.
    /// </summary>
    public sealed class MetadataDevicePermissionSet : PermissionSetBase, System.IEquatable<MetadataDevicePermissionSet>
    {
        /// <summary>
        /// Switch cases need compile-time constants, so each enum member is cast to int here; these
        /// values double as indexes into PermissionStorage.
        /// </summary>
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueRead = (int) MetadataDevicePermissionSetValue.Read;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueEdit = (int) MetadataDevicePermissionSetValue.Edit;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueLive = (int) MetadataDevicePermissionSetValue.ViewLive;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumViewRestrictedLive = (int)MetadataDevicePermissionSetValue.ViewRestrictedLive;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValuePlayback = (int) MetadataDevicePermissionSetValue.Playback;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValuePlaybackRestrictedMedia = (int)MetadataDevicePermissionSetValue.PlaybackRestrictedMedia;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueReadRemoteRecordings = (int)MetadataDevicePermissionSetValue.ReadRemoteRecordings;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueReadSequences = (int)MetadataDevicePermissionSetValue.ReadSequences;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueExport = (int) MetadataDevicePermissionSetValue.Export;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueCreateEvidenceLock = (int)MetadataDevicePermissionSetValue.CreateEvidenceLock;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueReadEvidenceLock = (int)MetadataDevicePermissionSetValue.ReadEvidenceLock;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueDeleteEvidenceLock = (int)MetadataDevicePermissionSetValue.DeleteEvidenceLock;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueCreateRestrictedMedia = (int)MetadataDevicePermissionSetValue.CreateRestrictedMedia;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueReadRestrictedMedia = (int)MetadataDevicePermissionSetValue.ReadRestrictedMedia;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueDeleteRestrictedMedia = (int)MetadataDevicePermissionSetValue.DeleteRestrictedMedia;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueStartManualRecording = (int)MetadataDevicePermissionSetValue.StartManualRecording;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueStopManualRecording = (int)MetadataDevicePermissionSetValue.StopManualRecording;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueDeleteRecordings = (int) MetadataDevicePermissionSetValue.DeleteRecordings;
        private const int  /* enum MetadataDevicePermissionSetValue */ EnumValueAdministrateSecurity = (int)MetadataDevicePermissionSetValue.AdministrateSecurity;

        /// <summary>
        /// Action identifiers exchanged with the server; CreateFromActionId and both enum-to-string
        /// methods must map them the same way, or a set will not survive a round trip.
        /// </summary>
        private const string StringEnumRead = "GENERIC_READ";
        private const string StringEnumEdit = "GENERIC_WRITE";
        private const string StringEnumLive = "LIVE";
        private const string StringEnumViewRestrictedLive = "VIEW_RESTRICTED_LIVE";
        private const string StringEnumPlayback = "PLAYBACK";
        private const string StringEnumPlaybackRestrictedMedia = "PLAYBACK_RESTRICTED_RECORDINGS";
        private const string StringReadRemoteRecordings = "READ_REMOTE_RECORDINGS";
        private const string StringEnumReadSequences = "READ_SEQUENCES";
        private const string StringEnumExport = "EXPORT";
        private const string StringEnumCreateEvidenceLock = "CREATE_EVIDENCE_LOCK";
        private const string StringEnumReadEvidenceLock = "READ_EVIDENCE_LOCK";
        private const string StringEnumDeleteEvidenceLock = "DELETE_EVIDENCE_LOCK";
        private const string StringEnumCreateRestrictedMedia = "CREATE_RESTRICTIONS";
        private const string StringEnumReadRestrictedMedia = "READ_RESTRICTIONS";
        private const string StringEnumDeleteRestrictedMedia = "DELETE_RESTRICTIONS";
        private const string StringEnumStartManualRecording = "START_MANUAL_RECORDING";
        private const string StringEnumStopManualRecording = "STOP_MANUAL_RECORDING";
        private const string StringEnumDeleteRecordings = "DELETE_RECORDINGS";
        private const string StringEnumAdministrateSecurity = "ADMIN_SECURITY";

        #region Get properties
        /// <summary>
        /// Gets a value indicating whether one or more users has permission to read the configuration.
        /// </summary>
        public bool Read { get { return PermissionStorage[EnumValueRead]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users has administrators permission and can edit the configuration.
        /// </summary>
        public bool Edit { get { return PermissionStorage[EnumValueEdit]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can play uack live video.
        /// </summary>
        public bool Live { get { return PermissionStorage[EnumValueLive]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can view restricted live video.
        /// </summary>
        public bool ViewRestrictedLive { get { return PermissionStorage[EnumViewRestrictedLive]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can play back recordings from the camera.
        /// </summary>
        public bool Playback { get { return PermissionStorage[EnumValuePlayback]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can play back recordings that have restricted media associated with them.
        /// </summary>
        public bool PlaybackRestrictedMedia { get { return PermissionStorage[EnumValuePlaybackRestrictedMedia]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can read the remote recordings of this camera.
        /// </summary>
        public bool ReadRemoteRecordings { get { return PermissionStorage[EnumValueReadRemoteRecordings]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can read sequence information from the MeltaLio Smart Client.
        /// </summary>
        public bool ReadSequences { get { return PermissionStorage[EnumValueReadSequences]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can export data from the camera.
        /// </summary>
        public bool Export { get { return PermissionStorage[EnumValueExport]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can create new evidence locks
        /// </summary>
        public bool CreateEvidenceLock { get { return PermissionStorage[EnumValueCreateEvidenceLock]; } }

        /// <summary>
        /// If false, evidence locks will not be listed in the client
        /// </summary>
        public bool ReadEvidenceLock { get { return PermissionStorage[EnumValueReadEvidenceLock]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can delete evidence locks from the MeltaLio Smart Client.
        /// </summary>
        public bool DeleteEvidenceLock { get { return PermissionStorage[EnumValueDeleteEvidenceLock]; } }

        /// <summary>
        /// Gets a value indicating whether one or more can apply restricted media for a bookmark
        /// </summary>
        public bool CreateRestrictedMedia { get { return PermissionStorage[EnumValueCreateRestrictedMedia]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can view restricted media on bookmarks
        /// </summary>
        public bool ReadRestrictedMedia { get { return PermissionStorage[EnumValueReadRestrictedMedia]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can remove restricted media from bookmarks
        /// </summary>
        public bool DeleteRestrictedMedia { get { return PermissionStorage[EnumValueDeleteRestrictedMedia]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can start manual recordings
        /// </summary>
        public bool StartManualRecording { get { return PermissionStorage[EnumValueStartManualRecording]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can stop manual recordings
        /// </summary>
        public bool StopManualRecording { get { return PermissionStorage[EnumValueStopManualRecording]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can delete one or more recordings.
        /// </summary>
        public bool DeleteRecordings { get { return PermissionStorage[EnumValueDeleteRecordings]; } }

        /// <summary>
        /// Gets a value indicating whether one or more users can administrate the settings in the Administrate Device Security section for this camera.
        /// </summary>
        public bool AdministrateSecurity { get { return PermissionStorage[EnumValueAdministrateSecurity]; } }
        #endregion

        /// <summary>
        /// Gets the number of permissions held by the set.
        /// </summary>
        protected override int NumberOfElements { get { return 19; } }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataDevicePermissionSet"/> class.
        /// All permissions are turned off (denied).
        /// </summary>
        public MetadataDevicePermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataDevicePermissionSet"/> class.
        /// </summary>
        public MetadataDevicePermissionSet(MetadataDevicePermission permission)
        {
            // Starts from an empty set, so the new set holds exactly this one permission.
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataDevicePermissionSet"/> class.
        /// </summary>
        public MetadataDevicePermissionSet(MetadataDevicePermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Adding permissions for given metadata device permissions.
        /// </summary>
        public MetadataDevicePermissionSet Add(MetadataDevicePermission permission)
        {
            // Changes this set and returns the same instance for chaining, unlike the + operator,
            // which leaves its operands untouched.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Set permission bit to on to given metadata device permission.
        /// </summary>
        internal void SetBit(MetadataDevicePermission permission)
        {
            // The enum value is used directly as the storage index, so every value must be below
            // NumberOfElements (19).
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Set permission bit to off to given metadata device permission.
        /// </summary>
        internal void ResetBit(MetadataDevicePermission permission)
        {
            // Clearing a bit that is already off leaves the set unchanged.
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>  
        /// Create PermissionSet for given server version with supported permissions.
        /// If version less than the lowests version it create PermissionSet without supported permissions.
        /// If version greater than the max one it create PermissionSet with all supported permissions.
        /// </summary>
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with permissions for given version
        /// </returns>
        /// <param name="version">
        /// An instance of <see cref="ServerVersion"/>. 
        /// </param>
        public static MetadataDevicePermissionSet  SupportedPermissions(ServerVersion version)
        {
            // Versions below v10_1 get this empty set, meaning no permission is supported.
            MetadataDevicePermissionSet permissionSet = new MetadataDevicePermissionSet();
                        
            // Every metadata permission arrives in the same version, so the set is either empty or
            // holds all 19 bits.
            if (version >= ServerVersions.v10_1)
            {
                permissionSet.SetBit(MetadataDevicePermission.Read);
                permissionSet.SetBit(MetadataDevicePermission.Edit);
                permissionSet.SetBit(MetadataDevicePermission.Live);
                permissionSet.SetBit(MetadataDevicePermission.ViewRestrictedLive);
                permissionSet.SetBit(MetadataDevicePermission.Playback);
                permissionSet.SetBit(MetadataDevicePermission.PlaybackRestrictedMedia);
                permissionSet.SetBit(MetadataDevicePermission.ReadRemoteRecordings);
                permissionSet.SetBit(MetadataDevicePermission.ReadSequences);
                permissionSet.SetBit(MetadataDevicePermission.Export);
                permissionSet.SetBit(MetadataDevicePermission.CreateEvidenceLock);
                permissionSet.SetBit(MetadataDevicePermission.ReadEvidenceLock);
                permissionSet.SetBit(MetadataDevicePermission.DeleteEvidenceLock);
                permissionSet.SetBit(MetadataDevicePermission.CreateRestrictedMedia);
                permissionSet.SetBit(MetadataDevicePermission.ReadRestrictedMedia);
                permissionSet.SetBit(MetadataDevicePermission.DeleteRestrictedMedia);
                permissionSet.SetBit(MetadataDevicePermission.StartManualRecording);
                permissionSet.SetBit(MetadataDevicePermission.StopManualRecording);
                permissionSet.SetBit(MetadataDevicePermission.DeleteRecordings);
                permissionSet.SetBit(MetadataDevicePermission.AdministrateSecurity);
            }
            // A new set each call; callers may change it without affecting later calls.
            return permissionSet;
        }
        #endregion
        #region Operations
        /// <summary>
        /// Adds the set of permissions to another set of permissions. 
        /// </summary> 
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with added permissions for given <see cref="MetadataDevicePermission"/>.
        /// </returns>
        /// <param name="permissionSetLeft">
        /// An instance of <see cref="MetadataDevicePermissionSet"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet Add(MetadataDevicePermissionSet permissionSetLeft, MetadataDevicePermission permissionRight)
        {
            // Named form of + for languages without operator overloading.
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Adds the set of permissions to another set of permissions. 
        /// </summary> 
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with added permissions for given <see cref="MetadataDevicePermission"/>.
        /// </returns>
        /// <param name="permissionSetLeft">
        /// An instance of <see cref="MetadataDevicePermissionSet"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet operator +(MetadataDevicePermissionSet permissionSetLeft, MetadataDevicePermission permissionRight)
        {
            // Copies the left set first so the operand is never changed; the result is always a
            // new instance.
            MetadataDevicePermissionSet result = new MetadataDevicePermissionSet(permissionSetLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary> 
        /// Subtract the set of permissions to another set of permissions. 
        /// </summary>
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with subtracted permissions for given <see cref="MetadataDevicePermission"/>.
        /// </returns>
        /// <param name="permissionSetLeft">
        /// An instance of <see cref="MetadataDevicePermissionSet"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet Subtract(MetadataDevicePermissionSet permissionSetLeft, MetadataDevicePermission permissionRight)
        {
            // Named form of - for languages without operator overloading.
            return permissionSetLeft - permissionRight;
        }

        /// <summary> 
        /// Subtract the set of permissions to another set of permissions. 
        /// </summary>
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with subtracted permissions for given <see cref="MetadataDevicePermission"/>.
        /// </returns>
        /// <param name="permissionSetLeft">
        /// An instance of <see cref="MetadataDevicePermissionSet"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet operator -(MetadataDevicePermissionSet permissionSetLeft, MetadataDevicePermission permissionRight)
        {
            // Removing a permission the set does not hold still returns an equal copy rather than
            // failing.
            MetadataDevicePermissionSet result = new MetadataDevicePermissionSet(permissionSetLeft);
            result.ResetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Returns an indication whether two specified instances of <see cref="MetadataDevicePermissionSet"/> class
        /// represent the same set of permissions.
        /// </summary>
        /// <returns>true if permissionSetLeft and permissionSetRight represent the same set of permissions; otherwise, false.</returns>
        /// <param name="permissionSetLeft">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        /// <param name="permissionSetRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static bool Equals(MetadataDevicePermissionSet permissionSetLeft, MetadataDevicePermissionSet permissionSetRight)
        {
            // Goes through == so both nulls compare equal and a single null compares unequal.
            return permissionSetLeft == permissionSetRight;
        }

        /// <summary>
        /// Determines whether two specified instances of <see cref="MetadataDevicePermissionSet"/> class
        /// represent the same types of permission.
        /// </summary>
        public static bool operator ==(MetadataDevicePermissionSet permissionSetLeft, MetadataDevicePermissionSet permissionSetRight)
        {
            // object.Equals handles nulls and then calls the instance Equals(object), so the
            // operator does not recurse.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Determines whether two specified instances of <see cref="MetadataDevicePermissionSet"/> class
        /// do not represent the same types of permission.
        /// </summary>
        public static bool operator !=(MetadataDevicePermissionSet permissionSetLeft, MetadataDevicePermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }
        #endregion

        /// <summary>
        /// Returns true if other's value matches the called instance's value
        /// </summary>
        /// <returns>Returns true if other's value matches the called instance's value.</returns> 
        public bool Equals(MetadataDevicePermissionSet other)
        {
            // Compares the stored permission bits in the base class; this must stay consistent
            // with GetHashCode.
            return base.Equals(other);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public sealed /* don't override */ override bool Equals(object obj)
        {
            // Any other type, including a single MetadataDevicePermission, is not equal even if it
            // holds the same bit.
            var permission = obj as MetadataDevicePermissionSet;
            if ((object)permission == null)
                return false;
            return Equals(permission);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Delegates to the base so that sets equal under base.Equals hash alike.
            return base.GetHashCode();
        }

        /// <summary>  
        /// Converts enum with value of metadata device permission to string.
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            // Used by the base class to turn a storage index into an action identifier; an index
            // without a case throws rather than being skipped.
            switch (value)
            {
            case EnumValueRead:
                return StringEnumRead;
            case EnumValueEdit:
                return StringEnumEdit;
            case EnumValueLive:
                return StringEnumLive;
            case EnumViewRestrictedLive:
                return StringEnumViewRestrictedLive;
            case EnumValuePlayback:
                return StringEnumPlayback;
            case EnumValuePlaybackRestrictedMedia:
                return StringEnumPlaybackRestrictedMedia;
            case EnumValueReadRemoteRecordings:
                return StringReadRemoteRecordings;
            case EnumValueReadSequences:
                return StringEnumReadSequences;
            case EnumValueExport:
                return StringEnumExport;
            case EnumValueCreateEvidenceLock:
                return StringEnumCreateEvidenceLock;
            case EnumValueReadEvidenceLock:
                return StringEnumReadEvidenceLock;
            case EnumValueDeleteEvidenceLock:
                return StringEnumDeleteEvidenceLock;
            case EnumValueCreateRestrictedMedia:
                return StringEnumCreateRestrictedMedia;
            case EnumValueReadRestrictedMedia:
                return StringEnumReadRestrictedMedia;
            case EnumValueDeleteRestrictedMedia:
                return StringEnumDeleteRestrictedMedia;
            case EnumValueStartManualRecording:
                return StringEnumStartManualRecording;
            case EnumValueStopManualRecording:
                return StringEnumStopManualRecording;
            case EnumValueDeleteRecordings:
                return StringEnumDeleteRecordings;
            case EnumValueAdministrateSecurity:
                return StringEnumAdministrateSecurity;
            default:
                // An index outside the 19 known values throws InternalVmoException.
                throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Converts actionId to permission
        /// </summary>
        internal static MetadataDevicePermission CreateFromActionId(string actionId)
        {
            // Checked first because switching on a null string would fall to default and report a
            // misleading invalid value.
            if (actionId == null)
                throw new System.ArgumentNullException("actionId");

            // Matching is exact and case-sensitive; an unknown identifier throws, so a server
            // sending a newer identifier makes the whole conversion fail.
            switch (actionId)
            {
                case StringEnumRead:                    return new MetadataDevicePermission (MetadataDevicePermissionSetValue.Read);
                case StringEnumEdit:                    return new MetadataDevicePermission(MetadataDevicePermissionSetValue.Edit);
                case StringEnumLive:                    return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ViewLive);
                case StringEnumViewRestrictedLive:      return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ViewRestrictedLive);
                case StringEnumPlayback:                return new MetadataDevicePermission(MetadataDevicePermissionSetValue.Playback);
                case StringEnumPlaybackRestrictedMedia: return new MetadataDevicePermission(MetadataDevicePermissionSetValue.PlaybackRestrictedMedia);
                case StringReadRemoteRecordings:        return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadRemoteRecordings);
                case StringEnumReadSequences:           return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadSequences);
                case StringEnumExport:                  return new MetadataDevicePermission(MetadataDevicePermissionSetValue.Export);
                case StringEnumCreateEvidenceLock:      return new MetadataDevicePermission(MetadataDevicePermissionSetValue.CreateEvidenceLock);
                case StringEnumReadEvidenceLock:        return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadEvidenceLock);
                case StringEnumDeleteEvidenceLock:      return new MetadataDevicePermission(MetadataDevicePermissionSetValue.DeleteEvidenceLock);
                case StringEnumCreateRestrictedMedia:   return new MetadataDevicePermission(MetadataDevicePermissionSetValue.CreateRestrictedMedia);
                case StringEnumReadRestrictedMedia:     return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadRestrictedMedia);
                case StringEnumDeleteRestrictedMedia:   return new MetadataDevicePermission(MetadataDevicePermissionSetValue.DeleteRestrictedMedia);
                case StringEnumStartManualRecording:    return new MetadataDevicePermission(MetadataDevicePermissionSetValue.StartManualRecording);
                case StringEnumStopManualRecording:     return new MetadataDevicePermission(MetadataDevicePermissionSetValue.StopManualRecording);
                case StringEnumDeleteRecordings:        return new MetadataDevicePermission(MetadataDevicePermissionSetValue.DeleteRecordings);
                case StringEnumAdministrateSecurity:    return new MetadataDevicePermission(MetadataDevicePermissionSetValue.AdministrateSecurity);
                default: throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// Create MetadataDevicePermissionSet from array of action ids
        /// </summary>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            // An empty array gives an empty set; duplicate identifiers only switch the same bit on
            // again.
            MetadataDevicePermissionSet permissionSet = new MetadataDevicePermissionSet();

            foreach (string actionId in actionIdArray)
            {
                // A null element throws ArgumentNullException and an unknown one throws
                // InternalVmoException, so the whole array is rejected without a partial set.
                MetadataDevicePermission newPermission = CreateFromActionId(actionId);
                // += creates a new set on each step; the result is the same as setting each bit in
                // place.
                permissionSet += newPermission;
            }
            return permissionSet;
        }

        /// <summary>
        /// Inverse of CreateFromActionId; both switches must list the same pairs for identifiers to
        /// round-trip.
        /// </summary>
        internal static string PermissionEnumToActionId(MetadataDevicePermissionSetValue value)
        {
            switch (value)
            {
                case MetadataDevicePermissionSetValue.Read:                    return StringEnumRead;
                case MetadataDevicePermissionSetValue.Edit:                    return StringEnumEdit;
                case MetadataDevicePermissionSetValue.ViewLive:                return StringEnumLive;
                case MetadataDevicePermissionSetValue.ViewRestrictedLive:      return StringEnumViewRestrictedLive;
                case MetadataDevicePermissionSetValue.Playback:                return StringEnumPlayback;
                case MetadataDevicePermissionSetValue.PlaybackRestrictedMedia: return StringEnumPlaybackRestrictedMedia;
                case MetadataDevicePermissionSetValue.ReadRemoteRecordings:    return StringReadRemoteRecordings;
                case MetadataDevicePermissionSetValue.ReadSequences:           return StringEnumReadSequences;
                case MetadataDevicePermissionSetValue.Export:                  return StringEnumExport;
                case MetadataDevicePermissionSetValue.CreateEvidenceLock:      return StringEnumCreateEvidenceLock;
                case MetadataDevicePermissionSetValue.ReadEvidenceLock:        return StringEnumReadEvidenceLock;
                case MetadataDevicePermissionSetValue.DeleteEvidenceLock:      return StringEnumDeleteEvidenceLock;
                case MetadataDevicePermissionSetValue.CreateRestrictedMedia:   return StringEnumCreateRestrictedMedia;
                case MetadataDevicePermissionSetValue.ReadRestrictedMedia:     return StringEnumReadRestrictedMedia;
                case MetadataDevicePermissionSetValue.DeleteRestrictedMedia:   return StringEnumDeleteRestrictedMedia;
                case MetadataDevicePermissionSetValue.StartManualRecording:    return StringEnumStartManualRecording;
                case MetadataDevicePermissionSetValue.StopManualRecording:     return StringEnumStopManualRecording;
                case MetadataDevicePermissionSetValue.DeleteRecordings:        return StringEnumDeleteRecordings;
                case MetadataDevicePermissionSetValue.AdministrateSecurity:    return StringEnumAdministrateSecurity;
                // An enum value cast from an out-of-range integer reaches this branch and throws.
                default: throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }
    }
}
