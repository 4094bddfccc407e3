/*
 * Holds one sequence's begin, trigger and end times as round-trip ISO 8601 text under camelCase
 * JSON names.
 */
using Newtonsoft.Json;
using System;

namespace VideoOS.GatewayService.Command.Data
{
    public class SequenceDataEntry
    {
        /// <summary>
        /// The "o" format keeps fractional seconds and the DateTime kind: UTC values end in Z,
        /// local values carry an offset, and unspecified values carry neither.
        /// </summary>
        internal SequenceDataEntry(DateTime timeBegin, DateTime timeTrigger, DateTime timeEnd)
        {
            TimeBegin = timeBegin.ToString("o");
            TimeTrigger = timeTrigger.ToString("o");
            TimeEnd = timeEnd.ToString("o");
        }

        [JsonProperty(PropertyName = "timeBegin")]
        public string TimeBegin { get; set; }

        [JsonProperty(PropertyName = "timeTrigger")]
        public string TimeTrigger { get; set; }

        [JsonProperty(PropertyName = "timeEnd")]
        public string TimeEnd { get; set; }
    }
}
