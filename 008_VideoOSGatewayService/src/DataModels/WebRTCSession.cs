/*
 * Holds the state of one WebRTC session, such as device, token, SDP offer and answer, audio flag,
 * stream id, playback position and the ICE servers to use.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.GatewayService.DataModels
{
    public class IceServer
    {
       public string Url { get; set; }
       public string UserName { get; set; }
       public string Credential { get; set; }
    }

    public class WebRTCSession
    {
        public string SessionId { get; set; }

        [Obsolete("Use DeviceId instead")]
        public string CameraId { get; set; }

        public string DeviceId { get; set; }

        public string Token { get; set; }

        public string Resolution { get; set; }

        public string OfferSDP { get; set; }

        public string AnswerSDP { get; set; }

        /// <summary>
        /// Audio is included unless a caller sets this to false.
        /// </summary>
        public bool IncludeAudio { get; set; } = true;

        /// <summary>
        /// This is the StreamId recieved from the Web Player request
        /// </summary>
        public string StreamId { get; set; }

        public PlaybackTimeNode PlaybackTimeNode { get; set; }

        public List<IceServer> IceServers { get; set; }

        /// <summary>
        /// Both members are created here, so a new session never starts with a null IceServers list
        /// or PlaybackTimeNode.
        /// </summary>
        public WebRTCSession () {
            IceServers = new List<IceServer>();
            PlaybackTimeNode = new PlaybackTimeNode();
        }
    }
}
