/*
 * Maps one detection box from Event Washer JSON through the names in its JsonProperty attributes:
 * class, confidence, a moving flag, position x1/y1 and size w/h.
 */
using Newtonsoft.Json;
using UFilterCommon;

namespace UFilterExportService
{
    public class EventWasherBoundingBox
    {
        [JsonProperty("class")]
        public ClassType Type { get; set; }
        [JsonProperty("confidence")]
        public float Confidence { get; set; }
        [JsonProperty("moving")]
        public bool Moving { get; set; }
        [JsonProperty("x1")]
        public int X1 { get; set; }
        [JsonProperty("y1")]
        public int Y1 { get; set; }
        [JsonProperty("w")]
        public uint W { get; set; }
        [JsonProperty("h")]
        public int H { get; set; }
    }
}
