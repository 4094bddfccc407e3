using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    public class RecorderTaskStoppedCommand : CommonCommandBase
    {
        public long TaskId { get; set; }

        /// <summary>
        /// The id of the recorder task that stopped.
        /// </summary>
        public RecorderTaskStoppedCommand(long taskId)
        {
            TaskId = taskId;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(RecorderTaskStoppedCommand)"/> method.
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
        /// Calls the <see cref="ICommandVisitor.Visit(RecorderTaskStoppedCommand)"/> method to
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
