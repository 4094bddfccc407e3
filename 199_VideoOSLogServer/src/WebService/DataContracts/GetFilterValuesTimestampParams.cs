/*
 * Request with the same fields as GetFilterValuesParams plus a FromTime–ToTime window, so filter
 * values can be requested for one time range only.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetFilterValuesTimestampParams
    {
        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public LogType LogType { get; set; }

        /// <summary>
        /// Plain DateTime; DataContractSerializer writes its Kind along with the value.
        /// </summary>
        [DataMember]
        public DateTime FromTime { get; set; }

        [DataMember]
        public DateTime ToTime { get; set; }

        [DataMember]
        public IEnumerable<FilterType> FilterTypes { get; set; }
    }
}
