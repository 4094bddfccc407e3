/*
 * Query criteria: a FromTime–ToTime window, one log type and a list of Filter conditions.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class QueryFilters
    {
        [DataMember]
        public DateTime FromTime { get; set; }

        [DataMember]
        public DateTime ToTime { get; set; }

        [DataMember]
        public LogType LogType { get; set; }

        /// <summary>
        /// Nothing sets a default, so this can arrive null as well as empty.
        /// </summary>
        [DataMember]
        public IEnumerable<Filter> Filters { get; set; }
    }
}
