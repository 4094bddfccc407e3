/*
 * Response message wrapping the result of executing a command on an access control system.
 */
using System.Runtime.Serialization;

using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Acquire control access response
    /// </summary>
    [DataContract(Name = "ExecuteCommandResp", Namespace = "urn:example-vendor")]
    public class ExecuteCommandResp : IExtensibleDataObject
    {
        /// <summary>
        /// Command result
        /// </summary>
        [DataMember]
        public AccessControlCommandResult AccessControlCommandResult { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Stores undeclared members from the incoming message so they survive a round trip through
        /// the serializer.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
