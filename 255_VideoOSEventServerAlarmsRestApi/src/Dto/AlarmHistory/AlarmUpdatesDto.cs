/*
 * One alarm history entry: a time and author fixed at construction, an optional comment, and a
 * list of changed fields that grows through AddUpdate.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using VideoOS.EventServer.Common.RestApi.Helpers;

namespace VideoOS.EventServer.Alarms.RestApi.Dto.AlarmHistory
{
    [ModelName("AlarmUpdates")]
    public class AlarmUpdatesDto
    {
        /// <summary>
        /// Matches the JSON key of Comment below.
        /// </summary>
        internal const string CommentPropertyName = "comment";
        /// <summary>
        /// This is the backing store for AlarmUpdates, and only AddUpdate appends to it.
        /// </summary>
        private readonly List<AlarmUpdatedFieldDto> _updates = new List<AlarmUpdatedFieldDto>();
        
        [JsonProperty("time", Required = Required.Always, Order = 0)]
        public DateTime Timestamp { get; }
        
        /// <summary>
        /// AllowNull means the key must be written, but its value may be null.
        /// </summary>
        [JsonProperty("modifiedBy", Required = Required.AllowNull, Order = 1)]
        public string ModifiedBy { get; }
        
        [JsonProperty("comment", Required = Required.AllowNull, Order = 2)]
        public string Comment { get; set; }
        
        
        /// <summary>
        /// Each read copies the list into a new array, so changes made to that array never reach
        /// the entry.
        /// </summary>
        [JsonProperty("modifiedFields", Required = Required.Always, Order = 2)]
        public AlarmUpdatedFieldDto[] AlarmUpdates { get { return _updates.ToArray(); } }

        public AlarmUpdatesDto(DateTime time, string author)
        {
            Timestamp = time;
            ModifiedBy = author;
        }
        internal void AddUpdate(string key, object value)
        {
            _updates.Add(new AlarmUpdatedFieldDto(key, value));
        }
    }
}
