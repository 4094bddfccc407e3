using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Tells the Mobile Server that edge streaming jobs have changed (probably they are queued up now).
    /// </summary>
    public class EdgeJobUpdatedCommand : CommonCommandBase
    {
        /// <summary>
        /// Device id where changes have happened.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Time interval start for possibly affected edge related jobs.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Time interval end for possibly affected edge related jobs (typically DateTime.MaxValue).
        /// </summary>
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Constructs a new EdgeJobUpdatedCommand.
        /// </summary>
        public EdgeJobUpdatedCommand(Guid deviceId, DateTime startTime, DateTime endTime)
        {
            DeviceId = deviceId;
            StartTime = startTime;
            // Start and end are not checked for order; per the property comment, EndTime is
            // typically DateTime.MaxValue for an open-ended interval.
            EndTime = endTime;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(EdgeJobUpdatedCommand)"/> method.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Dispatches to the visitor overload for edge job updates.
            visitor.Visit(this);
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(EdgeJobUpdatedCommand)"/> method to
        /// complete the requests.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        /// <returns>
        /// Task completing the execution of the request.
        /// </returns>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
