/*
 * One filter condition: a FilterType paired with the value to match, given as a string.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Filter
    {
        [DataMember]
        public FilterType FilterType { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
