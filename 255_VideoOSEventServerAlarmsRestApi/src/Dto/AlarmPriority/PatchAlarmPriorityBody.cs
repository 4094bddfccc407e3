/*
 * Request body for changing a priority. Every field, level and name included, is required, so a
 * partial JSON object fails to deserialize.
 */
using System;
using Newtonsoft.Json;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmPriority
{
    public class PatchAlarmPriorityBody
    {
        [JsonProperty("level", Required = Required.Always)]
        public int Level { get; set; }
        
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }
        
        [JsonProperty("soundNotificationsOnLoop", Required = Required.Always)]
        public bool SoundNotificationsOnLoop { get; set; }
        
        [JsonProperty("desktopNotificationsEnabled", Required = Required.Always)]
        public bool DesktopNotificationsEnabled { get; set; }
        
        /// <summary>
        /// The key must be sent even when no sound is chosen; null is accepted, but leaving the key
        /// out is not.
        /// </summary>
        [JsonProperty("soundId", Required = Required.AllowNull)]
        public Guid? SoundId { get; set; }
    }
}
