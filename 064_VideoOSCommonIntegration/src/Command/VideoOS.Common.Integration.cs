/*
 * Response types for database operations, each bound to one DatabaseOperation value that it passes
 * to the DatabaseResponse base. The parameterless constructors pass only that operation, while the
 * two-argument ones also forward a status and a message. All are marked Serializable, so instances
 * can be carried through .NET serialization along with their base state.
 */
namespace VideoOS.Common.Integration.Command
{
    [System.Serializable]
    public class DatabaseResponseRemoveStorage : DatabaseResponse
    {
        public DatabaseResponseRemoveStorage() : base(DatabaseOperation.RemoveStorage) {}
        public DatabaseResponseRemoveStorage(DatabaseResponseStatus status, string message) : base(DatabaseOperation.RemoveStorage, status, message) {}
    }

    [System.Serializable]
    public class DatabaseResponseRemoveArchive : DatabaseResponse
    {
        public DatabaseResponseRemoveArchive() : base(DatabaseOperation.RemoveArchive) {}
        public DatabaseResponseRemoveArchive(DatabaseResponseStatus status, string message) : base(DatabaseOperation.RemoveArchive, status, message) {}
    }

    [System.Serializable]
    public class DatabaseResponseMoveDeviceError : DatabaseResponse
    {
        /// <summary>
        /// There is no parameterless constructor, so a move-device error always carries a status
        /// and an error text.
        /// </summary>
        public DatabaseResponseMoveDeviceError(DatabaseResponseStatus status, string error) : base(DatabaseOperation.MoveDevice, status, error) {}
        /// <summary>
        /// Shorthand that fixes the status to DatabaseResponseStatus.Error, so callers supply only
        /// the text.
        /// </summary>
        public DatabaseResponseMoveDeviceError(string error) : base(DatabaseOperation.MoveDevice, DatabaseResponseStatus.Error, error) {}
    }

    [System.Serializable]
    public class DatabaseResponseEmptyTable : DatabaseResponse
    {
        public DatabaseResponseEmptyTable() : base(DatabaseOperation.EmptyTable) {}
        public DatabaseResponseEmptyTable(DatabaseResponseStatus status, string message) : base(DatabaseOperation.EmptyTable, status, message) {}
    }

    [System.Serializable]
    public class DatabaseResponseDeleteTable : DatabaseResponse
    {
        public DatabaseResponseDeleteTable() : base(DatabaseOperation.DeleteTable) {}
        public DatabaseResponseDeleteTable(DatabaseResponseStatus status, string message) : base(DatabaseOperation.DeleteTable, status, message) {}
    }

    [System.Serializable]
    public class DatabaseResponseStorageExists : DatabaseResponse
    {
        public DatabaseResponseStorageExists() : base(DatabaseOperation.StorageExists) {}
        public DatabaseResponseStorageExists(DatabaseResponseStatus status, string message) : base(DatabaseOperation.StorageExists, status, message) {}
    }

    [System.Serializable]
    public class DatabaseResponseArchiveExists : DatabaseResponse
    {
        /// <summary>
        /// Reports DatabaseOperation.Undefined as its operation, so code that switches on the
        /// operation value cannot tell this response apart by that value alone.
        /// </summary>
        public DatabaseResponseArchiveExists() : base(DatabaseOperation.Undefined) {}
        public DatabaseResponseArchiveExists(DatabaseResponseStatus status, string message) : base(DatabaseOperation.Undefined, status, message) {}
    }
}
