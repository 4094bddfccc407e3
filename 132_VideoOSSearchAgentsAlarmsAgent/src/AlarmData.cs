namespace VideoOS.SearchAgents.AlarmsAgent
{
    using System;
    using VideoOS.Platform;

    /// <summary>
    /// AlarmData holds the data for one alarm.
    /// </summary>
    public class AlarmData
    {
        /// <summary>
        /// Id of the device the alarm refers to; despite the name it may be a camera, microphone or
        /// speaker, see GetDeviceItem.
        /// </summary>
        public Guid CamId { get; set; }

        /// <summary>
        /// The alarm id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The alarm title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Uri reference to the server the alarm is comming from
        /// </summary>
        public ServerId ServerId { get; set; }

        /// <summary>
        /// Display name of the server, shown in the result list next to the other alarm fields.
        /// </summary>
        public string ServerName { get; set; }

        /// <summary>
        /// The timestamp the alarm started
        /// </summary>
        public DateTime TimeBegin { get; set; }

        /// <summary>
        /// The timestamp the alarms ended
        /// </summary>
        public DateTime TimeEnd { get; set; }

        /// <summary>
        /// The timestamp the alarm was triggerd
        /// </summary>
        public DateTime TimeTriggered { get; set; }

        /// <summary>
        /// The alarm priority
        /// </summary>
        public string Priority { get; set; }

        /// <summary>
        /// The alarm state
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// The alarm message
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        ///  The alarm source
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Alarm Identifier
        /// </summary>
        public int AlarmId { get; set; }

        /// <summary>
        /// The alarm owner
        /// </summary>
        public string Owner { get; set; }
        
        /// <summary>
        /// Tries the id as a camera, then a microphone, then a speaker; returns null if none of the
        /// three kinds match.
        /// </summary>
        public VideoOS.Platform.Item GetDeviceItem()
        {
            var item = GetDeviceItem(CamId, Kind.Camera) ?? GetDeviceItem(CamId, Kind.Microphone);

            if (item == null)
                item = GetDeviceItem(CamId, Kind.Speaker);
            return item;
        }

        private VideoOS.Platform.Item GetDeviceItem(Guid cameraId, Guid kind)
        {
            // Without a user context the global configuration is used; otherwise the lookup goes
            // through that server's own user context.
            if (ServerId.UserContext == null)
            {
                return Configuration.Instance.GetItem(cameraId, kind);
            }
            else
            {
                return ServerId.UserContext.Configuration.GetItem(cameraId, kind);
            }
        }

    }
}
