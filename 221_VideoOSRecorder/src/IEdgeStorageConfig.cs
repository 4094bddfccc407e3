// ReSharper disable InconsistentNaming
namespace VideoOS.Recorder
{
    /// <summary>
    /// The configuration for edge storage
    /// </summary>
    public interface IEdgeStorageConfig
    {
        /// <summary>
        /// Gets the maximum number of seconds to from current time to skip after startup or error in automatic sequencing of retrieval jobs
        /// </summary>
        int StartupRetrieveSeconds { get; }

        /// <summary>
        /// Gets the maximum number of seconds to skip from current time on failover before up-to-date after correcting a failing edge retrieval
        /// </summary>
        int FailoverSkipRetrieveSeconds { get; }

        /// <summary>
        /// Gets the edge retrieval job thread max stack size in bytes
        /// </summary>
        int JobThreadMaxStackSize { get; }

        /// <summary>
        /// Gets the maximum number of simultaneous edge storage retrieval jobs
        /// </summary>
        int MaxSimultaneousJobs { get; }

        /// <summary>
        /// Gets the maximum number of total edge storage retrieval jobs (one per device)
        /// </summary>
        int MaxJobsAcrossHardware { get; }

        /// <summary>
        /// Gets the minimum number of seconds for an edge storage retrieval job
        /// </summary>
        int JobMinSeconds { get; }

        /// <summary>
        /// Gets the milliseconds period for updating edge storage maxs
        /// </summary>
        int PeriodicUpdateMilliseconds { get; }

        /// <summary>
        /// Gets the milliseconds period for writing finished jobs to finished_jobs.xml
        /// </summary>
        int WriteFinishedJobsXmlMilliseconds { get; }

        /// <summary>
        /// Gets a value indicating whether edge retrieval should be enabled on start up
        /// </summary>
        bool DisableAutomaticRetrievalOnStartup { get; }
    }
}
