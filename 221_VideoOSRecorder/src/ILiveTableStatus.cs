using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Provides information of the status of a live table
    /// </summary>
    internal interface ILiveTableStatus
    {
        /// <summary>
        /// Gets the id of the tabel
        /// </summary>
        Guid TableId { get; }

        /// <summary>
        /// Indicates whether the table should exist
        /// </summary>
        bool TableExist { get; }
    }
}
