namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Class representing single permission for metadata device.
    /// You may combine values of this type together with '+' or '|' operator and create MetadataDevicePermissionSet.
    /// </summary>
    public sealed class MetadataDevicePermission : System.IEquatable<MetadataDevicePermission>
    {
        /// <summary>
        /// Holds the bit index used in a permission set; set once in the constructor, so an
        /// instance never changes after it is built.
        /// </summary>
        internal MetadataDevicePermissionSetValue Value { get; private set; }

        /// <summary>
        /// Gets permission for reading metadata device configuration.
        /// </summary>
        public static MetadataDevicePermission Read { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.Read); } }

        /// <summary>
        /// Gets permission for editing metadata device configuration.
        /// </summary>
        public static MetadataDevicePermission Edit { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.Edit); } }

        /// <summary>
        /// Gets permission for live video from metadata devices.        
        /// </summary>
        public static MetadataDevicePermission Live { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ViewLive); } }

        /// <summary>
        /// Gets permission for Viewing Restricted Media (Live).
        /// </summary>
        public static MetadataDevicePermission ViewRestrictedLive { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ViewRestrictedLive); } }

        /// <summary>
        /// Gets permission for playing back recordings from this device.
        /// </summary>
        public static MetadataDevicePermission Playback { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.Playback); } }

        /// <summary>
        /// Gets permission for playing back recordings that have restricted media associated with them from this device.
        /// </summary>
        public static MetadataDevicePermission PlaybackRestrictedMedia { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.PlaybackRestrictedMedia); } }

        /// <summary>
        /// Gets a value indicating whether one or more users can read the remote recordings of this camera.
        /// </summary>
        public static MetadataDevicePermission ReadRemoteRecordings { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadRemoteRecordings); } }

        /// <summary>
        /// Gets a value indicating whether one or more users can read sequence information from the MeltaLio Smart Client.
        /// </summary>
        public static MetadataDevicePermission ReadSequences { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadSequences); } }

        /// <summary>
        /// Gets permission for exporting data from this camera.
        /// </summary>
        public static MetadataDevicePermission Export { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.Export); } }

        /// <summary>
        /// Gets permission for creating evidence locks that protect database information against deletion
        /// </summary>
        public static MetadataDevicePermission CreateEvidenceLock { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.CreateEvidenceLock); } }

        /// <summary>
        /// Gets permission for reading evidence locks information.
        /// </summary>
        public static MetadataDevicePermission ReadEvidenceLock { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadEvidenceLock); } }

        /// <summary>
        /// Gets permission for deleting evidence locks
        /// </summary>
        public static MetadataDevicePermission DeleteEvidenceLock { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.DeleteEvidenceLock); } }

        /// <summary>
        /// Gets permission for applying restricted media for a bookmark
        /// </summary>
        public static MetadataDevicePermission CreateRestrictedMedia { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.CreateRestrictedMedia); } }

        /// <summary>
        /// Gets permission for viewing restricted media on bookmarks
        /// </summary>
        public static MetadataDevicePermission ReadRestrictedMedia { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.ReadRestrictedMedia); } }

        /// <summary>
        /// Gets permission for deleting restricted media on bookmarks
        /// </summary>
        public static MetadataDevicePermission DeleteRestrictedMedia { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.DeleteRestrictedMedia); } }

        /// <summary>
        /// Gets permission for starting manual recordings (manual recorings can be disabled)
        /// </summary>
        public static MetadataDevicePermission StartManualRecording { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.StartManualRecording); } }

        /// <summary>
        /// Gets permission for stopping manual recordings (ie reverting to schedule)
        /// </summary>
        public static MetadataDevicePermission StopManualRecording { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.StopManualRecording); } }

        /// <summary>
        /// Gets permission for deleting recordings from this device.
        /// </summary>
        public static MetadataDevicePermission DeleteRecordings { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.DeleteRecordings); } }

        /// <summary>
        /// Gets permission administrating the Administrate Device Security section for this camera.
        /// </summary>
        public static MetadataDevicePermission AdministrateSecurity { get { return new MetadataDevicePermission(MetadataDevicePermissionSetValue.AdministrateSecurity); } }

        /// <summary>
        /// Internal so callers can only obtain the fixed permissions exposed by the static
        /// properties or by conversion from an action identifier.
        /// </summary>
        internal MetadataDevicePermission ( MetadataDevicePermissionSetValue permissionValue )
        {
            Value = permissionValue;
        }

        /// <summary>
        /// Performs a bitwise union of two metadata device permissions. 
        /// </summary> 
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with bit on for given metadata device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MetadataDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet Add(MetadataDevicePermission permissionLeft, MetadataDevicePermission permissionRight)
        {
            // Delegates to the + operator so that languages without operator overloading get the
            // same result.
            return permissionLeft + permissionRight;
        }

        /// <summary>
        /// Performs a bitwise union of two metadata device permissions. 
        /// </summary>
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with bit on for given metadata device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MetadataDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet operator +(MetadataDevicePermission permissionLeft, MetadataDevicePermission permissionRight)
        {
            // The left operand starts the set and the right one is switched on after it; because a
            // bit can only be switched on, the order has no effect on the result, and adding the
            // same permission twice gives a set with one bit.
            MetadataDevicePermissionSet result = new MetadataDevicePermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }
      
        /// <summary>
        /// Performs a bitwise inclusive OR operation. 
        /// </summary> 
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with bit on for given metadata device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MetadataDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet BitwiseOr(MetadataDevicePermission permissionLeft, MetadataDevicePermission permissionRight)
        {
            // Delegates to the | operator; the result is identical to Add.
            return permissionLeft | permissionRight;
        }

        /// <summary>
        /// Performs a bitwise inclusive OR operation. 
        /// </summary>
        /// <returns>
        /// New <see cref="MetadataDevicePermissionSet"/> instance with bit on for given metadata device permissions.
        /// </returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MetadataDevicePermission"/>. 
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static MetadataDevicePermissionSet operator |(MetadataDevicePermission permissionLeft, MetadataDevicePermission permissionRight)
        {
            // Identical to operator +: an OR of two single permissions is their union.
            MetadataDevicePermissionSet result = new MetadataDevicePermissionSet(permissionLeft);
            result.SetBit(permissionRight);
            return result;
        }

        /// <summary>
        /// Returns an indication whether two specified instances of <see cref="MetadataDevicePermission"/> class
        /// represent the same type of permission.
        /// </summary>
        /// <returns>true if permissionLeft and permissionRight represents the same type of permission; otherwise, false.</returns>
        /// <param name="permissionLeft">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        /// <param name="permissionRight">
        /// An instance of <see cref="MetadataDevicePermission"/>.
        /// </param>
        public static bool Equals(MetadataDevicePermission permissionLeft, MetadataDevicePermission permissionRight)
        {
            // Routes through == so the static Equals keeps the same null handling as the operator.
            return permissionLeft == permissionRight;
        }

        /// <summary>
        /// Determines whether two specified instances of <see cref="MetadataDevicePermission"/> class
        /// represent the same type of permission.
        /// </summary>
        public static bool operator ==(MetadataDevicePermission permissionLeft, MetadataDevicePermission permissionRight)
        {
            // object.Equals returns true when both are null, false when only one is null, and
            // otherwise calls the instance Equals(object); this avoids recursing into this
            // operator.
            return object.Equals(permissionLeft, permissionRight);
        }

        /// <summary>
        /// Determines whether two specified instances of <see cref="MetadataDevicePermission"/> class
        /// do not represent the same type of permission.
        /// </summary>
        public static bool operator !=(MetadataDevicePermission permissionLeft, MetadataDevicePermission permissionRight)
        {
            // Defined as the negation of == so the two operators can never disagree.
            return !(permissionLeft == permissionRight);
        }

        /// <summary>
        /// Converts instance of <see cref="MetadataDevicePermission"/> to an instance of <see cref="MetadataDevicePermissionSet"/>.
        /// </summary>
        /// <returns>New <see cref="MetadataDevicePermissionSet"/> instance with bit on for given <see cref="MetadataDevicePermission"/>.</returns>
        public static MetadataDevicePermissionSet ToMetadataDevicePermissionSet(MetadataDevicePermission permission)
        {
            // Named alternative to the implicit conversion for languages without conversion
            // operators.
            return new MetadataDevicePermissionSet(permission);
        }

        /// <summary>
        /// Converts instance of <see cref="MetadataDevicePermission"/> to an instance of <see cref="MetadataDevicePermissionSet"/>.
        /// </summary>
        /// <returns>New <see cref="MetadataDevicePermissionSet"/> instance with bit on for given metadata device permissions.</returns>
        public static implicit operator MetadataDevicePermissionSet(MetadataDevicePermission permission)
        {
            // Implicit, so a single permission can be passed wherever a set is expected; each
            // conversion creates a new set.
            return new MetadataDevicePermissionSet(permission);
        }

        /// <summary>
        /// Returns true if other's value matches the called instance's value.
        /// </summary>
        /// <returns>Returns true if other's value matches the called instance's value.</returns> 
        public bool Equals(MetadataDevicePermission other)
        {
            // Cast to object so the null test does not call the overloaded == and recurse.
            if ((object)other == null)
                return false;

            // Shortcut for the same instance; the value comparison below would give the same
            // answer.
            if (object.ReferenceEquals(this, other))
                return true;

            // Equality is by permission value only, matching GetHashCode, which hashes the same
            // value.
            return Value == other.Value;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public sealed /* don't override */ override bool Equals(object obj)
        {
            // Any object of another type, including a set holding only this permission, is not
            // equal.
            var permission = obj as MetadataDevicePermission;
            if ((object)permission == null)
                return false;
            // Binds to the typed overload, since permission is statically a
            // MetadataDevicePermission.
            return Equals(permission);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // Equal permissions share one Value, so they hash alike as Equals requires.
            return Value.GetHashCode();
        }
    }
}
