namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class representing single permission for microphone device.
    /// You may combine values of this type together with '+' or '|' operator and create MicrophoneDevicePermissionSet.
    /// </summary>
    public sealed class MicrophoneDevicePermission : System.IEquatable<MicrophoneDevicePermission>
    {
        /// <summary>
        /// Holds the bit index used in a microphone permission set; it is fixed when the instance
        /// is built.
        /// </summary>
        internal MicrophoneDevicePermissionSetValue Value { get; private set; }

        /// <summary>
        /// Gets permission for reading microphone device configuration.
        /// </summary>
        public static MicrophoneDevicePermission Read { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Read); } }

        /// <summary>
        /// Gets permission for editing microphone device configuration.
        /// </summary>
        public static MicrophoneDevicePermission Edit { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Edit); } }

        /// <summary>
        /// Gets permission for live audio from microphone devices.        
        /// </summary>
        public static MicrophoneDevicePermission Listen { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Listen); } }
        
        /// <summary>
        /// Gets permission for listening to restricted audio from microphone devices.     
        /// </summary>
        public static MicrophoneDevicePermission ListenRestricted { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ListenRestricted); } }


        /// <summary>
        /// Gets permission for play back video from this microphone device.
        /// </summary>
        public static MicrophoneDevicePermission Playback { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Playback); } }

        /// <summary>
        /// Gets permission for playing back recordings that have restricted media associated with them from this microphone.
        /// </summary>
        public static MicrophoneDevicePermission PlaybackRestrictedMedia { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.PlaybackRestrictedMedia); } }

        /// <summary>
        /// Gets a value indicating whether one or more users can read the remote recordings of this microphone.
        /// </summary>
        public static MicrophoneDevicePermission ReadRemoteRecordings { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadRemoteRecordings); } }

        /// <summary>
        /// Gets a value indicating whether one or more users can read sequence information from the MeltaLio Smart Client.
        /// </summary>
        public static MicrophoneDevicePermission ReadSequences { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadSequences); } }

        /// <summary>
        /// Gets permission for exporting data from this microphone.
        /// </summary>
        public static MicrophoneDevicePermission Export { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.Export); } }
       
        /// <summary>
        /// Gets permission for creating bookmarks for video from this microphone.
        /// </summary>
        public static MicrophoneDevicePermission CreateBookmarks { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.CreateBookmarks); } }

        /// <summary>
        /// Gets permission for reading bookmarks information for this microphone.
        /// </summary>
        public static MicrophoneDevicePermission ReadBookmarks { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadBookmarks); } }

        /// <summary>
        /// Gets permission for editing bookmarks for video from this microphone.
        /// </summary>
        public static MicrophoneDevicePermission EditBookmarks { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.EditBookmarks); } }

        /// <summary>
        /// Gets permission for deleting bookmarks from this microphone.
        /// </summary>
        public static MicrophoneDevicePermission DeleteBookmarks { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteBookmarks); } }

        /// <summary>
        /// Gets permission for creating evidence locks that protect database information against deletion
        /// </summary>
        public static MicrophoneDevicePermission CreateEvidenceLock { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.CreateEvidenceLock); } }

        /// <summary>
        /// Gets permission for reading evidence locks information.
        /// </summary>
        public static MicrophoneDevicePermission ReadEvidenceLock { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadEvidenceLock); } }

        /// <summary>
        /// Gets permission for deleting evidence locks
        /// </summary>
        public static MicrophoneDevicePermission DeleteEvidenceLock { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteEvidenceLock); } }

        /// <summary>
        /// Gets permission for applying restricted media for a bookmark
        /// </summary>
        public static MicrophoneDevicePermission CreateRestrictedMedia { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.CreateRestrictedMedia); } }

        /// <summary>
        /// Gets permission for viewing restricted media on bookmarks
        /// </summary>
        public static MicrophoneDevicePermission ReadRestrictedMedia { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.ReadRestrictedMedia); } }

        /// <summary>
        /// Gets permission for deleting restricted media on bookmarks
        /// </summary>
        public static MicrophoneDevicePermission DeleteRestrictedMedia { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteRestrictedMedia); } }

        /// <summary>
        /// Gets permission for starting manual recordings (manual recorings can be disabled)
        /// </summary>
        public static MicrophoneDevicePermission StartManualRecording { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.StartManualRecording); } }

        /// <summary>
        /// Gets permission for stopping manual recordings (ie reverting to schedule)
        /// </summary>
        public static MicrophoneDevicePermission StopManualRecording { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.StopManualRecording); } }

        /// <summary>
        /// Gets permission for deleting recordings from this microphone.
        /// </summary>
        public static MicrophoneDevicePermission DeleteRecordings { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.DeleteRecordings); } }

        /// <summary>
        /// Gets permission administrating the Administrate Device Security section for this microphone.
        /// </summary>
        public static MicrophoneDevicePermission AdministrateSecurity { get { return new MicrophoneDevicePermission(MicrophoneDevicePermissionSetValue.AdministrateSecurity); } }

        /// <summary>
        /// Internal so callers can only obtain the fixed permissions exposed by the static
        /// properties.
        /// </summary>
        internal MicrophoneDevicePermission ( MicrophoneDevicePermissionSetValue permissionValue )
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Performs a bitwise union of two microphone device permissions. 
        /// </summary> 
        /// <returns>
        /// New <see cref="MicrophoneDevicePermissionSet"/> instance with bit on for given microphone device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MicrophoneDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MicrophoneDevicePermission"/>.
        /// </param>
        public static MicrophoneDevicePermissionSet Add(MicrophoneDevicePermission permissionLeft, MicrophoneDevicePermission permissionRight)
        {
            // Delegates to the + operator so that languages without operator overloading get the
            // same result.
            return permissionLeft + permissionRight;
        }

        /// <summary>
        /// Performs a bitwise union of two microphone device permissions. 
        /// </summary>
        /// <returns>
        /// New <see cref="MicrophoneDevicePermissionSet"/> instance with bit on for given microphone device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MicrophoneDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MicrophoneDevicePermission"/>.
        /// </param>
        public static MicrophoneDevicePermissionSet operator +(MicrophoneDevicePermission permissionLeft, MicrophoneDevicePermission permissionRight)
        {
            // The result holds both bits; if both operands are the same permission, the set holds
            // only one bit.
            MicrophoneDevicePermissionSet result = new MicrophoneDevicePermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }
      
        /// <summary>
        /// Performs a bitwise inclusive OR operation. 
        /// </summary> 
        /// <returns>
        /// New <see cref="MicrophoneDevicePermissionSet"/> instance with bit on for given microphone device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MicrophoneDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MicrophoneDevicePermission"/>.
        /// </param>
        public static MicrophoneDevicePermissionSet BitwiseOr(MicrophoneDevicePermission permissionLeft, MicrophoneDevicePermission permissionRight)
        {
            // Delegates to the | operator; the result is identical to Add.
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// Performs a bitwise inclusive OR operation. 
        /// </summary>
        /// <returns>
        /// New <see cref="MicrophoneDevicePermissionSet"/> instance with bit on for given microphone device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MicrophoneDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MicrophoneDevicePermission"/>.
        /// </param>
        public static MicrophoneDevicePermissionSet operator |(MicrophoneDevicePermission permissionLeft, MicrophoneDevicePermission permissionRight)
        {
            // Same union as operator +; OR and plus are interchangeable for single permissions.
            MicrophoneDevicePermissionSet result = new MicrophoneDevicePermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Returns an indication whether two specified instances of <see cref="MicrophoneDevicePermission"/> class
        /// represent the same type of permission.
        /// </summary>
        /// <returns>true if permissionLeft and permissionRight represents the same type of permission; otherwise, false.</returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MicrophoneDevicePermission"/>.
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MicrophoneDevicePermission"/>.
        /// </param>
        public static bool Equals(MicrophoneDevicePermission permissionLeft, MicrophoneDevicePermission permissionRight)
        {
            // Routes through == so the static Equals keeps the operator's null handling.
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Determines whether two specified instances of <see cref="MicrophoneDevicePermission"/> class
        /// represent the same type of permission.
        /// </summary>
        public static bool operator ==(MicrophoneDevicePermission permissionLeft, MicrophoneDevicePermission permissionRight)
        {
            // object.Equals treats two nulls as equal and a single null as unequal before calling
            // Equals(object), so this operator does not recurse.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Determines whether two specified instances of <see cref="MicrophoneDevicePermission"/> class
        /// do not represent the same type of permission.
        /// </summary>
        public static bool operator !=(MicrophoneDevicePermission permissionLeft, MicrophoneDevicePermission permissionRight)
        {
            // Defined as the negation of == so the two operators never disagree.
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Converts instance of <see cref="MicrophoneDevicePermission"/> to an instance of <see cref="MicrophoneDevicePermissionSet"/>.
        /// </summary>
        /// <returns>New <see cref="MicrophoneDevicePermissionSet"/> instance with bit on for given <see cref="MicrophoneDevicePermission"/>.</returns>
        public static MicrophoneDevicePermissionSet ToMicrophoneDevicePermissionSet(MicrophoneDevicePermission permission)
        {
            // Named alternative to the implicit conversion for languages without conversion
            // operators.
            return new MicrophoneDevicePermissionSet(permission);
        }

        /// <summary>
        /// Converts instance of <see cref="MicrophoneDevicePermission"/> to an instance of <see cref="MicrophoneDevicePermissionSet"/>.
        /// </summary>
        /// <returns>New <see cref="MicrophoneDevicePermissionSet"/> instance with bit on for given microphone device permissions.</returns>
        public static implicit operator MicrophoneDevicePermissionSet(MicrophoneDevicePermission permission)
        {
            // Implicit, so a single permission can be used wherever a set is expected; each
            // conversion creates a new set.
            return new MicrophoneDevicePermissionSet(permission);
        }

        /// <summary>
        /// Returns true if other's value matches the called instance's value.
        /// </summary>
        /// <returns>Returns true if other's value matches the called instance's value.</returns> 
        public bool Equals(MicrophoneDevicePermission other)
        {
            // Cast to object so this null test does not call the overloaded == and recurse.
            if ((object)other == null)
                return false;

            // Shortcut for the same instance; the value comparison below would give the same
            // answer.
            if (object.ReferenceEquals(this, other))
                return true;

            // Equality is by permission value only, the same value GetHashCode hashes.
            return Value == other.Value;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public sealed /* don't override */ override bool Equals(object obj)
        {
            // Objects of other types, such as a set holding this one permission, are never equal.
            var permission = obj as MicrophoneDevicePermission;
            if ((object)permission == null)
                return false;
            return Equals(permission);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Equal permissions share one Value and so hash alike, as Equals requires.
            return Value.GetHashCode();
        }
    }
}
