/*
 * Holds the names of a camera, microphone, speaker and metadata device, together with
 * PanoramicLensInfo and IpixInfo values.
 */
using VideoOS.Common.Proxy.Server.WCF;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal class DeviceInformation
    {
        public string CameraName { get; set; }
        public string MicrophoneName { get; set; }
        public string SpeakerName { get; set; }
        public string MetadataDeviceName { get; set; }
        public PanoramicLensInfo PanoramicLensInfo { get; set; }
        public IpixInfo IpixInfo { get; set; }
    }
}
