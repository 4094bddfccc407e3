using System;
using System.Runtime.Serialization;
using System.Diagnostics;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains information about a watched recorder.
    /// <para>This is maintained as part of a failover method, not a separate object.</para>
    /// </summary>
    [DataContract(Name = "RecorderWatchItem", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    [DebuggerDisplay("RecorderWatchItemDto, Id: {RecorderId}; Position: {Position}; Errors: {Errors}")]
    public sealed class RecorderWatchItemDto : IEquatable<RecorderWatchItemDto>
    {
        /// <summary>
        /// Gets or sets the unique id of the watched recorder.
        /// </summary>
        [DataMember]
        public Guid RecorderId { get; set; }

        /// <summary>
        /// Gets or sets the recorder end point String.
        /// When setting the recorder end point, make sure the String is on the form of URI i.e. including scheme (either http if not secured or https if secured)
        /// </summary>
        [DataMember]
        public string RecorderEndPoint { get; set; }

        /// <summary>
        /// Gets or sets the position (cold, warm or hot).
        /// Cold is represented by value 65535.
        /// <para>If the position is negative hot cannot be used for this warm standby watch and the absolute value may be used.</para>
        /// </summary>
        [DataMember]
        public int Position { get; set; }

        /// <summary>
        /// Gets or sets the communications errors.
        /// </summary>
        [DataMember]
        public CommunicationErrors Errors { get; set; }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(RecorderWatchItemDto other)
        {
            // Null is never equal to an instance.
            if (other == null)
            {
                return false;
            }
            return
                RecorderId == other.RecorderId &&
                RecorderEndPoint == other.RecorderEndPoint &&
                Position == other.Position &&
                Errors == other.Errors;
        }
    }
}
