/*
 * Extends the priority id, level and name with notification settings: whether the sound loops,
 * whether desktop notifications show, and which sound plays.
 */
using System;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority
{
    [ModelName("AlarmPriorityConfig")]
    public class AlarmPriorityConfigDto : AlarmPriorityDto
    {
        [JsonProperty("soundNotificationsOnLoop", Required = Required.Always)]
        public bool SoundNotificationsOnLoop { get; set; }
        
        [JsonProperty("desktopNotificationsEnabled", Required = Required.Always)]
        public bool DesktopNotificationsEnabled { get; set; }
        
        /// <summary>
        /// With AllowNull the soundId key must be present, but it may be null.
        /// </summary>
        [JsonProperty("soundId", Required = Required.AllowNull)]
        public Guid? SoundId { get; set; }
    }
}
