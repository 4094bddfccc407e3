using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The ReportMediaStatusCommand command encapsulates the data relevant for a ReportMediaStatus command
    /// </summary>
    [Serializable]
    [DataContract]
    public class ReportMediaStatusCommand : CommonCommandBase
    {
        /// <summary>
        /// Contains the media status
        /// </summary>
        [DataMember]
        public MediaStatusEntry[] MediaStatus { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ReportMediaStatusCommand class.
        /// </summary>
        /// <param name="status">The media status entries</param>
        public ReportMediaStatusCommand(MediaStatusEntry[] status)
        {
            // Null is rejected, but an empty array is allowed and gives a report with no entries.
            if (status == null)
                throw new ArgumentNullException("status");

            // The array is copied so later changes to the caller's array do not alter the report;
            // the entries themselves are shared.
            MediaStatus = new MediaStatusEntry[status.Length];
            status.CopyTo(MediaStatus, 0);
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
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
