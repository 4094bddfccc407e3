/*
 * Trickle request that sends one ICE candidate for a session. Unlike the invite and register
 * requests, it has no "id" and no parameterless constructor, so its session and candidate are
 * supplied when it is built. Method still starts empty and must be set separately.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel.Onvif;
    public class TrickleRequest : SignalingRequest
    {
        [JsonProperty("params")]
        public TrickleParams Params { get; set; }
        
        public TrickleRequest(string session, IceCandidate candidate)
        {
            Params = new TrickleParams(session, candidate);
        }
    }

    public class TrickleParams
    {
        [JsonProperty("session")]
        public string Session { get; set; } = "";
        
        [JsonProperty("candidate")]
        public IceCandidate? Candidate { get; set; }
        
        public TrickleParams(string session, IceCandidate candidate)
        {
            Session = session;
            Candidate = candidate;
        }
    }
