/*
 * Adds nothing to Filter. The attribute only fixes its serialized contract name and namespace.
 */
using System.Runtime.Serialization;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Events.Domain.Communication
{
    [DataContract(Name = "EventFilter", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class EventFilter : Filter
    {
    }
}
