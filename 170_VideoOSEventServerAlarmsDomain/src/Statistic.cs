/*
 * Serializable counter that pairs a Number and a StatisticType with a Value.
 * DeviceAlarmStateManager sums the Values of State entries, grouped by Number.
 */
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain
{
    [DataContract(Name = "Statistic", Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Platform.Proxy.Alarm")]
    public class Statistic : IExtensibleDataObject
    {
        /// <summary>
        /// Sets all three serialized members in one call.
        /// </summary>
        public Statistic(int num, StatisticType type, int value)
        {
            Number = num;
            Type = type;
            Value = value;
        }

        [DataMember]
        public int Number { get; set; }
        [DataMember]
        public StatisticType Type { get; set; }
        [DataMember]
        public int Value { get; set; }
        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
