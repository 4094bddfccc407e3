using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    public class UpdateRecorderTaskProgressCommand : CommonCommandBase
    {
        public long TaskId { get; set; }

        public int PercentComplete { get; set; }

        public string Details { get; set; }

        /// <summary>
        /// The status is a raw int whose meaning is defined by the handler.
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// The end time is passed through unchanged.
        /// </summary>
        public DateTime EndTime { get; set; }

        public UpdateRecorderTaskProgressCommand(long taskId, int percentComplete, string details, int status, 
            DateTime endTime)
        {
            TaskId = taskId;
            PercentComplete = percentComplete;
            Details = details;
            Status = status;
            EndTime = endTime;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(UpdateRecorderTaskProgressCommand)"/> method.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(UpdateRecorderTaskProgressCommand)"/> method to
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
