/*
 * Paging request that reads log lines from one query session, choosing the slice with BatchSize
 * and Offset.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class FetchLoglinesParams
    {
        [DataMember]
        public Guid QuerySessionId { get; set; }

        /// <summary>
        /// Plain int with no range check in this contract; zero or negative values reach whatever
        /// code reads it.
        /// </summary>
        [DataMember]
        public int BatchSize { get; set; }

        [DataMember]
        public int Offset { get; set; }
    }
}
