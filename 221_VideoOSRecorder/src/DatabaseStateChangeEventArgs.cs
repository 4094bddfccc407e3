/*
 * Event data for the outcome of adding a storage's database, carrying the storage GUID and whether
 * the add succeeded or failed.
 */
using System;

namespace VideoOS.Recorder
{
    public class DatabaseStateChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Private, so instances come only from the two factories, each setting the matching change
        /// type.
        /// </summary>
        private DatabaseStateChangeEventArgs(Guid storageId)
        {
            StorageId = storageId;
        }

        public static DatabaseStateChangeEventArgs AddOk(Guid storageId)
        {
            var result = new DatabaseStateChangeEventArgs(storageId) { DatabaseStateChange = DatabaseStateChangeType.AddOk };
            return result;
        }
        public static DatabaseStateChangeEventArgs AddFailed(Guid storageId)
        {
            var result = new DatabaseStateChangeEventArgs(storageId) { DatabaseStateChange = DatabaseStateChangeType.AddFailed };
            return result;
        }

        /// <summary>
        /// Has a public setter, so a handler can change the value after the factory has set it.
        /// </summary>
        public DatabaseStateChangeType DatabaseStateChange { get; set; }
        public Guid StorageId { get; private set; }
    }

    public enum DatabaseStateChangeType : int
    {
        AddOk,
        AddFailed
    }
}
