// Stand-in for the WebRTC stack that VideoOS.WebRTC (239) names (VideoOS.WebRTC.Core.*), which
// stands in no part and no registry serves. ICE candidates: the JSON form of the browser API and
// the SDP candidate attribute (RFC 8839), written and parsed.
using System;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace VideoOS.WebRTC.Core.Net
{
    /// <summary>A candidate as the browser API hands it: {"candidate", "sdpMid", "sdpMLineIndex", "usernameFragment"}.</summary>
    public class RTCIceCandidateInit
    {
        public string candidate { get; set; }
        public string sdpMid { get; set; }
        public int? sdpMLineIndex { get; set; }
        public string usernameFragment { get; set; }

        /// <summary>Reads the JSON form; false unless it holds a candidate attribute that parses.</summary>
        public static bool TryParse(string json, out RTCIceCandidateInit init)
        {
            init = null;
            try
            {
                init = JsonSerializer.Deserialize<RTCIceCandidateInit>(json, JsonOptions.CaseInsensitive);
            }
            catch (JsonException)
            {
                return false;
            }
            return init != null && RTCIceCandidate.TryParseAttribute(init.candidate, new RTCIceCandidate());
        }
    }

    /// <summary>One ICE candidate: "candidate:foundation component protocol priority address port typ type [raddr a rport p]".</summary>
    public class RTCIceCandidate
    {
        public string foundation { get; set; }
        public int component { get; set; } = 1;
        public string protocol { get; set; } = "udp";
        public uint priority { get; set; }
        public string address { get; set; }
        public int port { get; set; }
        public string type { get; set; } = "host";
        public string relatedAddress { get; set; }
        public int relatedPort { get; set; }
        public string sdpMid { get; set; }
        public int sdpMLineIndex { get; set; }
        public string usernameFragment { get; set; }

        internal RTCIceCandidate()
        {
        }

        public RTCIceCandidate(RTCIceCandidateInit init)
        {
            if (!TryParseAttribute(init.candidate, this))
            {
                throw new FormatException("Invalid ICE candidate: " + init.candidate);
            }
            sdpMid = init.sdpMid;
            sdpMLineIndex = init.sdpMLineIndex ?? 0;
            usernameFragment = init.usernameFragment;
        }

        /// <summary>The candidate attribute's value, as in an SDP "a=" line.</summary>
        public string ToAttribute()
        {
            var sb = new StringBuilder();
            sb.Append("candidate:").Append(foundation).Append(' ').Append(component).Append(' ').Append(protocol)
              .Append(' ').Append(priority).Append(' ').Append(address).Append(' ').Append(port).Append(" typ ").Append(type);
            if (!string.IsNullOrEmpty(relatedAddress))
            {
                sb.Append(" raddr ").Append(relatedAddress).Append(" rport ").Append(relatedPort);
            }
            return sb.ToString();
        }

        public string toJSON()
        {
            return JsonSerializer.Serialize(new RTCIceCandidateInit
            {
                candidate = ToAttribute(),
                sdpMid = sdpMid,
                sdpMLineIndex = sdpMLineIndex,
                usernameFragment = usernameFragment
            });
        }

        public override string ToString() => ToAttribute();

        /// <summary>Parses the candidate attribute (with or without its "a=" and "candidate:" prefixes) into the given candidate.</summary>
        internal static bool TryParseAttribute(string attribute, RTCIceCandidate into)
        {
            if (string.IsNullOrWhiteSpace(attribute))
            {
                return false;
            }
            string text = attribute.Trim();
            if (text.StartsWith("a=", StringComparison.Ordinal))
            {
                text = text.Substring(2);
            }
            if (text.StartsWith("candidate:", StringComparison.Ordinal))
            {
                text = text.Substring("candidate:".Length);
            }
            string[] fields = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 8 || fields[6] != "typ"
                || !int.TryParse(fields[1], NumberStyles.None, CultureInfo.InvariantCulture, out int component)
                || !uint.TryParse(fields[3], NumberStyles.None, CultureInfo.InvariantCulture, out uint priority)
                || !int.TryParse(fields[5], NumberStyles.None, CultureInfo.InvariantCulture, out int port) || port > ushort.MaxValue)
            {
                return false;
            }
            into.foundation = fields[0];
            into.component = component;
            into.protocol = fields[2].ToLowerInvariant();
            into.priority = priority;
            into.address = fields[4];
            into.port = port;
            into.type = fields[7];
            for (int i = 8; i + 1 < fields.Length; i += 2)
            {
                if (fields[i] == "raddr")
                {
                    into.relatedAddress = fields[i + 1];
                }
                else if (fields[i] == "rport" && int.TryParse(fields[i + 1], out int relatedPort))
                {
                    into.relatedPort = relatedPort;
                }
            }
            return true;
        }
    }
}
