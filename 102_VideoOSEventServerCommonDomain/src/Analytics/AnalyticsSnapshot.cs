using Newtonsoft.Json;

namespace VideoOS.EventServer.Common.Domain.Analytics
{
    /// <summary>
    /// The image snapshot formatted as jpeg. Can be represented in three ways, either:
    /// 1. the snapshot itself, if the snapshot is a few hundred bytes i.e. a face or a LPR.
    /// 2. a path e.g. file path on VMS.
    /// 3. a url.
    /// </summary>
    public class AnalyticsSnapshot
    {
        /// <summary>
        /// Time offset in milliseconds for when this image was taken compared to the 'StartTime' of the Analytics event.
        /// </summary>
        [JsonProperty("timeOffset", Required = Required.Default)]
        public int TimeOffset { get; set; }

        /// <summary>
        /// The width of the image snapshot in pixels.
        /// </summary>
        [JsonProperty("width", Required = Required.Default)]
        public uint Width { get; set; }

        /// <summary>
        /// The height of the image snapshot in pixels.
        /// </summary>
        [JsonProperty("height", Required = Required.Default)]
        public uint Height { get; set; }

        /// <summary>
        /// Indicates that an image snapshot from a VMS client should draw the shapes marked as 'DrawOnSnapshot'
        /// when displaying this snapshot.
        /// </summary>
        [JsonProperty("hasOverlay", Required = Required.Default)]
        public bool HasOverlay { get; set; }

        /// <summary>
        /// Size of snapshot in bytes.
        /// </summary>
        [JsonProperty("sizeInBytes", Required = Required.Default)]
        public uint SizeInBytes { get; set; }

        /// <summary>
        /// Image snapshot formatted as JPEG encoded with Base64.
        /// </summary>
        [JsonProperty("image", Required = Required.Default)]
        public byte[] Image { get; set; }

        /// <summary>
        /// An image path that a VMS may be able to retrieve the JPEG formatted image from.
        /// </summary>
        [JsonProperty("path", Required = Required.Default)]
        public string Path { get; set; }

        /// <summary>
        /// Alternative way for delivering an image snapshot. HTTP/HTTPS URL to a JPEG formatted
        /// image, which can be reachable either by the RestClient or the User without authentication.
        /// </summary>
        [JsonProperty("source", Required = Required.Default)]
        public string Source { get; set; }
    }
}
