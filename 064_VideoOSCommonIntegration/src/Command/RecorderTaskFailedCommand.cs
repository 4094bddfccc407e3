using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    public class RecorderTaskFailedCommand : CommonCommandBase
    {
        public long TaskId { get; set; }

        public string Description { get; set; }

        public bool IsFatal { get; set; }

        /// <summary>
        /// The exception text is kept as a string so the command holds no exception object.
        /// </summary>
        public string ExceptionMessage { get; set; }

        public RecorderTaskFailedCommand(long taskId, string description, bool isFatal, string exceptionMessage)
        {
            TaskId = taskId;
            Description = description;
            IsFatal = isFatal;
            ExceptionMessage = exceptionMessage;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(RecorderTaskFailedCommand)"/> method.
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
        /// Calls the <see cref="ICommandVisitor.Visit(RecorderTaskFailedCommand)"/> method to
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
