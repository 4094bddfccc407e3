using System;

namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    /// <summary>
    ///     Event server data class representing the memory status.
    /// </summary>
    public class MemoryStatusDetail : IMemoryStatusDetail
    {
        /// <summary>
        /// Default constructor for MemoryStatusDetail.
        /// </summary>
        /// <remarks>
        /// Default constructor for MemoryStatusDetail.
        /// </remarks>
        public MemoryStatusDetail()
        {
        }

        /// <summary>
        /// Constructor for MemoryStatusDetail.
        /// The easiest way to create a copy - with value semantics
        /// </summary>
        /// <remarks>
        /// Constructor for MemoryStatusDetail.
        /// The easiest way to create a copy - with value semantics
        /// </remarks>
        public MemoryStatusDetail(IMemoryStatusDetail memoryStatusDetail)
        {
            Timestamp = memoryStatusDetail.Timestamp;
            TotalPhysicalMemory = memoryStatusDetail.TotalPhysicalMemory;
            AvailablePhysicalMemory = memoryStatusDetail.AvailablePhysicalMemory;
            CommittedBytes = memoryStatusDetail.CommittedBytes;
            CommitLimit = memoryStatusDetail.CommitLimit;
        }

        /// <summary>
        /// Timestamp for when the event was last created, i.e. when the monitoring was performed
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The total amount of memory available
        /// </summary>
        public ulong TotalPhysicalMemory { get; set; }

        /// <summary>
        /// The current amount of free memory
        /// </summary>
        public ulong AvailablePhysicalMemory { get; set; }

        /// <summary>
        /// Get the current amount of used memory
        /// </summary>
        public ulong UsedPhysicalMemory
        {
            // Assumes AvailablePhysicalMemory <= TotalPhysicalMemory; the ulong subtraction would
            // otherwise wrap to a huge value. Example: total 16 GiB, available 6 GiB gives 10 GiB
            // used.
            get { return TotalPhysicalMemory - AvailablePhysicalMemory; }
        }

        /// <summary>
        /// Get the limit of the committed memory, i.e. the size of the page file
        /// </summary>
        public ulong CommitLimit { get; set; }

        /// <summary>
        /// Get the amount of free page file, i.e. the amount of reserved memory which has not passed into committed state
        /// </summary>
        public ulong CommittedFree
        {
            // Same precondition: CommittedBytes must not exceed CommitLimit. Example: limit 24
            // GiB, committed 9 GiB gives 15 GiB free.
            get { return CommitLimit - CommittedBytes; }
        }

        /// <summary>
        /// Get the amount of committed memory, i.e. the amount of reserved memory which has already been served from the page file
        /// </summary>
        public ulong CommittedBytes { get; set; }
    }
}
