/*
 * Selectable filter value: an id string paired with the text shown for it.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class FilterValue
    {
        [DataMember]
        public string FilterId { get; set; }

        [DataMember]
        public string DisplayValue { get; set; }
    }
}
