/*
 * WCF request for the list of available connectors. It carries the caller's UI and formatting
 * culture names.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Transact.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    public class GetAvailableConnectorsParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Captures the constructing thread's cultures. DataContractSerializer skips constructors
        /// when deserializing, so on the receiving side the names come only from the message.
        /// </summary>
        public GetAvailableConnectorsParameters()
        {
            // prefill parameters with current culture infos
            ResourceCultureName = CultureInfo.CurrentUICulture.Name;
            FormatCultureName = CultureInfo.CurrentCulture.Name; 
        }

        /// <summary>
        /// Taken from CurrentUICulture, which is the resource culture.
        /// </summary>
        [DataMember]
        public string ResourceCultureName { get; set; }

        [DataMember]
        public string FormatCultureName { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
