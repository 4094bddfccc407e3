/*
 * Point map item that ties a position to a device Guid and a server Guid; the camera, input,
 * microphone and output items derive from it.
 */
using System;
using Newtonsoft.Json;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts.Item
{
    [ClassDataProperty("DeviceMapItemData")]
    public class DeviceMapItemData : PointMapItemData
    {
        /// <summary>
        /// Equals Guid.Empty, so a DeviceId that was never set compares equal to it.
        /// </summary>
        public static readonly Guid EmptyDeviceId = Guid.Empty;

        [DataProperty]
        [JsonProperty("deviceId")]
        public Guid DeviceId { get; set; }

        [DataProperty]
        [JsonProperty("serverId")]
        public Guid ServerId { get; set; }
    }
}
