namespace VideoOS.ConfigurationApi.ClientService
{
    /// <summary>
    /// Fault detail the Configuration API sends when an argument is refused, for example an item
    /// type or path the server does not know. The server declares it as the nested type
    /// ConfigurationFaultException.ArgumentExceptionFault in namespace VideoOS.ConfigurationAPI,
    /// which is the data contract name used here.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ConfigurationFaultException.ArgumentExceptionFault", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class ArgumentExceptionFault : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>The server's description of the refused argument.</summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
    }
}
