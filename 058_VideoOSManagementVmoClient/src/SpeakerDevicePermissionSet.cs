using System;
using System.Globalization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Defines a new instance of the SpeakerDevicePermissionSet class.
    /// </summary>
    public sealed class SpeakerDevicePermissionSet : PermissionSetBase, IEquatable<SpeakerDevicePermissionSet>
    {
        /// <summary>
        /// Gets the value of the Read flag.
        /// </summary>
        public bool Read
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.Read];
            }
        }

        /// <summary>
        /// Gets the value of the Edit flag.
        /// </summary>
        public bool Edit
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.Edit];
            }
        }

        /// <summary>
        /// Gets the value of the Listen flag.
        /// </summary>
        public bool Listen
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.Listen];
            }
        }

        /// <summary>
        /// Gets the value of the ListenRestricted flag.
        /// </summary>
        public bool ListenRestricted
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.ListenRestricted];
            }
        }

        /// <summary>
        /// Gets the value of the Speak flag.
        /// </summary>
        public bool Speak
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.Speak];
            }
        }

        /// <summary>
        /// Gets the value of the Playback flag.
        /// </summary>
        public bool Playback
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.Playback];
            }
        }

        /// <summary>
        /// Gets the value of the PlaybackRestrictedMedia flag.
        /// </summary>
        public bool PlaybackRestrictedMedia
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.PlaybackRestrictedMedia];
            }
        }

        /// <summary>
        /// Gets the value of the ReadRemoteRecordings flag.
        /// </summary>
        public bool ReadRemoteRecordings
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.ReadRemoteRecordings];
            }
        }

        /// <summary>
        /// Gets the value of the ReadSequences flag.
        /// </summary>
        public bool ReadSequences
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.ReadSequences];
            }
        }

        /// <summary>
        /// Gets the value of the Export flag.
        /// </summary>
        public bool Export
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.Export];
            }
        }

        /// <summary>
        /// Gets the value of the CreateBookmark flag.
        /// </summary>
        public bool CreateBookmark
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.CreateBookmarks];
            }
        }

        /// <summary>
        /// Gets the value of the ReadBookmark flag.
        /// </summary>
        public bool ReadBookmark
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.ReadBookmarks];
            }
        }

        /// <summary>
        /// Gets the value of the EditBookmark flag.
        /// </summary>
        public bool EditBookmark
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.EditBookmarks];
            }
        }

        /// <summary>
        /// Gets the value of the DeleteBookmark flag.
        /// </summary>
        public bool DeleteBookmark
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.DeleteBookmarks];
            }
        }

        /// <summary>
        /// Gets the value of the CreateEvidenceLock flag.
        /// </summary>
        public bool CreateEvidenceLock
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.CreateEvidenceLock];
            }
        }

        /// <summary>
        /// Gets the value of the ReadEvidenceLock flag.
        /// </summary>
        public bool ReadEvidenceLock
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.ReadEvidenceLock];
            }
        }

        /// <summary>
        /// Gets the value of the DeleteEvidenceLock flag.
        /// </summary>
        public bool DeleteEvidenceLock
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.DeleteEvidenceLock];
            }
        }

        /// <summary>
        /// Gets the value of the CreateRestrictedMedia flag.
        /// </summary>
        public bool CreateRestrictedMedia
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.CreateRestrictedMedia];
            }
        }

        /// <summary>
        /// Gets the value of the ReadRestrictedMedia flag.
        /// </summary>
        public bool ReadRestrictedMedia
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.ReadRestrictedMedia];
            }
        }

        /// <summary>
        /// Gets the value of the DeleteRestrictedMedia flag.
        /// </summary>
        public bool DeleteRestrictedMedia
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.DeleteRestrictedMedia];
            }
        }

        /// <summary>
        /// Gets the value of the StartManualRecording flag.
        /// </summary>
        public bool StartManualRecording
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.StartManualRecording];
            }
        }

        /// <summary>
        /// Gets the value of the StopManualRecording flag.
        /// </summary>
        public bool StopManualRecording
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.StopManualRecording];
            }
        }

        /// <summary>
        /// Gets the value of the DeleteRecordings flag.
        /// </summary>
        public bool DeleteRecordings
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.DeleteRecordings];
            }
        }

        /// <summary>
        /// Gets the value of the AdministrateSecurity flag.
        /// </summary>
        public bool AdministrateSecurity
        {
            get
            {
                return PermissionStorage[(int)SpeakerDevicePermissionSetValue.AdministrateSecurity];
            }
        }

        /// <summary>
        /// Gets the number of the supported SpeakerDevicePermission enum instances.
        /// </summary>
        protected override int NumberOfElements
        {
            // Sizes the bit array, so it must equal the count of SpeakerDevicePermissionSetValue
            // members. An enum value of 24 or more would index past the array and throw.
            get { return 24; }
        }


        /// <summary>
        /// Defines a new instance of the SpeakerDevicePermissionSet class.
        /// </summary>
        public SpeakerDevicePermissionSet()
        {
        }

        /// <summary>
        /// Defines a new instance of the SpeakerDevicePermissionSet class.
        /// </summary>
        /// <param name="permission"></param>
        public SpeakerDevicePermissionSet(SpeakerDevicePermission permission)
        {
            // Only the one flag is set. Every other flag keeps the false given by the base
            // constructor.
            SetBit(permission);
        }

        /// <summary>
        /// Defines a new instance of the SpeakerDevicePermissionSet class.
        /// </summary>
        /// <param name="permissionSet"></param>
        public SpeakerDevicePermissionSet(SpeakerDevicePermissionSet permissionSet)
            : base(permissionSet)
        {
        }


        /// <summary>
        /// Adds the specified instance of the SpeakerDevicePermission enum to the the bit field.
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public SpeakerDevicePermissionSet Add(SpeakerDevicePermission permission)
        {
            SetBit(permission);
            return this;
        }

        /// <summary>
        /// Sets the bit corresponding to the specified SpeakerDevicePermission enum value.
        /// </summary>
        /// <param name="permission"></param>
        internal void SetBit(SpeakerDevicePermission permission)
        {
            // The enum value is used directly as the bit index, so the enum values must stay
            // within 0 to 23.
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Resets the bit corresponding to the specified SpeakerDevicePermission enum value.
        /// </summary>
        /// <param name="permission"></param>
        internal void ResetBit(SpeakerDevicePermission permission)
        {
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Servers older than v10_1 get an empty set, which means no speaker permission is
        /// supported on them. From v10_1 on, all 24 flags are set.
        /// </summary>
        public static SpeakerDevicePermissionSet SupportedPermissions(ServerVersion version)
        {
            var permission = new SpeakerDevicePermissionSet();

            // Depends on ServerVersion comparison operators that are not shown here.
            if (version >= ServerVersions.v10_1)
            {
                permission.SetBit(SpeakerDevicePermission.Read);
                permission.SetBit(SpeakerDevicePermission.Edit);
                permission.SetBit(SpeakerDevicePermission.Listen);
                permission.SetBit(SpeakerDevicePermission.ListenRestricted);
                permission.SetBit(SpeakerDevicePermission.Speak);
                permission.SetBit(SpeakerDevicePermission.Playback);
                permission.SetBit(SpeakerDevicePermission.PlaybackRestrictedMedia);
                permission.SetBit(SpeakerDevicePermission.ReadRemoteRecordings);
                permission.SetBit(SpeakerDevicePermission.ReadSequences);
                permission.SetBit(SpeakerDevicePermission.Export);
                permission.SetBit(SpeakerDevicePermission.CreateBookmarks);
                permission.SetBit(SpeakerDevicePermission.ReadBookmarks);
                permission.SetBit(SpeakerDevicePermission.EditBookmarks);
                permission.SetBit(SpeakerDevicePermission.DeleteBookmarks);
                permission.SetBit(SpeakerDevicePermission.CreateEvidenceLock);
                permission.SetBit(SpeakerDevicePermission.ReadEvidenceLock);
                permission.SetBit(SpeakerDevicePermission.DeleteEvidenceLock);
                permission.SetBit(SpeakerDevicePermission.CreateRestrictedMedia);
                permission.SetBit(SpeakerDevicePermission.ReadRestrictedMedia);
                permission.SetBit(SpeakerDevicePermission.DeleteRestrictedMedia);
                permission.SetBit(SpeakerDevicePermission.StartManualRecording);
                permission.SetBit(SpeakerDevicePermission.StopManualRecording);
                permission.SetBit(SpeakerDevicePermission.DeleteRecordings);
                permission.SetBit(SpeakerDevicePermission.AdministrateSecurity);
            }
            // A new instance is built on every call, so callers may change it without affecting
            // later calls.
            return permission;
        }


        /// <summary>
        /// Returns a new PermissionSet object that is the union of a specified SpeakerDevicePermission enum value plus the value of a specified PermissionSet object. 
        /// </summary>
        /// <param name="permissionSetLeft"></param>
        /// <param name="permissionRight"></param>
        /// <returns></returns>
        public static SpeakerDevicePermissionSet Add(SpeakerDevicePermissionSet permissionSetLeft, SpeakerDevicePermission permissionRight)
        {
            // Same result as the + operator. The left operand is not changed.
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Returns a new PermissionSet object that is the union of a specified SpeakerDevicePermission enum value plus the value of a specified PermissionSet object. 
        /// </summary>
        /// <param name="permissionSetLeft"></param>
        /// <param name="permissionRight"></param>
        /// <returns></returns>
        public static SpeakerDevicePermissionSet operator +(SpeakerDevicePermissionSet permissionSetLeft, SpeakerDevicePermission permissionRight)
        {
            // The left operand is copied first, so neither operand is changed. A null left operand
            // throws ArgumentNullException from the base copy constructor. Adding a flag that is
            // already set leaves the result equal to the input.
            var output = new SpeakerDevicePermissionSet(permissionSetLeft);
            output.SetBit(permissionRight);
            return output;
        }

        /// <summary>
        /// Returns a new PermissionSet object that is the union of a specified SpeakerDevicePermission enum value minus the value of a specified PermissionSet object. 
        /// </summary>
        /// <param name="permissionSetLeft"></param>
        /// <param name="permissionRight"></param>
        /// <returns></returns>
        public static SpeakerDevicePermissionSet Subtract(SpeakerDevicePermissionSet permissionSetLeft, SpeakerDevicePermission permissionRight)
        {
            return permissionSetLeft - permissionRight;
        }

        /// <summary>
        /// Removes the specified permission from this instance (if included).
        /// </summary>
        /// <param name="permissionSetLeft"></param>
        /// <param name="permissionRight"></param>
        /// <returns></returns>
        public static SpeakerDevicePermissionSet operator -(SpeakerDevicePermissionSet permissionSetLeft, SpeakerDevicePermission permissionRight)
        {
            // The operand is copied first, so it is not changed. Removing a flag that is not set
            // is a no-op.
            var output = new SpeakerDevicePermissionSet(permissionSetLeft);
            output.ResetBit(permissionRight);
            return output;
        }

        /// <summary>
        /// Returns a value that indicates whether a specified PermisssionSet object has the same value as another specified PermisssionSet object. 
        /// </summary>
        /// <param name="permissionSetLeft"></param>
        /// <param name="permissionSetRight"></param>
        /// <returns></returns>
        public static bool Equals(SpeakerDevicePermissionSet permissionSetLeft, SpeakerDevicePermissionSet permissionSetRight)
        {
            // Goes through the overloaded ==, so two null arguments compare equal.
            return permissionSetLeft == permissionSetRight;
        }

        /// <summary>
        /// Returns a value that indicates whether a specified PermisssionSet object has the same value as another specified PermisssionSet object. 
        /// </summary>
        /// <param name="permissionSetLeft"></param>
        /// <param name="permissionSetRight"></param>
        /// <returns></returns>
        public static bool operator ==(SpeakerDevicePermissionSet permissionSetLeft, SpeakerDevicePermissionSet permissionSetRight)
        {
            // object.Equals returns true when both are null or the same reference, and false when
            // only one is null. Otherwise it calls the overridden Equals(object), so no recursion
            // back into this operator happens.
            return object.Equals(permissionSetLeft, permissionSetRight);
        }

        /// <summary>
        /// Returns a value that indicates whether a specified PermissionSet object has a different value from another specified PermissionSet object.
        /// </summary>
        /// <param name="permissionSetLeft"></param>
        /// <param name="permissionSetRight"></param>
        /// <returns></returns>
        public static bool operator !=(SpeakerDevicePermissionSet permissionSetLeft, SpeakerDevicePermissionSet permissionSetRight)
        {
            return !(permissionSetLeft == permissionSetRight);
        }

        /// <summary>
        /// Returns a value that indicates whether this instance is equal to a specified PermissionSet instance.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(SpeakerDevicePermissionSet other)
        {
            // Compares the 24 flags one by one. Reference equality short-circuits to true.
            return base.Equals(other);
        }

        /// <summary>
        /// Returns a value that indicates whether this instance is equal to a specified object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public sealed override bool Equals(object obj)
        {
            // The cast gives null for any other type, including PublicViewGroupPermissionSet, so
            // sets of different types are never equal here.
            var output = obj as SpeakerDevicePermissionSet;
            // This == goes through object.Equals with a null argument and returns without calling
            // Equals again.
            if (output == null) return false;
            return Equals(output);
        }

        /// <summary>
        /// Returns the hash code for this PermissionSet.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The base hash depends only on the element count, so all speaker sets share one hash.
            // This stays consistent with Equals, because equal sets have equal counts.
            return base.GetHashCode();
        }


        /// <summary>
        /// Gets a string representation of an enum field.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override string PermissionEnumToString(int value)
        {
            // These action ids must match CreateFromActionId and PermissionEnumToActionId exactly.
            // If they drift apart, a set written to the server will not read back the same.
            switch (value)
            {
                case (int)SpeakerDevicePermissionSetValue.Read:
                    return "GENERIC_READ";
                case (int)SpeakerDevicePermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case (int)SpeakerDevicePermissionSetValue.Listen:
                    return "LISTEN";
                case (int)SpeakerDevicePermissionSetValue.ListenRestricted:
                    return "LISTEN_RESTRICTED_LIVE";
                case (int)SpeakerDevicePermissionSetValue.Speak:
                    return "SPEAK";
                case (int)SpeakerDevicePermissionSetValue.Playback:
                    return "PLAYBACK";
                case (int)SpeakerDevicePermissionSetValue.PlaybackRestrictedMedia:
                    return "PLAYBACK_RESTRICTED_RECORDINGS";
                case (int)SpeakerDevicePermissionSetValue.ReadRemoteRecordings:
                    return "READ_REMOTE_RECORDINGS";
                case (int)SpeakerDevicePermissionSetValue.ReadSequences:
                    return "READ_SEQUENCES";
                case (int)SpeakerDevicePermissionSetValue.Export:
                    return "EXPORT";
                case (int)SpeakerDevicePermissionSetValue.CreateBookmarks:
                    return "CREATE_BOOKMARKS";
                case (int)SpeakerDevicePermissionSetValue.ReadBookmarks:
                    return "READ_BOOKMARKS";
                case (int)SpeakerDevicePermissionSetValue.EditBookmarks:
                    return "EDIT_BOOKMARKS";
                case (int)SpeakerDevicePermissionSetValue.DeleteBookmarks:
                    return "DELETE_BOOKMARKS";
                case (int)SpeakerDevicePermissionSetValue.CreateEvidenceLock:
                    return "CREATE_EVIDENCE_LOCK";
                case (int)SpeakerDevicePermissionSetValue.ReadEvidenceLock:
                    return "READ_EVIDENCE_LOCK";
                case (int)SpeakerDevicePermissionSetValue.DeleteEvidenceLock:
                    return "DELETE_EVIDENCE_LOCK";
                case (int)SpeakerDevicePermissionSetValue.CreateRestrictedMedia:
                    return "CREATE_RESTRICTIONS";
                case (int)SpeakerDevicePermissionSetValue.ReadRestrictedMedia:
                    return "READ_RESTRICTIONS";
                case (int)SpeakerDevicePermissionSetValue.DeleteRestrictedMedia:
                    return "DELETE_RESTRICTIONS";
                case (int)SpeakerDevicePermissionSetValue.StartManualRecording:
                    return "START_MANUAL_RECORDING";
                case (int)SpeakerDevicePermissionSetValue.StopManualRecording:
                    return "STOP_MANUAL_RECORDING";
                case (int)SpeakerDevicePermissionSetValue.DeleteRecordings:
                    return "DELETE_RECORDINGS";
                case (int)SpeakerDevicePermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    // Reached only for an index with no matching enum member.
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// Creates an instance of the PermissionSet class from its string representation.
        /// </summary>
        /// <param name="actionId"></param>
        /// <returns></returns>
        internal static SpeakerDevicePermission CreateFromActionId(string actionId)
        {
            // Matching is case-sensitive and ordinal, because it uses a string switch.
            if (actionId == null) throw new ArgumentNullException("actionId");
            switch (actionId)
            {
                case "GENERIC_READ":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Read);
                case "GENERIC_WRITE":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Edit);
                case "LISTEN":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Listen);
                case "LISTEN_RESTRICTED_LIVE":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ListenRestricted);
                case "SPEAK":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Speak);
                case "PLAYBACK":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Playback);
                case "PLAYBACK_RESTRICTED_RECORDINGS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.PlaybackRestrictedMedia);
                case "READ_REMOTE_RECORDINGS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadRemoteRecordings);
                case "READ_SEQUENCES":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadSequences);
                case "EXPORT":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Export);
                case "CREATE_BOOKMARKS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.CreateBookmarks);
                case "READ_BOOKMARKS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadBookmarks);
                case "EDIT_BOOKMARKS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.EditBookmarks);
                case "DELETE_BOOKMARKS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteBookmarks);
                case "CREATE_EVIDENCE_LOCK":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.CreateEvidenceLock);
                case "READ_EVIDENCE_LOCK":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadEvidenceLock);
                case "DELETE_EVIDENCE_LOCK":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteEvidenceLock);
                case "CREATE_RESTRICTIONS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.CreateRestrictedMedia);
                case "READ_RESTRICTIONS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadRestrictedMedia);
                case "DELETE_RESTRICTIONS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteRestrictedMedia);
                case "START_MANUAL_RECORDING":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.StartManualRecording);
                case "STOP_MANUAL_RECORDING":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.StopManualRecording);
                case "DELETE_RECORDINGS":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteRecordings);
                case "ADMIN_SECURITY":
                    return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.AdministrateSecurity);
                default:
                    // Any action id not listed here throws. The array overload does not catch
                    // this, so one unknown id aborts the whole conversion.
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, "actionId", actionId));
            }
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var permSet = new SpeakerDevicePermissionSet();
            // A null array throws NullReferenceException. An empty array yields an empty set.
            foreach (var actionId in actionIdArray)
            {
                var perm = CreateFromActionId(actionId);
                // += allocates a new set on each pass. Duplicate ids collapse into one flag.
                permSet += perm;
            }
            return permSet;
        }


        /// <summary>
        /// Same mapping as PermissionEnumToString, but keyed by the enum instead of the bit index.
        /// </summary>
        internal static string PermissionEnumToActionId(SpeakerDevicePermissionSetValue value)
        {
            switch (value)
            {
                case SpeakerDevicePermissionSetValue.Read:
                    return "GENERIC_READ";
                case SpeakerDevicePermissionSetValue.Edit:
                    return "GENERIC_WRITE";
                case SpeakerDevicePermissionSetValue.Listen:
                    return "LISTEN";
                case SpeakerDevicePermissionSetValue.ListenRestricted:
                    return "LISTEN_RESTRICTED_LIVE";
                case SpeakerDevicePermissionSetValue.Speak:
                    return "SPEAK";
                case SpeakerDevicePermissionSetValue.Playback:
                    return "PLAYBACK";
                case SpeakerDevicePermissionSetValue.PlaybackRestrictedMedia:
                    return "PLAYBACK_RESTRICTED_RECORDINGS";
                case SpeakerDevicePermissionSetValue.ReadRemoteRecordings:
                    return "READ_REMOTE_RECORDINGS";
                case SpeakerDevicePermissionSetValue.ReadSequences:
                    return "READ_SEQUENCES";
                case SpeakerDevicePermissionSetValue.Export:
                    return "EXPORT";
                case SpeakerDevicePermissionSetValue.CreateBookmarks:
                    return "CREATE_BOOKMARKS";
                case SpeakerDevicePermissionSetValue.ReadBookmarks:
                    return "READ_BOOKMARKS";
                case SpeakerDevicePermissionSetValue.EditBookmarks:
                    return "EDIT_BOOKMARKS";
                case SpeakerDevicePermissionSetValue.DeleteBookmarks:
                    return "DELETE_BOOKMARKS";
                case SpeakerDevicePermissionSetValue.CreateEvidenceLock:
                    return "CREATE_EVIDENCE_LOCK";
                case SpeakerDevicePermissionSetValue.ReadEvidenceLock:
                    return "READ_EVIDENCE_LOCK";
                case SpeakerDevicePermissionSetValue.DeleteEvidenceLock:
                    return "DELETE_EVIDENCE_LOCK";
                case SpeakerDevicePermissionSetValue.CreateRestrictedMedia:
                    return "CREATE_RESTRICTIONS";
                case SpeakerDevicePermissionSetValue.ReadRestrictedMedia:
                    return "READ_RESTRICTIONS";
                case SpeakerDevicePermissionSetValue.DeleteRestrictedMedia:
                    return "DELETE_RESTRICTIONS";
                case SpeakerDevicePermissionSetValue.StartManualRecording:
                    return "START_MANUAL_RECORDING";
                case SpeakerDevicePermissionSetValue.StopManualRecording:
                    return "STOP_MANUAL_RECORDING";
                case SpeakerDevicePermissionSetValue.DeleteRecordings:
                    return "DELETE_RECORDINGS";
                case SpeakerDevicePermissionSetValue.AdministrateSecurity:
                    return "ADMIN_SECURITY";
                default:
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, "value", value));
            }
        }
    }
}
