using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Represents the storage used by or a existing table
    /// </summary>
    internal interface ILiveTableStorage
    {
        /// <summary>
        /// Gets the id of the table
        /// </summary>
        Guid TableId { get; }
        /// <summary>
        /// Gets the id of the storage where the table exists
        /// </summary>
        Guid StorageId { get; }
    }
}
