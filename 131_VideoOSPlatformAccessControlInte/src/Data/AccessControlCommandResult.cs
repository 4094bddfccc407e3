using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// The Name and Namespace are fixed so the XML stays the same if the class is renamed or moved.
    /// </summary>
    [DataContract(Namespace = "urn:example-vendor", Name = "AccessControlCommandResult")]
    public class AccessControlCommandResult : IExtensibleDataObject
    {
        /// <summary>
        /// Indicates whether a command was executed.
        /// </summary>
        [DataMember(Order = 1)]
        public bool Executed { get; set; }
        /// <summary>
        /// An optional error message if command execution resulted in an error.
        /// </summary>
        [DataMember(Order = 2)]
        public string ErrorMessage { get; set; }

        public AccessControlCommandResult()
        {
        }

        /// <summary>
        /// ErrorMessage may be null even when Executed is false.
        /// </summary>
        public AccessControlCommandResult(bool executed, string errorMessage)
        {
            Executed = executed;
            ErrorMessage = errorMessage;
        }

        #region IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
