using System;
using System.Diagnostics.Contracts;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Holds the Camera Device Permission that needs to be given to User or Role.
    /// Note that this class is immutable. To set multiple permissions, see <see cref="CameraDevicePermissionSet"/>.
    /// </summary>
    public sealed class CameraDevicePermission : IEquatable<CameraDevicePermission>
    {
        /// <summary>
        /// Gets the <see cref="CameraDevicePermissionSetValue"/> for this instance.
        /// </summary>
        internal CameraDevicePermissionSetValue Value
        {
            // The setter is private and only the internal constructor assigns it, so an instance's
            // value never changes after construction; that is why the static getters can hand out
            // fresh instances safely.
            get;
            private set;
        }

        /// <summary>
        /// Gets the Read Permission.
        /// </summary>
        public static CameraDevicePermission Read
        {
            get
            {
                // Each access builds a new instance, so two reads of Read are different objects;
                // compare them with == or Equals, which compare Value, never with ReferenceEquals.
                return new CameraDevicePermission(CameraDevicePermissionSetValue.Read);
            }
        }

        /// <summary>
        /// Gets the Edit Permission.
        /// </summary>
        public static CameraDevicePermission Edit
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.Edit);
            }
        }

        /// <summary>
        /// Gets the View Live Permission.
        /// </summary>
        public static CameraDevicePermission ViewLive
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ViewLive);
            }
        }

        /// <summary>
        /// Gets the View Restricted Live Permission.
        /// </summary>
        public static CameraDevicePermission ViewRestrictedLive
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ViewRestrictedLive);
            }
        }

        /// <summary>
        /// Gets the Playback Permission.
        /// </summary>
        public static CameraDevicePermission Playback
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.Playback);
            }
        }

        /// <summary>
        /// Gets the Playback Restricted Media Permission.
        /// </summary>
        public static CameraDevicePermission PlaybackRestrictedMedia
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.PlaybackRestrictedMedia);
            }
        }

        /// <summary>
        /// Gets the Read Remote Recordings Permission.
        /// </summary>
        public static CameraDevicePermission ReadRemoteRecordings
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadRemoteRecordings);
            }
        }

        /// <summary>
        /// Gets the Read Sequences Permission.
        /// </summary>
        public static CameraDevicePermission ReadSequences
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadSequences);
            }
        }

        /// <summary>
        /// Gets the Smart Search Permission.
        /// </summary>
        public static CameraDevicePermission SmartSearch
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.SmartSearch);
            }
        }

        /// <summary>
        /// Gets the Export Permission.
        /// </summary>
        public static CameraDevicePermission Export
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.Export);
            }
        }

        /// <summary>
        /// Gets the Create Bookmarks Permission.
        /// </summary>
        public static CameraDevicePermission CreateBookmarks
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.CreateBookmarks);
            }
        }

        /// <summary>
        /// Gets the Read Bookmarks Permission.
        /// </summary>
        public static CameraDevicePermission ReadBookmarks
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadBookmarks);
            }
        }

        /// <summary>
        /// Gets the Edit Bookmarks Permission.
        /// </summary>
        public static CameraDevicePermission EditBookmarks
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.EditBookmarks);
            }
        }

        /// <summary>
        /// Gets the Delete Bookmarks Permission.
        /// </summary>
        public static CameraDevicePermission DeleteBookmarks
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteBookmarks);
            }
        }

        /// <summary>
        /// Gets the Create Evidence Lock Permission.
        /// </summary>
        public static CameraDevicePermission CreateEvidenceLock
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.CreateEvidenceLock);
            }
        }

        /// <summary>
        /// Gets the Read Evidence Lock Permission.
        /// </summary>
        public static CameraDevicePermission ReadEvidenceLock
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadEvidenceLock);
            }
        }

        /// <summary>
        /// Gets the Delete Evidence Lock Permission.
        /// </summary>
        public static CameraDevicePermission DeleteEvidenceLock
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteEvidenceLock);
            }
        }

        /// <summary>
        /// Gets the Create Restricted Media Permission.
        /// </summary>
        public static CameraDevicePermission CreateRestrictedMedia
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.CreateRestrictedMedia);
            }
        }

        /// <summary>
        /// Gets the Read Restricted Media Permission.
        /// </summary>
        public static CameraDevicePermission ReadRestrictedMedia
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ReadRestrictedMedia);
            }
        }

        /// <summary>
        /// Gets the Delete Restricted Media Permission.
        /// </summary>
        public static CameraDevicePermission DeleteRestrictedMedia
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteRestrictedMedia);
            }
        }

        /// <summary>
        /// Gets the Start Manual Recording Permission.
        /// </summary>
        public static CameraDevicePermission StartManualRecording
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.StartManualRecording);
            }
        }

        /// <summary>
        /// Gets the Stop Manual Recording Permission.
        /// </summary>
        public static CameraDevicePermission StopManualRecording
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.StopManualRecording);
            }
        }

        /// <summary>
        /// Gets the AUX Commands Permission.
        /// </summary>
        public static CameraDevicePermission AuxCommands
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.AuxCommands);
            }
        }

        /// <summary>
        /// Gets the PTZ (Pan Tilt Zoom) Control Permission.
        /// </summary>
        public static CameraDevicePermission PtzControl
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.PtzControl);
            }
        }

        /// <summary>
        /// Gets the Activate PTZ Preset Permission.
        /// </summary>
        public static CameraDevicePermission ActivatePtzPreset
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ActivatePtzPreset);
            }
        }

        /// <summary>
        /// Gets the Manage Preset And Patrolling Permission.
        /// </summary>
        public static CameraDevicePermission ManagePresetAndPatrolling
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ManagePresetAndPatrolling);
            }
        }

        /// <summary>
        /// Gets the Manage Lock Preset Permission.
        /// </summary>
        public static CameraDevicePermission ManageLockPreset
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ManageLockPreset);
            }
        }

        /// <summary>
        /// Gets the Reserve PTZ Session Permission.
        /// </summary>
        public static CameraDevicePermission ReservePtzSession
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ReservePtzSession);
            }
        }

        /// <summary>
        /// Gets the Release PTZ Session Permission.
        /// </summary>
        public static CameraDevicePermission ReleasePtzSession
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.ReleasePtzSession);
            }
        }

        /// <summary>
        /// Gets the Delete Recordings Permission.
        /// </summary>
        public static CameraDevicePermission DeleteRecordings
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.DeleteRecordings);
            }
        }

        /// <summary>
        /// Gets the Lift Privacy Masking Permission.
        /// </summary>
        public static CameraDevicePermission LiftPrivacyMasking
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.LiftPrivacyMasking);
            }
        }

        /// <summary>
        /// Gets the Administrate Security Permission.
        /// </summary>
        public static CameraDevicePermission AdministrateSecurity
        {
            get
            {
                return new CameraDevicePermission(CameraDevicePermissionSetValue.AdministrateSecurity);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraDevicePermission"/> class.
        /// </summary>
        /// <param name="permissionValue"> The Camera Device Permission Set Value </param>
        internal CameraDevicePermission(CameraDevicePermissionSetValue permissionValue)
        {
            // The value is stored as given with no check, so any CameraDevicePermissionSetValue,
            // including a combined one, becomes a single permission here.
            this.Value = permissionValue;
        }

        /// <summary>
        /// Adds the provided two permissions and return the combined set.
        /// </summary>
        /// <param name="permissionLeft"> Left hand permission. </param>
        /// <param name="permissionRight"> Right hand permission. </param>
        /// <returns>Combined set of the passed in permissions. If a permission is passed in that includes other permissions
        /// (i.e. it is itself a set of several permissions) then all the permissions included will be added to the result set.</returns>
        public static CameraDevicePermissionSet Add(CameraDevicePermission permissionLeft, CameraDevicePermission permissionRight)
        {
            return permissionLeft + permissionRight;
        }

        /// <summary>
        /// Operator + is overloaded to permit to combine two instances of <see cref="CameraDevicePermission"/>.
        /// </summary>
        /// <param name="permissionLeft"> Left hand permission. </param>
        /// <param name="permissionRight"> Right hand permission. </param>
        /// <returns>Combined set of the passed in permissions. If a permission is passed in that includes other permissions
        /// (i.e. it is itself a set of several permissions) then all the permissions included will be added to the result set.</returns>
        public static CameraDevicePermissionSet operator +(CameraDevicePermission permissionLeft, CameraDevicePermission permissionRight)
        {
            // The left operand seeds a new set and the right one is merged in, so neither operand
            // is changed and every call returns a fresh set; a null operand goes straight to the
            // set constructor or SetBit unchecked.
            CameraDevicePermissionSet permission = new CameraDevicePermissionSet(permissionLeft);
            permission.SetBit(permissionRight);
            return permission;
        }

        /// <summary>
        /// Allows operands to be combined in a ( | or bitwise or) way. 
        /// </summary>
        /// <param name="permissionLeft"> Left hand Permission. </param>
        /// <param name="permissionRight"> Right hand Permission. </param>
        /// <returns>Returns an instance of <see cref="CameraDevicePermissionSet"/> corresponding to the appropriate bitwise or operation
        /// between the passed in parameters.</returns>
        [Pure]
        public static CameraDevicePermissionSet BitwiseOr(CameraDevicePermission permissionLeft, CameraDevicePermission permissionRight)
        {
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// Operator | is overloaded to permit to combine two instances of <see cref="CameraDevicePermission"/>.
        /// </summary>
        /// <param name="permissionLeft"> Left hand Permission. </param>
        /// <param name="permissionRight"> Right hand Permission. </param>
        /// <returns>Returns an instance of <see cref="CameraDevicePermissionSet"/> corresponding to the appropriate bitwise or operation
        /// between the passed in parameters.</returns>
        [Pure]
        public static CameraDevicePermissionSet operator |(CameraDevicePermission permissionLeft, CameraDevicePermission permissionRight)
        {
            // This does the same as operator +, so a | b and a + b give equal sets; a change to
            // one operator should be made to the other.
            CameraDevicePermissionSet permission = new CameraDevicePermissionSet(permissionLeft);
            permission.SetBit(permissionRight);
            return permission;
        }

        /// <summary>
        /// Checks if they both correspond to an instance of the same type or not.
        /// </summary>
        /// <param name="permissionLeft"> The first <see cref="CameraDevicePermission"/> for comparison. </param>
        /// <param name="permissionRight"> The second <see cref="CameraDevicePermission"/> for comparison. </param>
        public static bool Equals(CameraDevicePermission permissionLeft, CameraDevicePermission permissionRight)
        {
            // This static overload hides object.Equals(object, object) for two permission
            // arguments and routes through operator ==, so null handling matches it.
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Operator == is overloaded to permit to compare two instances of <see cref="CameraDevicePermission"/>.
        /// </summary>
        /// <param name="permissionLeft"> The left operand </param>
        /// <param name="permissionRight"> The right operand </param>
        /// <returns>True if the left operand equals the right operand, otherwise false</returns>
        public static bool operator ==(CameraDevicePermission permissionLeft, CameraDevicePermission permissionRight)
        {
            // object.Equals gives true for two nulls, false when only one is null, and otherwise
            // calls the overridden Equals(object), which compares Value.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Operator != is overloaded to permit to compare two instances of <see cref="CameraDevicePermission"/>.
        /// </summary>
        /// <param name="permissionLeft"> The left operand </param>
        /// <param name="permissionRight"> The right operand </param>
        /// <returns>True if the left operand does not equal the right operand, otherwise false</returns>
        public static bool operator !=(CameraDevicePermission permissionLeft, CameraDevicePermission permissionRight)
        {
            // Defined through == so the two operators can never disagree.
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Converts the <see cref="CameraDevicePermission"/> to the implicitly convertible class <see cref="CameraDevicePermissionSet"/>.
        /// </summary>
        /// <param name="permission">The permission.</param>
        /// <returns> Implicitly convertible <see cref="CameraDevicePermissionSet"/> </returns>
        [Pure]
        public static CameraDevicePermissionSet ToCameraDevicePermissionSet(CameraDevicePermission permission)
        {
            // Named counterpart of the implicit conversion below for languages without operator
            // overloading; both build a new set from one permission.
            return new CameraDevicePermissionSet(permission);
        }

        /// <summary>
        /// Converts the <see cref="CameraDevicePermission"/> to the implicitly convertible class <see cref="CameraDevicePermissionSet"/>.
        /// </summary>
        /// <param name="permission">The <see cref="CameraDevicePermission"/>.</param>
        /// <returns> Implicitly convertible <see cref="CameraDevicePermissionSet"/> </returns>
        [Pure]
        public static implicit operator CameraDevicePermissionSet(CameraDevicePermission permission)
        {
            // Because this conversion is implicit, a single permission can be passed anywhere a
            // CameraDevicePermissionSet is expected.
            return new CameraDevicePermissionSet(permission);
        }

        /// <summary>
        /// Checks if the <see cref="CameraDevicePermission"/> are equal or not.
        /// </summary>
        /// <param name="other">The <see cref="CameraDevicePermission"/> to check against</param>
        /// <returns> true if they are equal, otherwise false </returns>
        [Pure]
        public bool Equals(CameraDevicePermission other)
        {
            // This uses the overloaded ==, which calls object.Equals and then Equals(object)
            // again; for a non-null other that path comes back here, so the reference check below
            // must stay ahead of any change to operator ==.
            if (other == null)
            {
                return false;
            }

            // Same instance shortcut; equality is otherwise decided only by Value.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two separately created instances with the same Value are equal, matching GetHashCode
            // below.
            return this.Value == other.Value;
        }

        /// <summary>
        /// Checks if the <see cref="CameraDevicePermission"/> and the object are equal or not.
        /// </summary>
        /// <param name="obj">The object to check against</param>
        /// <returns> true if they are equal, otherwise false </returns>
        [Pure]
        public sealed override bool Equals(object obj)
        {
            var cameraDevicePermission = obj as CameraDevicePermission;

            // Non-permission objects and null both end up here and compare unequal.
            if (cameraDevicePermission == null)
            {
                return false;
            }

            return this.Equals(cameraDevicePermission);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
        public override int GetHashCode()
        {
            // The hash comes only from Value so that instances equal under Equals hash alike in
            // dictionaries and sets.
            return this.Value.GetHashCode();
        }
    }
}
