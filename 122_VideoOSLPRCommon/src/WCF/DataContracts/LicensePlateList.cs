/*
 * Data contract describing a plate list: its id and name, the definitions of its property columns,
 * and the FQIDs of the events named as its triggers.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Platform;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class LicensePlateList : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public LicensePlatePropertyDefinition[] PropertyDefinitions { get; set; }

        [DataMember]
        public FQID[] TriggerEvents { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
