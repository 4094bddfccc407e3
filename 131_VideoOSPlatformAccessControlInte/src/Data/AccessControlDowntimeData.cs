using System;
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// With no namespace given, the contract takes its default from the CLR namespace, so moving
    /// the class changes the XML.
    /// </summary>
    [DataContract]
    public class AccessControlDowntimeData
    {
        /// <summary>
        /// Gets the unique Id of this downtime entry.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }                

        /// <summary>
        /// Gets the starting time of the downtime entry.
        /// </summary>
        [DataMember]
        public DateTime Start { get; set; }

        /// <summary>
        /// Gets the ending time of the downtime entry.
        /// </summary>
        /// <remarks>
        /// <para>If the downtime entry doesn't have a ending time, this property will be null, indicating an ongoing downtime period.</para>
        /// </remarks>
        [DataMember]
        public DateTime? End { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlDowntimeData"/> class.
        /// </summary>
        public AccessControlDowntimeData() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessControlDowntimeData"/> class.
        /// </summary>
        /// <param name="id">The unique Id of this downtime entry.</param>
        /// <param name="start">The starting time of the downtime entry.</param>
        /// <param name="end">The ending time of the downtime entry.</param>
        public AccessControlDowntimeData(Guid id, DateTime start, DateTime? end)
        {
            Id = id;
            Start = start;
            End = end;
        }
    }
}
