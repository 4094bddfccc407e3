namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    using System;

    /// <summary>
    /// Interface for the memory status detail.
    /// </summary>
    public interface IMemoryStatusDetail
    {
        /// <summary>
        /// Timestamp.
        /// </summary>
        DateTime Timestamp { get; set; }

        /// <summary>
        /// Total physical memory.
        /// </summary>
        ulong TotalPhysicalMemory { get; set; }

        /// <summary>
        /// Available physical memory.
        /// </summary>
        ulong AvailablePhysicalMemory { get; set; }

        /// <summary>
        /// Used physical memory (read only).
        /// </summary>
        ulong UsedPhysicalMemory { get; }

        /// <summary>
        /// Commit limit.
        /// </summary>
        ulong CommitLimit { get; set; }

        /// <summary>
        /// Commited free (read only).
        /// </summary>
        ulong CommittedFree { get; }

        /// <summary>
        /// Committed bytes.
        /// </summary>
        ulong CommittedBytes { get; set; }
    }
}
