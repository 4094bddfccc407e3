/*
 * Request body for a sequence search around a point in time. Every property is marked
 * Required.Always, so Json.NET rejects a body where any of them is absent.
 */
using Newtonsoft.Json;
using System;

namespace VideoOS.GatewayService.Data
{
    public enum SequenceEnumType
    {
        RecordingSequence,
        MotionSequence,
        RecordingWithTriggerSequence
    }

    public  class GetSequencesRequestData 
    {
        [JsonProperty(Required = Required.Always, PropertyName = "time")]
        public DateTime Time { get; set; }

        /// <summary>
        /// TimeBefore and MaxCountBefore bound the search before Time; TimeAfter and MaxCountAfter
        /// bound it after Time.
        /// </summary>
        [JsonProperty(Required = Required.Always, PropertyName = "timeBefore")]
        public TimeSpan TimeBefore { get; set; }

        [JsonProperty(Required = Required.Always, PropertyName = "maxCountBefore")]
        public int MaxCountBefore { get; set; }

        [JsonProperty(Required = Required.Always, PropertyName = "timeAfter")]
        public TimeSpan TimeAfter { get; set; }

        [JsonProperty(Required = Required.Always, PropertyName = "maxCountAfter")]
        public int MaxCountAfter { get; set; }

        /// <summary>
        /// CommandExecuter turns this value into the SDK's sequence type guid.
        /// </summary>
        [JsonProperty(Required = Required.Always, PropertyName = "sequenceType")]
        public SequenceEnumType SequenceType { get; set; }
    }
}
