/*
 * Empty reply to stopping a live session; it carries only extension data.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class StopLiveSessionResult : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
