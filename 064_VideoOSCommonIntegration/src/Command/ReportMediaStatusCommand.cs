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
        public MediaStatusEntry2[] MediaStatus { get; private set; }

        /// <summary>
        /// The earliest media time of each track; none from a recorder that reports by device only.
        /// </summary>
        [DataMember]
        public TrackStatusEntry[] TrackStatus { get; private set; }

        public ReportMediaStatusCommand(MediaStatusEntry[] status)
        {
            // Null is rejected, but an empty array is allowed and gives a report with no entries.
            if (status == null)
                throw new ArgumentNullException("status");

            // The entries are copied so later changes to the caller's array do not alter the report.
            MediaStatus = Array.ConvertAll(status, entry => new MediaStatusEntry2(entry.DeviceId, entry.MediaRetentionTime));
            TrackStatus = new TrackStatusEntry[0];
        }

        public ReportMediaStatusCommand(MediaStatusEntry2[] status, TrackStatusEntry[] trackStatus)
        {
            MediaStatus = status ?? throw new ArgumentNullException(nameof(status));
            TrackStatus = trackStatus ?? new TrackStatusEntry[0];
        }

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
