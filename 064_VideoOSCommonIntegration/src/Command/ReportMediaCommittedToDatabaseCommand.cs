using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Media committed to database report.
    /// </summary>
    public class ReportMediaCommittedToDatabaseCommand : CommonCommandBase, ICommandWithSource
    {
        /// <summary>
        /// Gets device Id for which data is committed.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// BeginTime of committed data.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// EndTime of committed data.
        /// </summary>
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Gets the source id
        /// </summary>
        public Guid SourceId { [System.Diagnostics.DebuggerStepThrough] get => DeviceId; }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportMediaCommittedToDatabaseCommand"/> class.
        /// </summary>
        /// <param name="deviceId">Device Id.</param>
        /// <param name="startTime">Start time of recording.</param>
        /// <param name="endTime">End time of recording.</param>
        public ReportMediaCommittedToDatabaseCommand(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            // The time range is stored as given; no ordering between start and end is enforced.
            DeviceId = deviceId;
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // The null check runs before the first await, but in an async method the exception
            // surfaces through the returned task.
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            await visitor.Visit(this);
        }
    }
}
