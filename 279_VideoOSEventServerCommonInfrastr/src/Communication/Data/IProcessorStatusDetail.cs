namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    using System;

    /// <summary>
    /// Interface for the processor status detail.
    /// </summary>
    public interface IProcessorStatusDetail
    {
        /// <summary>
        /// Timestamp.
        /// </summary>
        DateTime Timestamp { get; set; }

        /// <summary>
        /// Percent processor time.
        /// </summary>
        ulong PercentProcessorTime { get; set; }
    }
}
