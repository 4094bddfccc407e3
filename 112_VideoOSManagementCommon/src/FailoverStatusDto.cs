using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// A simple data transfer object for <see cref="Failover"/> status. It is used to optimize
    /// data loading during overview display.
    /// </summary>
    [DataContract(Name = "FailoverStatus", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    [DebuggerDisplay("FailoverStatusDto, Status: {Status}, ConnectStatus: {ConnectStatus}, WatchingState: {WatchingState}, FailingRecorderId: {FailingRecorderId}")]
    public sealed class FailoverStatusDto : System.IEquatable<FailoverStatusDto>
    {
        /// <summary>
        /// Gets or sets the failover (live) state.
        /// </summary>
        [DataMember]
        public string Status { get; set; }
        /// <summary>
        /// Gets or sets the failover liveness, when configured.
        /// </summary>
        [DataMember]
        public string ConnectStatus { get; set; }

        /// <summary>
        /// Gets or sets the failover watch state.
        /// </summary>
        [DataMember]
        public string WatchingState { get; set; }

        /// <summary>
        /// Gets or sets the watch items for recorders this failover watch.
        /// </summary>
        [DataMember]
        public RecorderWatchItemDto[] RecorderWatchItems { get; set; }


        /// <summary>
        /// Gets or sets the communications errors to the failover's recording server.
        /// </summary>
        [DataMember]
        public CommunicationErrors LocalRecorderCommunicationErrors { get; set; }

        /// <summary>
        /// Gets or sets the host name of the failing recorder.
        /// It will be <c>null</c> if the failover is not in a failure state.
        /// </summary>
        [DataMember]
        public string FailingRecorderHostName { get; set; }

        /// <summary>
        /// Gets or sets the service port of the failing recorder.
        /// </summary>
        [DataMember]
        public int FailingRecorderHostPort { get; set; }

        /// <summary>
        /// Gets or sets the ID of the failing recording server.
        /// </summary>
        [DataMember]
        public Guid FailingRecorderId { get; set; }

       
        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(FailoverStatusDto other)
        {
            // A null argument is unequal to any instance, so equality is never symmetric with null
            // on either side.
            if (other == null)
            {
                return false;
            }

            // Strings compare by value with ordinal, case-sensitive rules, so "Hot" and "hot"
            // count as different states.
            if (Status != other.Status) { return false; }
            if (ConnectStatus != other.ConnectStatus) { return false; }
            if (WatchingState != other.WatchingState) { return false; }
            if (FailingRecorderHostName != other.FailingRecorderHostName) { return false; }
            if (FailingRecorderHostPort != other.FailingRecorderHostPort) { return false; }
            if (FailingRecorderId != other.FailingRecorderId) { return false; }
            // This compares the error values directly; its meaning depends on the
            // CommunicationErrors type, which is not defined in these files.
            if (LocalRecorderCommunicationErrors != other.LocalRecorderCommunicationErrors) { return false; }

            // Two null arrays count as equal, but a null array and an empty array do not.
            if (RecorderWatchItems == null && other.RecorderWatchItems == null) { return true; }
            if (RecorderWatchItems == null || other.RecorderWatchItems == null) { return false; }

            // Items are compared by position, so the same items in a different order make the
            // objects unequal.
            if (this.RecorderWatchItems.Length != other.RecorderWatchItems.Length)
            {
                return false;
            }

            for (int i = 0; i < this.RecorderWatchItems.Length; i++)
            {
                // Null entries at the same index count as equal. A null entry against a non-null
                // entry makes the objects unequal.
                if (this.RecorderWatchItems[i] != null || other.RecorderWatchItems[i] != null)
                {
                    if (this.RecorderWatchItems[i] == null || other.RecorderWatchItems[i] == null)
                    {
                        return false;
                    }
                    // This delegates to RecorderWatchItemDto.Equals, which compares the id, end
                    // point, position and errors.
                    if (!this.RecorderWatchItems[i].Equals(other.RecorderWatchItems[i]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String" /> that represents the current <see cref="T:System.Object" />.
        /// </returns>
        public override string ToString()
        {
            // The invariant culture keeps the text stable across machine locales. The host name,
            // port and watch items are left out, so two unequal objects can print the same.
            return FormattableString.Invariant(
                $"Status: {Status}, ConnectStatus: {ConnectStatus}, WatchingState: {WatchingState}, FailingRecorderId: {FailingRecorderId}, LocalRecorderCommunicationErrors: {LocalRecorderCommunicationErrors}");
        }
    }
}
