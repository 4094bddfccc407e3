/*
 * Keeps a set of 32 camera device permission flags, each stored as a boolean in the inherited
 * PermissionStorage at the index given by its CameraDevicePermissionSetValue. A set can be built
 * empty, from one permission, from another set, from a server version through
 * SupportedPermissions, or from an array of server action-id strings through CreateFromActionId,
 * which turns each string into a CameraDevicePermission and merges it in with +=. The + and -
 * operators always return a new set object, while the instance Add changes the set it is called
 * on. All equality checks and hashing end in the base class. Two switch tables turn flags back
 * into the same action-id strings that CreateFromActionId accepts.
 */
using System;
using System.Globalization;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A collection of permissions for cameradevices
    /// </summary>
    public sealed class CameraDevicePermissionSet : PermissionSetBase, IEquatable<CameraDevicePermissionSet>
    {
        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.Read"/> is set
        /// </summary>
        public bool Read => PermissionStorage[(int)CameraDevicePermissionSetValue.Read];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.Edit"/> is set
        /// </summary>
        public bool Edit => PermissionStorage[(int)CameraDevicePermissionSetValue.Edit];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ViewLive"/> is set
        /// </summary>
        public bool ViewLive => PermissionStorage[(int)CameraDevicePermissionSetValue.ViewLive];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ViewRestrictedLive"/> is set
        /// </summary>
        public bool ViewRestrictedLive => PermissionStorage[(int)CameraDevicePermissionSetValue.ViewRestrictedLive];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.Playback"/> is set
        /// </summary>
        public bool Playback => PermissionStorage[(int)CameraDevicePermissionSetValue.Playback];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.PlaybackRestrictedMedia"/> is set
        /// </summary>
        public bool PlaybackRestrictedMedia => PermissionStorage[(int)CameraDevicePermissionSetValue.PlaybackRestrictedMedia];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ReadRemoteRecordings"/> is set
        /// </summary>
        public bool ReadRemoteRecordings => PermissionStorage[(int)CameraDevicePermissionSetValue.ReadRemoteRecordings];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ReadSequences"/> is set
        /// </summary>
        public bool ReadSequences => PermissionStorage[(int)CameraDevicePermissionSetValue.ReadSequences];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.SmartSearch"/> is set
        /// </summary>
        public bool SmartSearch => PermissionStorage[(int)CameraDevicePermissionSetValue.SmartSearch];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.Export"/> is set
        /// </summary>
        public bool Export => PermissionStorage[(int)CameraDevicePermissionSetValue.Export];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.CreateBookmarks"/> is set
        /// </summary>
        public bool CreateBookmark => PermissionStorage[(int)CameraDevicePermissionSetValue.CreateBookmarks];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ReadBookmarks"/> is set
        /// </summary>
        public bool ReadBookmark => PermissionStorage[(int)CameraDevicePermissionSetValue.ReadBookmarks];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.EditBookmarks"/> is set
        /// </summary>
        public bool EditBookmark => PermissionStorage[(int)CameraDevicePermissionSetValue.EditBookmarks];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.DeleteBookmarks"/> is set
        /// </summary>
        public bool DeleteBookmark => PermissionStorage[(int)CameraDevicePermissionSetValue.DeleteBookmarks];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.CreateEvidenceLock"/> is set
        /// </summary>
        public bool CreateEvidenceLock => PermissionStorage[(int)CameraDevicePermissionSetValue.CreateEvidenceLock];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ReadEvidenceLock"/> is set
        /// </summary>
        public bool ReadEvidenceLock => PermissionStorage[(int)CameraDevicePermissionSetValue.ReadEvidenceLock];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.DeleteEvidenceLock"/> is set
        /// </summary>
        public bool DeleteEvidenceLock => PermissionStorage[(int)CameraDevicePermissionSetValue.DeleteEvidenceLock];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.CreateRestrictedMedia"/> is set
        /// </summary>
        public bool CreateRestrictedMedia => PermissionStorage[(int)CameraDevicePermissionSetValue.CreateRestrictedMedia];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ReadRestrictedMedia"/> is set
        /// </summary>
        public bool ReadRestrictedMedia => PermissionStorage[(int)CameraDevicePermissionSetValue.ReadRestrictedMedia];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.DeleteRestrictedMedia"/> is set
        /// </summary>
        public bool DeleteRestrictedMedia => PermissionStorage[(int)CameraDevicePermissionSetValue.DeleteRestrictedMedia];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.AuxCommands"/> is set
        /// </summary>
        public bool AuxCommands => PermissionStorage[(int)CameraDevicePermissionSetValue.AuxCommands];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.PtzControl"/> is set
        /// </summary>
        public bool PtzControl => PermissionStorage[(int)CameraDevicePermissionSetValue.PtzControl];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ActivatePtzPreset"/> is set
        /// </summary>
        public bool ActivatePtzPresets => PermissionStorage[(int)CameraDevicePermissionSetValue.ActivatePtzPreset];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ManagePresetAndPatrolling"/> is set
        /// </summary>
        public bool ManagePresetAndPatrolling => PermissionStorage[(int)CameraDevicePermissionSetValue.ManagePresetAndPatrolling];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ManageLockPreset"/> is set
        /// </summary>
        public bool ManageLockPreset => PermissionStorage[(int)CameraDevicePermissionSetValue.ManageLockPreset];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ReservePtzSession"/> is set
        /// </summary>
        public bool ReservePtzSession => PermissionStorage[(int)CameraDevicePermissionSetValue.ReservePtzSession];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.ReleasePtzSession"/> is set
        /// </summary>
        public bool ReleasePtzSession => PermissionStorage[(int)CameraDevicePermissionSetValue.ReleasePtzSession];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.StartManualRecording"/> is set
        /// </summary>
        public bool StartManualRecording => PermissionStorage[(int)CameraDevicePermissionSetValue.StartManualRecording];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.StopManualRecording"/> is set
        /// </summary>
        public bool StopManualRecording => PermissionStorage[(int)CameraDevicePermissionSetValue.StopManualRecording];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.DeleteRecordings"/> is set
        /// </summary>
        public bool DeleteRecordings => PermissionStorage[(int)CameraDevicePermissionSetValue.DeleteRecordings];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.LiftPrivacyMasking"/> is set
        /// </summary>
        public bool LiftPrivacyMasking => PermissionStorage[(int)CameraDevicePermissionSetValue.LiftPrivacyMasking];

        /// <summary>
        /// Indicates if <see cref="CameraDevicePermission.AdministrateSecurity"/> is set
        /// </summary>
        public bool AdministrateSecurity => PermissionStorage[(int)CameraDevicePermissionSetValue.AdministrateSecurity];

        /// <summary>
        /// Gets the number of supported permissions
        /// </summary>
        protected override int NumberOfElements => 32; //number of CameraDevicePermissions

        /// <summary>
        /// Creates a new empty cameradevice-permission set
        /// </summary>
        public CameraDevicePermissionSet()
        {
        }

        /// <summary>
        /// Creates a new camerapermission set containing the permission given
        /// </summary>
        /// <param name="permission"></param>
        public CameraDevicePermissionSet(CameraDevicePermission permission)
        {
            // Turns on only the given permission's flag, on top of whatever the base constructor
            // set up; a null permission throws NullReferenceException when its Value is read.
            SetBit(permission);
        }

        /// <summary>
        /// Creates a copy of the CameraDevicePermissionSet given
        /// </summary>
        /// <param name="permissionSet"></param>
        public CameraDevicePermissionSet(CameraDevicePermissionSet permissionSet)
            : base(permissionSet)
        {
        }

        /// <summary>
        /// Add the given permission. The method has the same behavior as the + operator
        /// </summary>
        /// <param name="permission"></param>
        /// <returns></returns>
        public CameraDevicePermissionSet Add(CameraDevicePermission permission)
        {
            // Unlike operator +, this writes into the set it is called on instead of a new object,
            // and setting a flag that is already on changes nothing.
            SetBit(permission);
            // Returning the same instance lets calls chain, e.g.
            // set.Add(CameraDevicePermission.Read).Add(CameraDevicePermission.Edit) turns on both
            // flags in one set object.
            return this;
        }

        /// <summary>
        /// In this class, the single-permission constructor, Add, operator + and
        /// SupportedPermissions all turn flags on through here; being internal, it keeps outside
        /// callers on those public members.
        /// </summary>
        internal void SetBit(CameraDevicePermission permission)
        {
            // The enum value cast to int is used directly as the storage index, so each
            // CameraDevicePermissionSetValue must map to its own valid index; two values sharing a
            // number would make their properties read the same flag.
            PermissionStorage[(int)permission.Value] = true;
        }

        /// <summary>
        /// Only operator - calls this in this class; clearing a flag that is already off is
        /// harmless.
        /// </summary>
        internal void ResetBit(CameraDevicePermission permission)
        {
            // Writes false at the same index where SetBit writes true, so removing Edit affects
            // only the flag behind the Edit property.
            PermissionStorage[(int)permission.Value] = false;
        }

        /// <summary>
        /// Get the set of permissions supported by the given version
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static CameraDevicePermissionSet SupportedPermissions(ServerVersion version)
        {
            // A fresh set is built on every call, so a caller may change the returned set without
            // affecting later results.
            CameraDevicePermissionSet set = new CameraDevicePermissionSet();
            // At or above ServerVersions.v10_1 every flag behind the 32 properties is switched on;
            // for an older version no flag is set here and the set is returned as constructed.
            if (version >= ServerVersions.v10_1)
            {
                // The calls are grouped by feature area, but their order has no effect because
                // each one sets an independent flag.
                set.SetBit(CameraDevicePermission.Read);
                set.SetBit(CameraDevicePermission.Edit);

                set.SetBit(CameraDevicePermission.ViewLive);
                set.SetBit(CameraDevicePermission.ViewRestrictedLive);

                set.SetBit(CameraDevicePermission.Playback);
                set.SetBit(CameraDevicePermission.PlaybackRestrictedMedia);
                set.SetBit(CameraDevicePermission.ReadRemoteRecordings);
                set.SetBit(CameraDevicePermission.ReadSequences);

                set.SetBit(CameraDevicePermission.SmartSearch);

                set.SetBit(CameraDevicePermission.Export);

                // The bookmark flags are read back through the singular property names
                // CreateBookmark, ReadBookmark, EditBookmark and DeleteBookmark.
                set.SetBit(CameraDevicePermission.CreateBookmarks);
                set.SetBit(CameraDevicePermission.ReadBookmarks);
                set.SetBit(CameraDevicePermission.EditBookmarks);
                set.SetBit(CameraDevicePermission.DeleteBookmarks);

                set.SetBit(CameraDevicePermission.CreateEvidenceLock);
                set.SetBit(CameraDevicePermission.ReadEvidenceLock);
                set.SetBit(CameraDevicePermission.DeleteEvidenceLock);

                set.SetBit(CameraDevicePermission.CreateRestrictedMedia);
                set.SetBit(CameraDevicePermission.ReadRestrictedMedia);
                set.SetBit(CameraDevicePermission.DeleteRestrictedMedia);

                set.SetBit(CameraDevicePermission.StartManualRecording);
                set.SetBit(CameraDevicePermission.StopManualRecording);

                // Seven PTZ-related flags follow, from AuxCommands through ReleasePtzSession; the
                // ActivatePtzPreset flag is read through the ActivatePtzPresets property.
                set.SetBit(CameraDevicePermission.AuxCommands);
                set.SetBit(CameraDevicePermission.PtzControl);
                set.SetBit(CameraDevicePermission.ActivatePtzPreset);
                set.SetBit(CameraDevicePermission.ManagePresetAndPatrolling);
                set.SetBit(CameraDevicePermission.ManageLockPreset);
                set.SetBit(CameraDevicePermission.ReservePtzSession);
                set.SetBit(CameraDevicePermission.ReleasePtzSession);

                set.SetBit(CameraDevicePermission.DeleteRecordings);

                set.SetBit(CameraDevicePermission.LiftPrivacyMasking);

                // This is the 32nd SetBit call, which matches the 32 properties and
                // NumberOfElements.
                set.SetBit(CameraDevicePermission.AdministrateSecurity);
            }

            return set;
        }

        /// <summary>
        /// Add a permission to a permissionset.
        /// Same as using + operator
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static CameraDevicePermissionSet Add(CameraDevicePermissionSet permissionSetLeft, CameraDevicePermission permissionRight)
        {
            // Delegates to operator +, so the result is a new set object rather than the passed
            // set, unlike the instance Add.
            return permissionSetLeft + permissionRight;
        }

        /// <summary>
        /// Add a permission to a permissionset
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to add the permission to</param>
        /// <param name="permissionRight">The permission to add</param>
        /// <returns></returns>
        public static CameraDevicePermissionSet operator +(CameraDevicePermissionSet permissionSetLeft, CameraDevicePermission permissionRight)
        {
            // Builds a new set through the copy constructor and sets the flag there, instead of
            // calling SetBit on permissionSetLeft itself.
            var permSet = new CameraDevicePermissionSet(permissionSetLeft);
            permSet.SetBit(permissionRight);
            // The returned object is always a different instance from permissionSetLeft, even when
            // the flag was already on.
            return permSet;
        }

        /// <summary>
        /// Remove a permission from a permissionset.
        /// Same as using - operator
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to remove the permission from</param>
        /// <param name="permissionRight">The permission to remove</param>
        /// <returns></returns>
        public static CameraDevicePermissionSet Subtract(CameraDevicePermissionSet permissionSetLeft, CameraDevicePermission permissionRight)
        {
            // Delegates to operator -, which returns a new set object rather than changing one in
            // place.
            return permissionSetLeft - permissionRight;
        }

        /// <summary>
        /// Remove a permission from a permissionset
        /// </summary>
        /// <param name="permissionSetLeft">The permissionset to remove the permission from</param>
        /// <param name="permissionRight">The permission to remove</param>
        /// <returns></returns>
        public static CameraDevicePermissionSet operator -(CameraDevicePermissionSet permissionSetLeft, CameraDevicePermission permissionRight)
        {
            // Only the newly created set is passed to ResetBit; removing a permission that was
            // never set still produces a new object.
            var permSet = new CameraDevicePermissionSet(permissionSetLeft);
            permSet.ResetBit(permissionRight);
            return permSet;
        }

        #region Equals

        /// <summary>
        /// Determines whether two objects are equal
        /// </summary>
        /// <param name="permissionSetLeft">An permissionset</param>
        /// <param name="permissionSetRight">An permissionset</param>
        /// <returns></returns>
        public static bool Equals(CameraDevicePermissionSet permissionSetLeft, CameraDevicePermissionSet permissionSetRight)
        {
            // Calls operator == with both sides typed as this class, so the null rules described
            // there apply: two nulls compare equal and one null does not.
            return permissionSetLeft == permissionSetRight;
        }

        /// <summary>
        /// Determines whether two objects are equal
        /// </summary>
        /// <param name="permissionSetLeft">An permissionset</param>
        /// <param name="permissionSetRight">An permissionset</param>
        /// <returns></returns>
        public static bool operator ==(CameraDevicePermissionSet permissionSetLeft, CameraDevicePermissionSet permissionSetRight)
        {
            // The casts to object bind this call to object.Equals(object, object) instead of this
            // class's own static Equals, which would call == again and recurse without end. That
            // method returns true for the same reference or two nulls, false when only one side is
            // null, and otherwise calls the left set's overridden Equals(object).
            return Equals((object)permissionSetLeft, (object)permissionSetRight);
        }

        /// <summary>
        /// Determines whether two objects are unequal
        /// </summary>
        /// <param name="permissionSetLeft">An permissionset</param>
        /// <param name="permissionSetRight">An permissionset</param>
        /// <returns></returns>
        public static bool operator !=(CameraDevicePermissionSet permissionSetLeft, CameraDevicePermissionSet permissionSetRight)
        {
            // Defined as the negation of == so that the two operators can never disagree.
            return !(permissionSetLeft == permissionSetRight);
        }

        #region IEquatable<PermissionSetBase>
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(CameraDevicePermissionSet other)
        {
            // The flag comparison itself is done by the base class, and a null other is handed to
            // it unchanged.
            return base.Equals(other);
        }
        #endregion

        #region System.Object overloading
        /// <summary>
        /// Returns true if this object is equals to the other object.
        /// </summary>
        /// <returns></returns>
        /// <param name="obj">The other object.</param>
        public sealed override bool Equals(object obj)
        {
            // The pattern match fails for null and for any other type, including other
            // PermissionSetBase subclasses, so a camera set never equals an input device set
            // through this method even if their flags line up.
            if (!(obj is CameraDevicePermissionSet permissionSet))
            {
                return false;
            }
            // The argument is typed as CameraDevicePermissionSet here, so this binds to the typed
            // overload and the comparison ends in the base class.
            return Equals(permissionSet);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashing is left to the base class as well, so both the hash and the equality result
            // come from the same class.
            return base.GetHashCode();
        }
        #endregion
        #endregion

        /// <summary>
        /// Translates one server action-id string into a new CameraDevicePermission. The switch
        /// compares strings exactly and with case, so "export" or " EXPORT" falls through to the
        /// default branch.
        /// </summary>
        internal static CameraDevicePermission CreateFromActionId(string actionId)
        {
            // Null is rejected here because the switch would otherwise send it to the default
            // branch, where it would be reported as an invalid value instead.
            if (actionId == null) throw new ArgumentNullException(nameof(actionId));
            switch (actionId)
            {
                // These strings must stay identical to those in PermissionEnumToActionId and
                // PermissionEnumToString so that a permission survives a round trip, e.g. Edit
                // becomes "GENERIC_WRITE" and "GENERIC_WRITE" becomes Edit again.
                case "GENERIC_READ":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.Read);
                // The Edit permission travels as "GENERIC_WRITE", the same id
                // InputDevicePermissionSet uses for its own Edit.
                case "GENERIC_WRITE":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.Edit);
                case "VIEW_LIVE":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ViewLive);
                case "VIEW_RESTRICTED_LIVE":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ViewRestrictedLive);
                case "PLAYBACK":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.Playback);
                // The id speaks of restricted recordings, while the permission is named
                // PlaybackRestrictedMedia.
                case "PLAYBACK_RESTRICTED_RECORDINGS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.PlaybackRestrictedMedia);
                case "READ_REMOTE_RECORDINGS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadRemoteRecordings);
                case "READ_SEQUENCES":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadSequences);
                // "SMARTSEARCH" is written without an underscore, unlike the other multi-word ids.
                case "SMARTSEARCH":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.SmartSearch);
                case "EXPORT":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.Export);
                case "CREATE_BOOKMARKS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.CreateBookmarks);
                case "READ_BOOKMARKS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadBookmarks);
                case "EDIT_BOOKMARKS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.EditBookmarks);
                case "DELETE_BOOKMARKS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteBookmarks);
                case "CREATE_EVIDENCE_LOCK":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.CreateEvidenceLock);
                case "READ_EVIDENCE_LOCK":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadEvidenceLock);
                case "DELETE_EVIDENCE_LOCK":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteEvidenceLock);
                // The three restricted media permissions use ids ending in RESTRICTIONS rather
                // than RESTRICTED_MEDIA.
                case "CREATE_RESTRICTIONS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.CreateRestrictedMedia);
                case "READ_RESTRICTIONS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadRestrictedMedia);
                case "DELETE_RESTRICTIONS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteRestrictedMedia);
                case "AUX_COMMANDS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.AuxCommands);
                case "PTZ_CONTROL":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.PtzControl);
                case "ACTIVATE_PTZ_PRESET":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ActivatePtzPreset);
                // ManagePresetAndPatrolling travels as "MANAGE_PTZ_PRESET"; the id does not
                // mention patrolling.
                case "MANAGE_PTZ_PRESET":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ManagePresetAndPatrolling);
                case "MANAGE_LOCK_PTZ_PRESET":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ManageLockPreset);
                case "RESERVE_PTZ_SESSION":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ReservePtzSession);
                case "RELEASE_PTZ_SESSION":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.ReleasePtzSession);
                case "START_MANUAL_RECORDING":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.StartManualRecording);
                case "STOP_MANUAL_RECORDING":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.StopManualRecording);
                case "DELETE_RECORDINGS":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteRecordings);
                // "ADMIN_SECURITY" and "LIFT_PRIVACY_MASKING" appear in the reverse of the
                // property order; the order of case labels has no effect on matching.
                case "ADMIN_SECURITY":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.AdministrateSecurity);
                case "LIFT_PRIVACY_MASKING":
                    return new CameraDevicePermission(CameraDevicePermissionSetValue.LiftPrivacyMasking);
                default:
                    // Any other string ends here with an InternalVmoException whose message is
                    // built with the invariant culture from a resource template, the parameter
                    // name and the rejected id.
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, nameof(actionId), actionId));
            }
        }

        /// <summary>
        /// Builds a set from the action ids the server supplies for a camera device. A repeated id
        /// only sets the same flag again, and a null or unknown id throws out of the loop, so no
        /// partial set is returned.
        /// </summary>
        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            // dpSet is reassigned by each += below, so it always refers to the newest set object.
            var dpSet = new CameraDevicePermissionSet();
            foreach (var actionId in actionIdArray)
            {
                var perm = CreateFromActionId(actionId);
                // += expands to dpSet = dpSet + perm, so operator + creates a new set for each id;
                // for "GENERIC_READ", "EXPORT", "GENERIC_READ" the final set has the Read and
                // Export flags turned on, and the repeated id adds nothing.
                dpSet += perm;
            }
            // The return type is PermissionSetBase to match the override, but the object is a
            // CameraDevicePermissionSet, so callers can cast it back.
            return dpSet;
        }

        /// <summary>
        /// Reverse of CreateFromActionId for a single enum value; any value not listed below throws
        /// InternalVmoException.
        /// </summary>
        internal static string PermissionEnumToActionId(CameraDevicePermissionSetValue value)
        {
            switch (value)
            {
                // The strings repeat the table in PermissionEnumToString, so a renamed id must be
                // changed in both switches and in CreateFromActionId.
                case CameraDevicePermissionSetValue.Read: return "GENERIC_READ";
                case CameraDevicePermissionSetValue.Edit: return "GENERIC_WRITE";
                case CameraDevicePermissionSetValue.ViewLive: return "VIEW_LIVE";
                case CameraDevicePermissionSetValue.ViewRestrictedLive: return "VIEW_RESTRICTED_LIVE";
                case CameraDevicePermissionSetValue.Playback: return "PLAYBACK";
                case CameraDevicePermissionSetValue.PlaybackRestrictedMedia: return "PLAYBACK_RESTRICTED_RECORDINGS";
                case CameraDevicePermissionSetValue.ReadRemoteRecordings: return "READ_REMOTE_RECORDINGS";
                case CameraDevicePermissionSetValue.ReadSequences: return "READ_SEQUENCES";
                case CameraDevicePermissionSetValue.SmartSearch: return "SMARTSEARCH";
                case CameraDevicePermissionSetValue.Export: return "EXPORT";
                case CameraDevicePermissionSetValue.CreateBookmarks: return "CREATE_BOOKMARKS";
                case CameraDevicePermissionSetValue.ReadBookmarks: return "READ_BOOKMARKS";
                case CameraDevicePermissionSetValue.EditBookmarks: return "EDIT_BOOKMARKS";
                case CameraDevicePermissionSetValue.DeleteBookmarks: return "DELETE_BOOKMARKS";
                case CameraDevicePermissionSetValue.CreateEvidenceLock: return "CREATE_EVIDENCE_LOCK";
                case CameraDevicePermissionSetValue.ReadEvidenceLock: return "READ_EVIDENCE_LOCK";
                case CameraDevicePermissionSetValue.DeleteEvidenceLock: return "DELETE_EVIDENCE_LOCK";
                case CameraDevicePermissionSetValue.CreateRestrictedMedia: return "CREATE_RESTRICTIONS";
                case CameraDevicePermissionSetValue.ReadRestrictedMedia: return "READ_RESTRICTIONS";
                case CameraDevicePermissionSetValue.DeleteRestrictedMedia: return "DELETE_RESTRICTIONS";
                case CameraDevicePermissionSetValue.AuxCommands: return "AUX_COMMANDS";
                case CameraDevicePermissionSetValue.PtzControl: return "PTZ_CONTROL";
                case CameraDevicePermissionSetValue.ActivatePtzPreset: return "ACTIVATE_PTZ_PRESET";
                case CameraDevicePermissionSetValue.ManagePresetAndPatrolling: return "MANAGE_PTZ_PRESET";
                case CameraDevicePermissionSetValue.ManageLockPreset: return "MANAGE_LOCK_PTZ_PRESET";
                case CameraDevicePermissionSetValue.ReservePtzSession: return "RESERVE_PTZ_SESSION";
                case CameraDevicePermissionSetValue.ReleasePtzSession: return "RELEASE_PTZ_SESSION";
                case CameraDevicePermissionSetValue.StartManualRecording: return "START_MANUAL_RECORDING";
                case CameraDevicePermissionSetValue.StopManualRecording: return "STOP_MANUAL_RECORDING";
                case CameraDevicePermissionSetValue.DeleteRecordings: return "DELETE_RECORDINGS";
                case CameraDevicePermissionSetValue.AdministrateSecurity: return "ADMIN_SECURITY";
                case CameraDevicePermissionSetValue.LiftPrivacyMasking: return "LIFT_PRIVACY_MASKING";
                default:
                    // Formatting the enum value with InvariantCulture puts its name, or its number
                    // if it has no name, into the message.
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, nameof(value), value));
            }
        }

        /// <summary>
        /// Gives the same mapping as PermissionEnumToActionId, but takes the integer storage index
        /// as the overridden signature requires; the index behind the Export property returns
        /// "EXPORT".
        /// </summary>
        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                // Each case label casts the enum to int, so it matches the same index that the
                // properties, SetBit and ResetBit use.
                case (int)CameraDevicePermissionSetValue.Read: return "GENERIC_READ";
                case (int)CameraDevicePermissionSetValue.Edit: return "GENERIC_WRITE";
                case (int)CameraDevicePermissionSetValue.ViewLive: return "VIEW_LIVE";
                case (int)CameraDevicePermissionSetValue.ViewRestrictedLive: return "VIEW_RESTRICTED_LIVE";
                case (int)CameraDevicePermissionSetValue.Playback: return "PLAYBACK";
                case (int)CameraDevicePermissionSetValue.PlaybackRestrictedMedia: return "PLAYBACK_RESTRICTED_RECORDINGS";
                case (int)CameraDevicePermissionSetValue.ReadRemoteRecordings: return "READ_REMOTE_RECORDINGS";
                case (int)CameraDevicePermissionSetValue.ReadSequences: return "READ_SEQUENCES";
                case (int)CameraDevicePermissionSetValue.SmartSearch: return "SMARTSEARCH";
                case (int)CameraDevicePermissionSetValue.Export: return "EXPORT";
                case (int)CameraDevicePermissionSetValue.CreateBookmarks: return "CREATE_BOOKMARKS";
                case (int)CameraDevicePermissionSetValue.ReadBookmarks: return "READ_BOOKMARKS";
                case (int)CameraDevicePermissionSetValue.EditBookmarks: return "EDIT_BOOKMARKS";
                case (int)CameraDevicePermissionSetValue.DeleteBookmarks: return "DELETE_BOOKMARKS";
                case (int)CameraDevicePermissionSetValue.CreateEvidenceLock: return "CREATE_EVIDENCE_LOCK";
                case (int)CameraDevicePermissionSetValue.ReadEvidenceLock: return "READ_EVIDENCE_LOCK";
                case (int)CameraDevicePermissionSetValue.DeleteEvidenceLock: return "DELETE_EVIDENCE_LOCK";
                case (int)CameraDevicePermissionSetValue.CreateRestrictedMedia: return "CREATE_RESTRICTIONS";
                case (int)CameraDevicePermissionSetValue.ReadRestrictedMedia: return "READ_RESTRICTIONS";
                case (int)CameraDevicePermissionSetValue.DeleteRestrictedMedia: return "DELETE_RESTRICTIONS";
                case (int)CameraDevicePermissionSetValue.AuxCommands: return "AUX_COMMANDS";
                case (int)CameraDevicePermissionSetValue.PtzControl: return "PTZ_CONTROL";
                case (int)CameraDevicePermissionSetValue.ActivatePtzPreset: return "ACTIVATE_PTZ_PRESET";
                case (int)CameraDevicePermissionSetValue.ManagePresetAndPatrolling: return "MANAGE_PTZ_PRESET";
                case (int)CameraDevicePermissionSetValue.ManageLockPreset: return "MANAGE_LOCK_PTZ_PRESET";
                case (int)CameraDevicePermissionSetValue.ReservePtzSession: return "RESERVE_PTZ_SESSION";
                case (int)CameraDevicePermissionSetValue.ReleasePtzSession: return "RELEASE_PTZ_SESSION";
                case (int)CameraDevicePermissionSetValue.StartManualRecording: return "START_MANUAL_RECORDING";
                case (int)CameraDevicePermissionSetValue.StopManualRecording: return "STOP_MANUAL_RECORDING";
                case (int)CameraDevicePermissionSetValue.DeleteRecordings: return "DELETE_RECORDINGS";
                case (int)CameraDevicePermissionSetValue.AdministrateSecurity: return "ADMIN_SECURITY";
                case (int)CameraDevicePermissionSetValue.LiftPrivacyMasking: return "LIFT_PRIVACY_MASKING";
                default:
                    // An integer that is not one of the listed enum positions throws instead of
                    // yielding a string, so only indices that belong to a named permission may be
                    // passed in.
                    throw new InternalVmoException(string.Format(CultureInfo.InvariantCulture, Properties.Resources.InvalidArgumentValue, nameof(value), value));
            }
        }
    }
}
