using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Session information obtained for starting multicast 
    /// </summary>
    public interface IMulticastInfo
    {
        /// <summary>
        /// DeviceId of the camera
        /// </summary>
        Guid DeviceId { get; set; }
        /// <summary>
        /// IP address of multicast server and streaming
        /// </summary>
        string IPAddress { get; set; }
        /// <summary>
        /// Server should use for RTCP packets
        /// </summary>
        int ServerPort { get; set; }
        /// <summary>
        /// Client should use for RTP and RTCP packets
        /// </summary>
        int ClientPort { get; set; }
        /// <summary>
        /// Recommended interval between consecutive session keep alive commands
        /// </summary>
        ITimeDuration KeepAliveInterval { get; set; }
        /// <summary>
        /// True if media data is encrypted
        /// </summary>
        bool Encrypted { get; set; }
        /// <summary>
        /// Session Id corresponding to multicast stream
        /// </summary>
        Guid MulticastSessionId { get; set; }
        /// <summary>
        /// SSRC used by the multicasting server
        /// </summary>
        uint SSRC { get; set; }
        /// <summary>
        /// A masking string that covers up any regions in the video stream 
        /// that are defined as privacy masks.
        /// </summary>
        string PrivacyMask { get; set; }
        /// <summary>
        /// Version number of the privacy mask.
        /// If an RTSP Container for multicast has already been defined, and the PrivacyMask version does not match 
        /// the PrivacyMask information in the context data, the RTSP Container is updated with the new PrivacyMask.            
        /// </summary>
        int PrivacyMaskVersion { get; set; }
        /// <summary>
        /// Set to true when MulticastInfo is valid
        /// </summary>
        bool Success { get; set; }
    }
}
