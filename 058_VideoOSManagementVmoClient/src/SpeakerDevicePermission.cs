using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A single speaker permission compared by value; every static property hands out a new
    /// instance.
    /// </summary>
    public sealed class SpeakerDevicePermission : IEquatable<SpeakerDevicePermission>
    {
        /// <summary>
        /// Assigned only in the constructor, so the value is fixed for the life of the instance.
        /// </summary>
        internal SpeakerDevicePermissionSetValue Value { get; private set; }
        
        public static SpeakerDevicePermission Read
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Read); }
        }

        public static SpeakerDevicePermission Edit
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Edit); }
        }

        public static SpeakerDevicePermission Listen
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Listen); }
        }

        public static SpeakerDevicePermission ListenRestricted
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ListenRestricted); }
        }

        /// <summary>
        /// Speak is the only permission here that the microphone list does not have; the rest
        /// follow the microphone order by name.
        /// </summary>
        public static SpeakerDevicePermission Speak
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Speak); }
        }

        public static SpeakerDevicePermission Playback
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Playback); }
        }

        public static SpeakerDevicePermission PlaybackRestrictedMedia
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.PlaybackRestrictedMedia); }
        }

        public static SpeakerDevicePermission ReadRemoteRecordings
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadRemoteRecordings); }
        }

        public static SpeakerDevicePermission ReadSequences
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadSequences); }
        }

        public static SpeakerDevicePermission Export
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.Export); }
        }

        public static SpeakerDevicePermission CreateBookmarks
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.CreateBookmarks); }
        }

        public static SpeakerDevicePermission ReadBookmarks
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadBookmarks); }
        }

        public static SpeakerDevicePermission EditBookmarks
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.EditBookmarks); }
        }

        public static SpeakerDevicePermission DeleteBookmarks
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteBookmarks); }
        }

        public static SpeakerDevicePermission CreateEvidenceLock
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.CreateEvidenceLock); }
        }

        public static SpeakerDevicePermission ReadEvidenceLock
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadEvidenceLock); }
        }

        public static SpeakerDevicePermission DeleteEvidenceLock
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteEvidenceLock); }
        }

        public static SpeakerDevicePermission CreateRestrictedMedia
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.CreateRestrictedMedia); }
        }

        public static SpeakerDevicePermission ReadRestrictedMedia
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.ReadRestrictedMedia); }
        }

        public static SpeakerDevicePermission DeleteRestrictedMedia
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteRestrictedMedia); }
        }

        public static SpeakerDevicePermission StartManualRecording
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.StartManualRecording); }
        }

        public static SpeakerDevicePermission StopManualRecording
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.StopManualRecording); }
        }

        public static SpeakerDevicePermission DeleteRecordings
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.DeleteRecordings); }
        }

        public static SpeakerDevicePermission AdministrateSecurity
        {
            get { return new SpeakerDevicePermission(SpeakerDevicePermissionSetValue.AdministrateSecurity); }
        }
        
        /// <summary>
        /// Internal, so outside code gets permissions only through the static properties and every
        /// Value stays inside the enum.
        /// </summary>
        internal SpeakerDevicePermission(SpeakerDevicePermissionSetValue permissionValue)
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static SpeakerDevicePermissionSet Add(SpeakerDevicePermission permissionLeft, SpeakerDevicePermission permissionRight)
        {
            return permissionLeft + permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static SpeakerDevicePermissionSet operator +(SpeakerDevicePermission permissionLeft, SpeakerDevicePermission permissionRight)
        {
            // The new set holds the left permission and then the right one; when both are the same
            // the set has one bit.
            var microphoneDevicePermissions = new SpeakerDevicePermissionSet(permissionLeft);
            microphoneDevicePermissions.SetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static SpeakerDevicePermissionSet BitwiseOr(SpeakerDevicePermission permissionLeft, SpeakerDevicePermission permissionRight)
        {
            return permissionLeft | permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Adds a specified permission to a permission set.
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>Permission set with the added permission</returns>
        public static SpeakerDevicePermissionSet operator |(SpeakerDevicePermission permissionLeft, SpeakerDevicePermission permissionRight)
        {
            // Does exactly what + does, so a | b and a + b build equal sets.
            var microphoneDevicePermissions = new SpeakerDevicePermissionSet(permissionLeft);
            microphoneDevicePermissions.SetBit(permissionRight);
            return microphoneDevicePermissions;
        }

        /// <summary>
        /// Determines whether two specified SpeakerDevicePermission instances are equal. 
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>true if permissionLeft and permissionRight are equal; otherwise, false.</returns>
        public static bool Equals(SpeakerDevicePermission permissionLeft, SpeakerDevicePermission permissionRight)
        {
            return permissionLeft == permissionRight; // Uses overloaded operator
        }

        /// <summary>
        /// Determines whether two specified SpeakerDevicePermission instances are equal. 
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>true if permissionLeft and permissionRight are equal; otherwise, false.</returns>
        public static bool operator ==(SpeakerDevicePermission permissionLeft, SpeakerDevicePermission permissionRight)
        {
            // object.Equals handles nulls before calling the typed Equals, so null == null is true
            // and nothing throws.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Determines whether two specified SpeakerDevicePermission instances are equal. 
        /// </summary>
        /// <param name="permissionLeft">Permission</param>
        /// <param name="permissionRight">Permission</param>
        /// <returns>true if permissionLeft and permissionRight are not equal; otherwise, false.</returns>
        public static bool operator !=(SpeakerDevicePermission permissionLeft, SpeakerDevicePermission permissionRight)
        {
            // Defined as the negation of ==, so the two can never disagree.
            return (permissionLeft == permissionRight) == false;
        }

        /// <summary>
        /// Converts specified permission to SpeakerDevicePermissionSet
        /// </summary>
        /// <param name="permission">Permission to convert</param>
        /// <returns>Converted permission</returns>
        public static SpeakerDevicePermissionSet ToSpeakerDevicePermissionSet(SpeakerDevicePermission permission)
        {
            return new SpeakerDevicePermissionSet(permission);
        }

        /// <summary>
        /// Converts specified permission to SpeakerDevicePermissionSet
        /// </summary>
        /// <param name="permission">Permission to convert</param>
        /// <returns>Converted permission</returns>
        public static implicit operator SpeakerDevicePermissionSet(SpeakerDevicePermission permission)
        {
            // Implicit, so a lone permission can be passed where a set is expected; each
            // conversion makes a new set.
            return new SpeakerDevicePermissionSet(permission);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the SpeakerDevicePermission instance.
        /// </summary>
        /// <param name="other">An object to compare with this instance</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public bool Equals(SpeakerDevicePermission other)
        {
            // The overloaded == here goes through object.Equals, which returns false for null
            // without calling back into this method.
            if (other == null)
            {
                return false;
            }

            // A shortcut only; comparing the values would give the same result.
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            
            // Make compare on the permitted actions
            return Value == other.Value;
        }
        
        /// <summary>
        /// Determines whether the specified object is equal to the SpeakerDevicePermission instance.
        /// </summary>
        /// <param name="obj">An object to compare with this instance</param>
        /// <returns>true if obj and this instance are the same type and represent the same value; otherwise, false.</returns>
        public sealed override bool Equals(object obj)
        {
            var otherObject = obj as SpeakerDevicePermission;
            if (otherObject == null)
            {
                return false;
            }

            // Goes to the typed overload after the cast, so both Equals overloads always agree.
            return Equals(otherObject);
        }

        /// <summary>
        /// Works as hash function for SpeakerDevicePermission objects
        /// </summary>
        /// <returns>A hash code for an SpeakerDevicePermission object</returns>
        public override int GetHashCode()
        {
            // Uses the same Value that equality compares, keeping the hash consistent with Equals.
            return Value.GetHashCode();
        }
    }
}
