/*
 * Request parameter contracts for the web service operations. Every one carries a
 * ManagementServerId, and GetDetectedLicensePlatesParams also carries CallHangTime. Each
 * implements IExtensibleDataObject, so members it does not declare are kept in ExtensionData and
 * written back out when the object is serialized again.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = WebService.Namespace)]
    public class GetVersionParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class GetStatusParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class GetIntradaCountryModulesParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class GetDetectedLicensePlatesParams : IExtensibleDataObject
    {
        /// <summary>
        /// TimeSpan sent with the request, the only member besides ManagementServerId;
        /// DataContractSerializer writes it as an xs:duration value.
        /// </summary>
        [DataMember]
        public TimeSpan CallHangTime { get; set; }

        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = WebService.Namespace)]
    public class SystemConfigurationHasChangedParams : IExtensibleDataObject
    {
        [DataMember]
        public Guid ManagementServerId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
