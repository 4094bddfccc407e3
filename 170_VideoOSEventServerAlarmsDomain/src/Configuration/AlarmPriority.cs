using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Configuration of an alarm priority
    /// </summary>
    [DataContract(Name = "AlarmPriority", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class AlarmPriority : IExtensibleDataObject
    {
        /// <summary>
        /// The backing field holds members this contract version does not know, so a round trip
        /// through the serializer keeps them.
        /// </summary>
        private ExtensionDataObject _extensionData;

        /// <summary>
        /// Alarm priority id
        /// </summary>
        [DataMember]
        public virtual Guid Id { get; set; }

        /// <summary>
        /// Alarm priority value
        /// </summary>
        [DataMember]
        public virtual int Number { get; set; }

        /// <summary>
        /// Alarm priority name
        /// </summary>
        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Reserved for future use
        /// </summary>
        [DataMember]
        public virtual bool IsRepeatedSound { get; set; }

        /// <summary>
        /// Whether Windows Notifications should show alarms with the priority.
        /// </summary>
        [DataMember]
        public virtual bool AllowDesktopNotifications { get; set; }

        /// <summary>
        /// For easy serialization - should not be used for other purposes
        /// </summary>
        public AlarmPriority()
        { }

        /// <summary></summary>
        public virtual ExtensionDataObject ExtensionData
        {
            // The serializer fills and reads this itself; callers are not expected to set it.
            get { return _extensionData; }
            set { _extensionData = value; }
        }
    }
}
