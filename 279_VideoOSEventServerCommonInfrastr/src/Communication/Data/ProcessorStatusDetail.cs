using System;

namespace VideoOS.EventServer.Common.Infrastructure.Communication.Data
{
    /// <summary>
    ///     Event server data class representing the processor status.
    /// </summary>
    public class ProcessorStatusDetail : IProcessorStatusDetail
    {
        /// <summary>
        /// Constructor for ProcessorStatusDetail.
        /// </summary>
        /// <remarks>
        /// Constructor for ProcessorStatusDetail.
        /// </remarks>
        public ProcessorStatusDetail()
        {
        }

        /// <summary>
        /// Constructor for ProcessorStatusDetail
        /// The easiest way to create a copy - with value semantics
        /// </summary>
        /// <remarks>
        /// Constructor for ProcessorStatusDetail
        /// The easiest way to create a copy - with value semantics
        /// </remarks>
        public ProcessorStatusDetail(IProcessorStatusDetail processorStatusDetail)
        {
            // Copies both properties, so the new instance does not track later changes to the
            // source.
            Timestamp = processorStatusDetail.Timestamp;
            PercentProcessorTime = processorStatusDetail.PercentProcessorTime;
        }

        /// <summary>
        /// Timestamp for when the event was last created, i.e. when the monitoring was performed
        /// </summary>
        public virtual DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the amount of average processor utilization,
        /// taking all processors into account
        /// </summary>
        public virtual ulong PercentProcessorTime { get; set; }
    }
}
