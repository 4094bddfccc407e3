using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    public class RecorderTaskSuccessCommand : CommonCommandBase
    {
        /// <summary>
        /// The id of the recorder task that succeeded.
        /// </summary>
        public long TaskId { get; set; }

        /// <summary>
        /// The result text is forwarded as given and may be null.
        /// </summary>
        public string Result { get; set; }

        public RecorderTaskSuccessCommand(long taskId, string result)
        {
            TaskId = taskId;
            Result = result;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(RecorderTaskSuccessCommand)"/> method.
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
        /// Calls the <see cref="ICommandVisitor.Visit(RecorderTaskSuccessCommand)"/> method to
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
