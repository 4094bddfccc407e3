/*
 * WCF request for the property definitions of the single connector given by ConnectorId. It
 * carries the caller's UI and formatting culture names.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Transact.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    public class GetConnectorPropertyDefinitionsParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Culture names come from the thread that builds the object, so build it on the thread
        /// whose cultures should apply, or set the properties afterwards.
        /// </summary>
        public GetConnectorPropertyDefinitionsParameters()
        {
            // prefill parameters with current culture infos
            ResourceCultureName = CultureInfo.CurrentUICulture.Name;
            FormatCultureName = CultureInfo.CurrentCulture.Name; 
        }

        [DataMember]
        public Guid ConnectorId { get; set; }

        [DataMember]
        public string ResourceCultureName { get; set; }

        [DataMember]
        public string FormatCultureName { get; set; }

        /// <summary>
        /// Keeps members the serializer does not recognise.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
