/*
 * Holds the read, write and truncate permissions on a recording storage and builds a set from the
 * server's action ids by searching slot by slot for the id whose string matches, instead of
 * keeping a second switch.
 */
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// A set of RecordingStoragePermissions.
    /// </summary>
    public sealed partial class RecordingStoragePermissionSet : PermissionSetBase
    {
        public bool Read
        {
            get { return PermissionStorage[(int)RecordingStoragePermissionSetValue.Read]; }
        }

        public bool Write
        {
            get { return PermissionStorage[(int)RecordingStoragePermissionSetValue.Write]; }
        }

        public bool Truncate
        {
            get { return PermissionStorage[(int)RecordingStoragePermissionSetValue.Truncate]; }
        }

        protected override int NumberOfElements
        {
            get { return 3; }
        }

        protected override string PermissionEnumToString(int value)
        {
            switch (value)
            {
                case (int)RecordingStoragePermissionSetValue.Read: return "GENERIC_READ";
                case (int)RecordingStoragePermissionSetValue.Write: return "GENERIC_WRITE";
                case (int)RecordingStoragePermissionSetValue.Truncate: return "TRUNCATE";
                default:
                    throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "value", value));
            }
        }

        /// <summary>
        /// The set that holds the one permission that the server's action id stands for.
        /// </summary>
        internal static RecordingStoragePermissionSet CreateFromActionId(string actionId)
        {
            var permissionSet = new RecordingStoragePermissionSet();
            // Tries each slot in turn; e.g. "TRUNCATE" misses at the Read and Write slots and
            // matches at the Truncate slot, which is then the only slot set. The loop relies on
            // every index below NumberOfElements being a case of PermissionEnumToString, which
            // throws otherwise.
            for (int i = 0; i < permissionSet.NumberOfElements; i++)
            {
                if (permissionSet.PermissionEnumToString(i) == actionId)
                {
                    permissionSet.PermissionStorage[i] = true;
                    return permissionSet;
                }
            }
            // Reached only when no slot matched, e.g. for an unknown or differently cased id.
            throw new InternalVmoException(string.Format(Resources.InvalidArgumentValue, "actionId", actionId));
        }

        internal override PermissionSetBase CreateFromActionId(string[] actionIdArray)
        {
            var permissionSet = new RecordingStoragePermissionSet();
            foreach (string actionId in actionIdArray)
            {
                // ORs each single-permission set into the result, so duplicates change nothing and
                // an empty array gives an empty set.
                permissionSet.PermissionStorage.Or(CreateFromActionId(actionId).PermissionStorage);
            }
            return permissionSet;
        }
    }
}
