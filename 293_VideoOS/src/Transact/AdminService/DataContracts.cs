namespace VideoOS.Transact.AdminService
{
    using System.Runtime.Serialization;

    // The Transact admin service's data contracts that its generated client names but whose generated classes the source
    // lacks. Of their members only a provider's name is read (the alert properties list the sources of the analytics
    // provider): each keeps the rest of what the service sends in its extension data, so that an item read from the
    // service goes back to it whole.

    [DataContract(Name = "WSTransactProperty", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public class WSTransactProperty : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "WSTransactEvent", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public class WSTransactEvent : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "WSTransactConnectionData", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public class WSTransactConnectionData : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "WSTransactProvider", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public class WSTransactProvider : IExtensibleDataObject
    {
        [DataMember]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Name = "WSTransactConfiguration", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Transact.Webservice")]
    public class WSTransactConfiguration : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
