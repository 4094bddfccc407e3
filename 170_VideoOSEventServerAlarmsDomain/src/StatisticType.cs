using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// The contract name, namespace and member values must match the serialized proxy type.
    /// </summary>
    [DataContract(Name = "StatisticType", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public enum StatisticType
    {
        [EnumMember]
        Total = 0,
        [EnumMember]
        Priority = 1,
        [EnumMember]
        State = 2,
        [EnumMember]
        Unknown = 3,
        // The alarm statistics repository's (029) and the alarms REST API's (255) name of the
        // count of alarms per state.
        AlarmCount = State,
        AlarmCountByState = State
    }
}
