using System;
using System.Globalization;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A bit mask used as a bit container to add one or several permissions
    /// </summary>
    public sealed class MicrophoneDevicePermissionSet : PermissionSetBase,
                                                      IEquatable<MicrophoneDevicePermissionSet>
    {
        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.Read"/> permission
        /// </summary>
        public bool Read
        {
            // Each property reads the storage slot whose index is the enum value, so the enum
            // order fixes where every permission lives; reordering the enum moves which bit each
            // property reports.
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.Read]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.Edit"/> permission
        /// </summary>
        public bool Edit
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.Edit]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.Listen"/> permission
        /// </summary>
        public bool Listen
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.Listen]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.ListenRestricted"/> permission
        /// </summary>
        public bool ListenRestricted
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.ListenRestricted]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.Playback"/> permission
        /// </summary>
        public bool Playback
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.Playback]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.PlaybackRestrictedMedia"/> permission
        /// </summary>
        public bool PlaybackRestrictedMedia
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.PlaybackRestrictedMedia]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.ReadRemoteRecordings"/> permission
        /// </summary>
        public bool ReadRemoteRecordings
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.ReadRemoteRecordings]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.ReadSequences"/> permission
        /// </summary>
        public bool ReadSequences
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.ReadSequences]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.Export"/> permission
        /// </summary>
        public bool Export
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.Export]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.CreateBookmarks"/> permission
        /// </summary>
        public bool CreateBookmark
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.CreateBookmarks]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.ReadBookmarks"/> permission
        /// </summary>
        public bool ReadBookmark
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.ReadBookmarks]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.EditBookmarks"/> permission
        /// </summary>
        public bool EditBookmark
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.EditBookmarks]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.DeleteBookmarks"/> permission
        /// </summary>
        public bool DeleteBookmark
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.DeleteBookmarks]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.CreateEvidenceLock"/> permission
        /// </summary>
        public bool CreateEvidenceLock
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.CreateEvidenceLock]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.ReadEvidenceLock"/> permission
        /// </summary>
        public bool ReadEvidenceLock
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.ReadEvidenceLock]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.DeleteEvidenceLock"/> permission
        /// </summary>
        public bool DeleteEvidenceLock
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.DeleteEvidenceLock]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.CreateRestrictedMedia"/> permission
        /// </summary>
        public bool CreateRestrictedMedia
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.CreateRestrictedMedia]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.ReadRestrictedMedia"/> permission
        /// </summary>
        public bool ReadRestrictedMedia
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.ReadRestrictedMedia]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.DeleteRestrictedMedia"/> permission
        /// </summary>
        public bool DeleteRestrictedMedia
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.DeleteRestrictedMedia]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.StartManualRecording"/> permission
        /// </summary>
        public bool StartManualRecording
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.StartManualRecording]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.StopManualRecording"/> permission
        /// </summary>
        public bool StopManualRecording
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.StopManualRecording]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.DeleteRecordings"/> permission
        /// </summary>
        public bool DeleteRecordings
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.DeleteRecordings]; }
        }

        /// <summary>
        /// Gets the status of the <see cref="MicrophoneDevicePermission.AdministrateSecurity"/> permission
        /// </summary>
        public bool AdministrateSecurity
        {
            get { return PermissionStorage[(int)MicrophoneDevicePermissionSetValue.AdministrateSecurity]; }
        }

        /// <summary>
        /// The storage size comes from the NumberOfElements member, so it must stay last in the
        /// enum; any permission placed after it would index past the end of the storage.
        /// </summary>
        protected override int NumberOfElements => (int)MicrophoneDevicePermissionSetValue.NumberOfElements;

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrophoneDevicePermissionSet"/> class
        /// </summary>
        public MicrophoneDevicePermissionSet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrophoneDevicePermissionSet"/> class
        /// with the specified permission
        /// </summary>
        /// <param name="permission">The specified permission</param>
        public MicrophoneDevicePermissionSet(MicrophoneDevicePermission permission)
        {
            // The permission's Value is cast straight to an index, so a permission whose value is
            // at or beyond NumberOfElements would fall outside the storage.
            SetBit(permission);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MicrophoneDevicePermissionSet"/> class
        /// with the specified permission
        /// </summary>
        /// <param name="permissionSet">The specified permissions</param>
        public MicrophoneDevicePermissionSet(MicrophoneDevicePermissionSet permissionSet) : base(permissionSet)
        {
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permission">Specified permission</param>
        /// <returns>Permission set with the added permission</returns>
        /// <remarks>Note: This method modifies the instance</remarks>
        public MicrophoneDevicePermissionSet Add(MicrophoneDevicePermission permission)
        {
            // This instance method changes the set in place and returns the same object for
            // chaining, unlike the operators, which copy the set first.
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Sets the specified permission bit
        /// </summary>
        /// <param name="permission">Permission to set</param>
        /// <remarks>Note: This method modifies the instance</remarks>
        internal void SetBit(MicrophoneDevicePermission permission)
        {
            // Setting a bit that is already set changes nothing, so adding a duplicate permission
            // is harmless.
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Resets the specified permission bit
        /// </summary>
        /// <param name="permission">Permission to reset</param>
        /// <remarks>This method modifies the underlying units</remarks>
        internal void ResetBit(MicrophoneDevicePermission permission)
        {
            // Clearing a bit that was never set changes nothing, so removing an absent permission
            // leaves the set as it was.
            PermissionStorage[(int) permission.Value] = false;
        }
        
        /// <summary>
        ///     Get all permissions supported by specific version
        /// </summary>
        public static MicrophoneDevicePermissionSet SupportedPermissions(ServerVersion version)
        {
            // An older server gets an empty set, not null, so callers can always test the result's
            // properties.
            var supportedPermissions = new MicrophoneDevicePermissionSet();

            // Every microphone permission arrives together at this version; a permission added
            // later needs its own version check here, or older servers will be told they support
            // it.
            if (version >= ServerVersions.v10_1)
            {
                supportedPermissions.SetBit(MicrophoneDevicePermission.Read);
                supportedPermissions.SetBit(MicrophoneDevicePermission.Edit);
                supportedPermissions.SetBit(MicrophoneDevicePermission.Listen);
                supportedPermissions.SetBit(MicrophoneDevicePermission.ListenRestricted);
                supportedPermissions.SetBit(MicrophoneDevicePermission.Playback);
                supportedPermissions.SetBit(MicrophoneDevicePermission.PlaybackRestrictedMedia);
                supportedPermissions.SetBit(MicrophoneDevicePermission.ReadRemoteRecordings);
                supportedPermissions.SetBit(MicrophoneDevicePermission.ReadSequences);
                supportedPermissions.SetBit(MicrophoneDevicePermission.Export);
                supportedPermissions.SetBit(MicrophoneDevicePermission.CreateBookmarks);
                supportedPermissions.SetBit(MicrophoneDevicePermission.ReadBookmarks);
                supportedPermissions.SetBit(MicrophoneDevicePermission.EditBookmarks);
                supportedPermissions.SetBit(MicrophoneDevicePermission.DeleteBookmarks);
                supportedPermissions.SetBit(MicrophoneDevicePermission.CreateEvidenceLock);
                supportedPermissions.SetBit(MicrophoneDevicePermission.ReadEvidenceLock);
                supportedPermissions.SetBit(MicrophoneDevicePermission.DeleteEvidenceLock);
                supportedPermissions.SetBit(MicrophoneDevicePermission.CreateRestrictedMedia);
                supportedPermissions.SetBit(MicrophoneDevicePermission.ReadRestrictedMedia);
                supportedPermissions.SetBit(MicrophoneDevicePermission.DeleteRestrictedMedia);
                supportedPermissions.SetBit(MicrophoneDevicePermission.StartManualRecording);
                supportedPermissions.SetBit(MicrophoneDevicePermission.StopManualRecording);
                supportedPermissions.SetBit(MicrophoneDevicePermission.DeleteRecordings);
                supportedPermissions.SetBit(MicrophoneDevicePermission.AdministrateSecurity);
            }
            
            return supportedPermissions;
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static MicrophoneDevicePermissionSet Add(MicrophoneDevicePermissionSet permissionSetLeft, MicrophoneDevicePermission permissionRight)
        {
            // The left set is copied before the bit is set, so this never changes the caller's
            // set.
            return permissionSetLeft + permissionRight; // Uses overloaded operator
        }
        
        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static MicrophoneDevicePermissionSet operator +(MicrophoneDevicePermissionSet permissionSetLeft, MicrophoneDevicePermission permissionRight)
        {
            // Copying first keeps the operator free of side effects; code that writes set +=
            // permission then rebinds the variable to a new set, and other references to the old
            // set are not touched.
            var microphoneDevicePermissions = new MicrophoneDevicePermissionSet(permissionSetLeft);
            microphoneDevicePermissions.SetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Removes a specified permission from a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the removed permission</returns>
        public static MicrophoneDevicePermissionSet Subtract(MicrophoneDevicePermissionSet permissionSetLeft, MicrophoneDevicePermission permissionRight)
        {
            return permissionSetLeft - permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Removes a specified permission from a permission set.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the removed permission</returns>
        public static MicrophoneDevicePermissionSet operator -(MicrophoneDevicePermissionSet permissionSetLeft, MicrophoneDevicePermission permissionRight)
        {
            // As with the addition operator, the caller's set is left unchanged and the result is
            // a new copy without the bit.
            var microphoneDevicePermissions = new MicrophoneDevicePermissionSet(permissionSetLeft);
            microphoneDevicePermissions.ResetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Determines whether two specified MicrophoneDevicePermissionSet instances are equal.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionSetRight">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public static bool Equals(MicrophoneDevicePermissionSet permissionSetLeft, MicrophoneDevicePermissionSet permissionSetRight)
        {
            return permissionSetLeft == permissionSetRight; // Uses overloaded operator
        }

        /// <summary>
        /// Determines whether two specified MicrophoneDevicePermissionSet instances are equal.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionSetRight">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public static bool operator ==(MicrophoneDevicePermissionSet permissionSetLeft, MicrophoneDevicePermissionSet permissionSetRight)
        {
            // object.Equals returns true for two nulls and false for one null before any
            // comparison runs, so == never throws on null operands.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Determines whether two specified MicrophoneDevicePermissionSet instances are equal.
        /// </summary>
        /// <param name="permissionSetLeft">Permission set</param>
        /// <param name="permissionSetRight">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public static bool operator !=(MicrophoneDevicePermissionSet permissionSetLeft, MicrophoneDevicePermissionSet permissionSetRight)
        {
            // Defined through == so that both operators always give opposite answers, null
            // included.
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the MicrophoneDevicePermissionSet instance.
        /// </summary>
        /// <param name="other">Permission set</param>
        /// <returns>true if permissionSetLeft and permissionSetRight are equal; otherwise, false.</returns>
        public bool Equals(MicrophoneDevicePermissionSet other)
        {
            // The bit-by-bit comparison lives in the base class; this overload only narrows the
            // parameter type.
            return base.Equals(other);
        }
        
        /// <summary>
        /// Determines whether the specified object is equal to the MicrophoneDevicePermissionSet instance.
        /// </summary>
        /// <param name="obj">An object to compare with this instance</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public sealed override bool Equals(object obj)
        {
            // An object of another type, including another device's permission set with the same
            // bits, never counts as equal here.
            var otherSet = obj as MicrophoneDevicePermissionSet;

            if (otherSet == null)
            {
                return false;
            }

            return this.Equals(otherSet);
        }

        /// <summary>
        /// Works as hash function for MicrophoneDevicePermissionSet objects
        /// </summary>
        /// <returns>A hash code for an MicrophoneDevicePermissionSet object</returns>
        public override int GetHashCode()
        {
            // The hash comes from the base class that also compares the bits, so equal sets give
            // equal hashes as long as both stay in the base.
            return base.GetHashCode();
        }

        /// <summary>
        /// This map must agree with CreateFromActionId and PermissionEnumToActionId; a permission
        /// added to the enum but left out here throws when a set containing it is turned into
        /// identifiers.
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                case (int)MicrophoneDevicePermissionSetValue.Read:
                    // Read and Edit use the generic identifiers that outputs and speakers also
                    // use, so the same string means a different enum per device type.
                    return "GENERIC_READ";
                case (int)MicrophoneDevicePermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case (int)MicrophoneDevicePermissionSetValue.Listen:
                    return "LISTEN";
                case (int)MicrophoneDevicePermissionSetValue.ListenRestricted:
                    return "LISTEN_RESTRICTED_LIVE";
                case (int)MicrophoneDevicePermissionSetValue.Playback:
                    return "PLAYBACK";
                case (int)MicrophoneDevicePermissionSetValue.PlaybackRestrictedMedia:
                    return "PLAYBACK_RESTRICTED_RECORDINGS";
                case (int)MicrophoneDevicePermissionSetValue.ReadRemoteRecordings:
                    return "READ_REMOTE_RECORDINGS";
                case (int)MicrophoneDevicePermissionSetValue.ReadSequences:
                    return "READ_SEQUENCES";
                case (int)MicrophoneDevicePermissionSetValue.Export:
                    return "EXPORT";
                case (int)MicrophoneDevicePermissionSetValue.CreateBookmarks:
                    return "CREATE_BOOKMARKS";
                case (int)MicrophoneDevicePermissionSetValue.ReadBookmarks:
                    return "READ_BOOKMARKS";
                case (int)MicrophoneDevicePermissionSetValue.EditBookmarks:
                    return "EDIT_BOOKMARKS";
                case (int)MicrophoneDevicePermissionSetValue.DeleteBookmarks:
                    return "DELETE_BOOKMARKS";
                case (int)MicrophoneDevicePermissionSetValue.CreateEvidenceLock:
                    return "CREATE_EVIDENCE_LOCK";
                case (int)MicrophoneDevicePermissionSetValue.ReadEvidenceLock:
                    return "READ_EVIDENCE_LOCK";
                case (int)MicrophoneDevicePermissionSetValue.DeleteEvidenceLock:
                    return "DELETE_EVIDENCE_LOCK";
                case (int)MicrophoneDevicePermissionSetValue.CreateRestrictedMedia:
                    return "CREATE_RESTRICTIONS";
                case (int)MicrophoneDevicePermissionSetValue.ReadRestrictedMedia:
                    return "READ_RESTRICTIONS";
                case (int)MicrophoneDevicePermissionSetValue.DeleteRestrictedMedia:
                    return "DELETE_RESTRICTIONS";
                case (int)MicrophoneDevicePermissionSetValue.StartManualRecording:
                    return "START_MANUAL_RECORDING";
                case (int)MicrophoneDevicePermissionSetValue.StopManualRecording:
                    return "STOP_MANUAL_RECORDING";
                case (int)MicrophoneDevicePermissionSetValue.DeleteRecordings:
                    return "DELETE_RECORDINGS";
                case (int)MicrophoneDevicePermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    // A slot index with no matching identifier is treated as an internal error
                    // rather than skipped, so no set is sent with a silently dropped permission.
                    throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Turns one server identifier into a permission; matching is exact and case-sensitive, as
        /// with any C# string switch.
        /// </summary>
        internal static MicrophoneDevicePermission CreateFromActionId(string actionId)
        {
            if (actionId == null)
            {
                // Null is rejected by name first, so it never reaches the switch and is reported
                // apart from an unknown identifier.
                throw new ArgumentNullException(nameof(actionId));
            }

            switch (actionId)
            {
                case "GENERIC_READ":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Edit);
                case "LISTEN":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Listen);
                case "LISTEN_RESTRICTED_LIVE":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ListenRestricted);
                case "PLAYBACK":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Playback);
                case "PLAYBACK_RESTRICTED_RECORDINGS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.PlaybackRestrictedMedia);
                case "READ_REMOTE_RECORDINGS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadRemoteRecordings);
                case "READ_SEQUENCES":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadSequences);
                case "EXPORT":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Export);
                case "CREATE_BOOKMARKS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.CreateBookmarks);
                case "READ_BOOKMARKS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadBookmarks);
                case "EDIT_BOOKMARKS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.EditBookmarks);
                case "DELETE_BOOKMARKS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteBookmarks);
                case "CREATE_EVIDENCE_LOCK":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.CreateEvidenceLock);
                case "READ_EVIDENCE_LOCK":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadEvidenceLock);
                case "DELETE_EVIDENCE_LOCK":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteEvidenceLock);
                case "CREATE_RESTRICTIONS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.CreateRestrictedMedia);
                case "READ_RESTRICTIONS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadRestrictedMedia);
                case "DELETE_RESTRICTIONS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteRestrictedMedia);
                case "START_MANUAL_RECORDING":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.StartManualRecording);
                case "STOP_MANUAL_RECORDING":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.StopManualRecording);
                case "DELETE_RECORDINGS":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteRecordings);
                case "ADMIN_SECURITY":
                    return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.AdministrateSecurity);
                default:
                    // An identifier with no entry here, even one the server sends, stops the whole
                    // conversion with an exception; nothing is ignored.
                    throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        /// <summary>
        /// An empty array gives an empty set; a repeated identifier only sets the same bit twice;
        /// one unknown identifier makes the whole call throw and no partial set comes back.
        /// </summary>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            MicrophoneDevicePermissionSet microphoneDevicePermissionSet = new MicrophoneDevicePermissionSet();
            foreach (var actionId in actionIdArray)
            {
                var microphoneDevicePermission = CreateFromActionId(actionId);
                // += makes a new set on each pass through the copying operator, so every
                // identifier costs a copy of the storage.
                microphoneDevicePermissionSet += microphoneDevicePermission;
            }
            return microphoneDevicePermissionSet;
        }

        /// <summary>
        /// This duplicates the string table in PermissionEnumToString but takes the typed enum; the
        /// two must be kept the same.
        /// </summary>
        internal static string PermissionEnumToActionId(MicrophoneDevicePermissionSetValue value)
        {
            switch (value)
            {
                case MicrophoneDevicePermissionSetValue.Read:
                    return "GENERIC_READ";
                case MicrophoneDevicePermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case MicrophoneDevicePermissionSetValue.Listen:
                    return "LISTEN";
                case MicrophoneDevicePermissionSetValue.ListenRestricted:
                    return "LISTEN_RESTRICTED_LIVE";
                case MicrophoneDevicePermissionSetValue.Playback:
                    return "PLAYBACK";
                case MicrophoneDevicePermissionSetValue.PlaybackRestrictedMedia:
                    return "PLAYBACK_RESTRICTED_RECORDINGS";
                case MicrophoneDevicePermissionSetValue.ReadRemoteRecordings:
                    return "READ_REMOTE_RECORDINGS";
                case MicrophoneDevicePermissionSetValue.ReadSequences:
                    return "READ_SEQUENCES";
                case MicrophoneDevicePermissionSetValue.Export:
                    return "EXPORT";
                case MicrophoneDevicePermissionSetValue.CreateBookmarks:
                    return "CREATE_BOOKMARKS";
                case MicrophoneDevicePermissionSetValue.ReadBookmarks:
                    return "READ_BOOKMARKS";
                case MicrophoneDevicePermissionSetValue.EditBookmarks:
                    return "EDIT_BOOKMARKS";
                case MicrophoneDevicePermissionSetValue.DeleteBookmarks:
                    return "DELETE_BOOKMARKS";
                case MicrophoneDevicePermissionSetValue.CreateEvidenceLock:
                    return "CREATE_EVIDENCE_LOCK";
                case MicrophoneDevicePermissionSetValue.ReadEvidenceLock:
                    return "READ_EVIDENCE_LOCK";
                case MicrophoneDevicePermissionSetValue.DeleteEvidenceLock:
                    return "DELETE_EVIDENCE_LOCK";
                case MicrophoneDevicePermissionSetValue.CreateRestrictedMedia:
                    return "CREATE_RESTRICTIONS";
                case MicrophoneDevicePermissionSetValue.ReadRestrictedMedia:
                    return "READ_RESTRICTIONS";
                case MicrophoneDevicePermissionSetValue.DeleteRestrictedMedia:
                    return "DELETE_RESTRICTIONS";
                case MicrophoneDevicePermissionSetValue.StartManualRecording:
                    return "START_MANUAL_RECORDING";
                case MicrophoneDevicePermissionSetValue.StopManualRecording:
                    return "STOP_MANUAL_RECORDING";
                case MicrophoneDevicePermissionSetValue.DeleteRecordings:
                    return "DELETE_RECORDINGS";
                case MicrophoneDevicePermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(String.Format(CultureInfo.InvariantCulture, Resources.InvalidArgumentValue, "value", value));
            }
        }
    }
}
