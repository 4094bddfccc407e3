/*
 * Serializable data contract that carries the same three alarm settings as plain properties, for
 * exchange through the configuration service.
 */
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain.AlarmSettings
{
    [DataContract(Namespace = "http://vendor.example/2/CentralServerConfigurationCommand", Name="GeneralSettings")]
    public class GeneralSettings : IExtensibleDataObject
    {
        [DataMember]
        public int DaysToKeepClosedAlarms { get; set; }
        [DataMember]
        public int DaysToKeepAllOtherAlarms { get; set; }
        [DataMember]
        public bool Trace { get; set; }

        public GeneralSettings(int daysToKeepClosedAlarms, int daysToKeepAllOtherAlarms, bool trace)
        {
            DaysToKeepClosedAlarms = daysToKeepClosedAlarms;
            DaysToKeepAllOtherAlarms = daysToKeepAllOtherAlarms;
            Trace = trace;
        }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Holds members the serializer does not recognise, so they survive a round trip of
        /// deserializing and serializing again.
        /// </summary>
        public virtual ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
