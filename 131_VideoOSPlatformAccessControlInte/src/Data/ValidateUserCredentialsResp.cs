using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// IntegrationApi DataClasses "ValidateUserCredentialsResp"
    /// </summary>
    [DataContract(Name = "ValidateUserCredentialsResp", Namespace = "urn:calbevia-systems")]
    public class ValidateUserCredentialsResp : IExtensibleDataObject
    {
        /// <summary>
        /// List of validation results
        /// </summary>
        [DataMember]
        public AccessControlUserCredentialValidationResult[] AccessControlUserCredentialValidationResults { get; set; }

        /// <summary>
        /// Extension data (IntegrationApi)
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
