/*
 * Alarm filter type that adds only its own data contract name and namespace to the shared Filter
 * base.
 */
using System.Runtime.Serialization;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Alarms.Domain
{
    [DataContract(Name = "AlarmFilter", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class AlarmFilter : Filter
    {
    }
}
