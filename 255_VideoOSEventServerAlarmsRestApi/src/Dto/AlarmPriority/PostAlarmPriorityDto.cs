/*
 * Fields for a new priority. Like the patch body it carries no id, and every key is required,
 * though soundId may be null.
 */
using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority
{
    public class PostAlarmPriorityDto
    {
        /// <summary>
        /// Level and name must both be present, or Json.NET throws during deserialization.
        /// </summary>
        [JsonProperty("level", Required = Required.Always)]
        public int Level { get; set; }
        
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }
        

        [JsonProperty("soundNotificationsOnLoop", Required = Required.Always)]
        public bool SoundNotificationsOnLoop { get; set; }
        
        [JsonProperty("desktopNotificationsEnabled", Required = Required.Always)]
        public bool DesktopNotificationsEnabled { get; set; }
        
        [JsonProperty("soundId", Required = Required.AllowNull)]
        public Guid? SoundId { get; set; }
    }
}
