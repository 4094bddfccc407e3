namespace VideoOS.ConfigurationAPI
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The answer to SetItem and ValidateItem: whether the item was accepted, the errors per
    /// property, and the item as the server has it.
    /// </summary>
    [DataContract]
    public class ValidateResult
    {
        public ValidateResult()
        {
        }

        /// <summary>
        /// An accepted item.
        /// </summary>
        public ValidateResult(ConfigurationItem resultItem)
        {
            ValidatedOk = true;
            ResultItem = resultItem;
        }

        [DataMember]
        public bool ValidatedOk { get; set; }

        [DataMember]
        public ErrorResult[] ErrorResults { get; set; }

        [DataMember]
        public ConfigurationItem ResultItem { get; set; }
    }

    /// <summary>
    /// One error of a ValidateResult.
    /// </summary>
    [DataContract]
    public class ErrorResult
    {
        /// <summary>
        /// The key of the property in error.
        /// </summary>
        [DataMember]
        public string ErrorProperty { get; set; }

        [DataMember]
        public string ErrorText { get; set; }

        [DataMember]
        public string ErrorTextId { get; set; }
    }
}
