/*
 * Data contract with one global flag, ShowDevelopmentOptions, that keeps elements it doesn't
 * recognize in ExtensionData so re-serializing doesn't drop them.
 */
using System.Runtime.Serialization;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    [DataContract(Namespace = "urn:example-vendor", Name = "AccessControlGlobalSettings")]
    public class AccessControlGlobalSettings: IExtensibleDataObject
    {
        [DataMember(Order = 1)]
        public bool ShowDevelopmentOptions { get; set; }

        #region IExtensibleDataObject

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
