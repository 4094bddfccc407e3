namespace VideoOS.ConfigurationApi.ClientService
{
    /// <summary>
    /// The server's answer to a validate or save of a configuration item.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ValidateResult", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class ValidateResult : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>True when the item was accepted.</summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ValidatedOk { get; set; }

        /// <summary>The errors, one per refused property.</summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ErrorResult[] ErrorResults { get; set; }

        /// <summary>The item as the server has it after the call.</summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ConfigurationItem ResultItem { get; set; }
    }

    /// <summary>
    /// One error of a <see cref="ValidateResult"/>.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ErrorResult", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class ErrorResult : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>The key of the property in error.</summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorProperty { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorText { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ErrorTextId { get; set; }
    }

    /// <summary>
    /// One allowed value of a property: its display name, the id of that name's translation, and the value.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ValueTypeInfo", Namespace="http://schemas.datacontract.org/2004/07/VideoOS.ConfigurationAPI")]
    public class ValueTypeInfo : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TranslationId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
    }
}
