/*
 * WCF request asking the service to validate connector property values for one connector and
 * source. It also carries the caller's UI and formatting culture names.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Transact.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    public class ValidateConnectorPropertiesParameters : IExtensibleDataObject
    {
        /// <summary>
        /// Fills the culture names from the current thread. Deserialization skips this constructor.
        /// </summary>
        public ValidateConnectorPropertiesParameters()
        {
            ResourceCultureName = CultureInfo.CurrentUICulture.Name;
            FormatCultureName = CultureInfo.CurrentCulture.Name; 
        }

        [DataMember]
        public Guid ConnectorId { get; set; }

        [DataMember]
        public Guid SourceId { get; set; }

        [DataMember]
        public string ResourceCultureName { get; set; }

        [DataMember]
        public string FormatCultureName { get; set; }

        /// <summary>
        /// Values in serialized form, each a key plus the result of GetSerializedValue, as built by
        /// ConnectorPropertyConverter.ConvertToDto.
        /// </summary>
        [DataMember]
        public ConnectorPropertyDto[] Properties { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
