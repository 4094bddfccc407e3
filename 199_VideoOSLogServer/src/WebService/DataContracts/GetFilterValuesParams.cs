/*
 * Request for the values of the listed filter types within one log type, with display texts in the
 * given language.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetFilterValuesParams
    {
        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public LogType LogType { get; set; }

        [DataMember]
        public IEnumerable<FilterType> FilterTypes { get; set; }
    }
}
