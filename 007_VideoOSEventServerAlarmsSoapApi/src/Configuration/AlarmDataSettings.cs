using System.Runtime.Serialization;
using VideoOS.EventServer.Alarms.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Configuration.SoapApi
{
    /// <summary>
    /// The alarm data settings as the alarm configuration service sends them: priorities, states,
    /// categories, alarm list columns and close reason codes.
    /// </summary>
    [DataContract(Name = "AlarmDataSettings", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmDataSettings : IExtensibleDataObject
    {
        [DataMember]
        public virtual AlarmPriority[] Priorities { get; set; }

        [DataMember]
        public virtual AlarmState[] States { get; set; }

        [DataMember]
        public virtual AlarmCategory[] Categories { get; set; }

        [DataMember]
        public virtual AlarmListColumn[] ListColumns { get; set; }

        [DataMember]
        public virtual string[] ReasonCodes { get; set; }

        [DataMember]
        public virtual bool ReasonCodeEnabled { get; set; }

        public virtual ExtensionDataObject ExtensionData { get; set; }
    }
}
