// Stand-in for the WebRTC stack that VideoOS.WebRTC (239) names (VideoOS.WebRTC.Core.*), which
// stands in no part and no registry serves. Session descriptions (RFC 8866 with the WebRTC
// attributes of RFC 8829/8839/8841): written from the peer connection's tracks and parsed from
// the remote peer's text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace VideoOS.WebRTC.Core.Net
{
    /// <summary>One payload format of a media section: "a=rtpmap:pt name/clock[/channels]" and its "a=fmtp".</summary>
    public class SDPMediaFormat
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int ClockRate { get; set; }
        public int Channels { get; set; } = 1;
        public string Parameters { get; set; }
    }

    /// <summary>One "m=" section.</summary>
    public class SDPMediaAnnouncement
    {
        public string Media { get; set; }
        public int Port { get; set; } = 9;
        public string Transport { get; set; }
        public List<string> FormatIds { get; } = new List<string>();
        public List<SDPMediaFormat> Formats { get; } = new List<SDPMediaFormat>();
        public string MediaID { get; set; }
        public MediaStreamStatusEnum Direction { get; set; } = MediaStreamStatusEnum.SendRecv;
        public string IceUfrag { get; set; }
        public string IcePwd { get; set; }
        public string Fingerprint { get; set; }
        public string Setup { get; set; }
        public int SctpPort { get; set; }
        public List<string> Candidates { get; } = new List<string>();
    }

    public class SDP
    {
        public ulong SessionId { get; set; }
        public int SessionVersion { get; set; }
        public string IceUfrag { get; set; }
        public string IcePwd { get; set; }
        public string Fingerprint { get; set; }
        public List<string> Bundle { get; } = new List<string>();
        public List<SDPMediaAnnouncement> Media { get; } = new List<SDPMediaAnnouncement>();

        private static readonly Dictionary<MediaStreamStatusEnum, string> DirectionNames = new Dictionary<MediaStreamStatusEnum, string>
        {
            { MediaStreamStatusEnum.SendRecv, "sendrecv" },
            { MediaStreamStatusEnum.SendOnly, "sendonly" },
            { MediaStreamStatusEnum.RecvOnly, "recvonly" },
            { MediaStreamStatusEnum.Inactive, "inactive" }
        };

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("v=0\r\n");
            sb.Append("o=- ").Append(SessionId).Append(' ').Append(SessionVersion).Append(" IN IP4 127.0.0.1\r\n");
            sb.Append("s=-\r\n");
            sb.Append("t=0 0\r\n");
            if (Bundle.Count > 0)
            {
                sb.Append("a=group:BUNDLE ").Append(string.Join(" ", Bundle)).Append("\r\n");
            }
            sb.Append("a=msid-semantic: WMS\r\n");
            foreach (var media in Media)
            {
                sb.Append("m=").Append(media.Media).Append(' ').Append(media.Port).Append(' ').Append(media.Transport)
                  .Append(' ').Append(string.Join(" ", media.FormatIds)).Append("\r\n");
                sb.Append("c=IN IP4 0.0.0.0\r\n");
                AppendAttribute(sb, "ice-ufrag", media.IceUfrag ?? IceUfrag);
                AppendAttribute(sb, "ice-pwd", media.IcePwd ?? IcePwd);
                AppendAttribute(sb, "fingerprint", media.Fingerprint ?? Fingerprint);
                AppendAttribute(sb, "setup", media.Setup);
                AppendAttribute(sb, "mid", media.MediaID);
                if (media.SctpPort > 0)
                {
                    AppendAttribute(sb, "sctp-port", media.SctpPort.ToString(CultureInfo.InvariantCulture));
                    continue;
                }
                sb.Append("a=").Append(DirectionNames[media.Direction]).Append("\r\n");
                sb.Append("a=rtcp-mux\r\n");
                foreach (var format in media.Formats)
                {
                    sb.Append("a=rtpmap:").Append(format.ID).Append(' ').Append(format.Name).Append('/').Append(format.ClockRate);
                    if (format.Channels > 1)
                    {
                        sb.Append('/').Append(format.Channels);
                    }
                    sb.Append("\r\n");
                    if (!string.IsNullOrEmpty(format.Parameters))
                    {
                        sb.Append("a=fmtp:").Append(format.ID).Append(' ').Append(format.Parameters).Append("\r\n");
                    }
                }
                foreach (var candidate in media.Candidates)
                {
                    AppendAttribute(sb, "candidate", candidate);
                }
            }
            return sb.ToString();
        }

        private static void AppendAttribute(StringBuilder sb, string name, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                sb.Append("a=").Append(name).Append(':').Append(value.StartsWith(name + ":", StringComparison.Ordinal) ? value.Substring(name.Length + 1) : value).Append("\r\n");
            }
        }

        /// <summary>Parses SDP text; throws FormatException where a line breaks the grammar.</summary>
        public static SDP ParseSDPDescription(string text)
        {
            var sdp = new SDP();
            SDPMediaAnnouncement media = null;
            bool versionSeen = false;
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r').Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line.Length < 2 || line[1] != '=')
                {
                    throw new FormatException("Invalid SDP line: " + line);
                }
                string value = line.Substring(2);
                switch (line[0])
                {
                    case 'v':
                        versionSeen = value == "0";
                        break;
                    case 'o':
                        string[] origin = value.Split(' ');
                        if (origin.Length < 6)
                        {
                            throw new FormatException("Invalid SDP origin: " + line);
                        }
                        sdp.SessionId = ulong.TryParse(origin[1], out ulong id) ? id : 0;
                        sdp.SessionVersion = int.TryParse(origin[2], out int version) ? version : 0;
                        break;
                    case 'm':
                        string[] fields = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (fields.Length < 3 || !int.TryParse(fields[1].Split('/')[0], out int port))
                        {
                            throw new FormatException("Invalid SDP media line: " + line);
                        }
                        media = new SDPMediaAnnouncement { Media = fields[0], Port = port, Transport = fields[2] };
                        media.FormatIds.AddRange(fields.Skip(3));
                        sdp.Media.Add(media);
                        break;
                    case 'a':
                        ParseAttribute(sdp, media, value);
                        break;
                }
            }
            if (!versionSeen)
            {
                throw new FormatException("SDP has no version line.");
            }
            return sdp;
        }

        private static void ParseAttribute(SDP sdp, SDPMediaAnnouncement media, string attribute)
        {
            int colon = attribute.IndexOf(':');
            string name = colon < 0 ? attribute : attribute.Substring(0, colon);
            string value = colon < 0 ? string.Empty : attribute.Substring(colon + 1);
            switch (name)
            {
                case "group" when value.StartsWith("BUNDLE", StringComparison.Ordinal):
                    sdp.Bundle.AddRange(value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1));
                    return;
                case "ice-ufrag":
                    if (media == null) sdp.IceUfrag = value; else media.IceUfrag = value;
                    return;
                case "ice-pwd":
                    if (media == null) sdp.IcePwd = value; else media.IcePwd = value;
                    return;
                case "fingerprint":
                    if (media == null) sdp.Fingerprint = value; else media.Fingerprint = value;
                    return;
            }
            if (media == null)
            {
                return;
            }
            // Attributes not handled below are dropped, such as rtcp-fb, extmap or ssrc, and the
            // c=, s= and t= lines are skipped, so a parsed description holds less than its text
            // did.
            switch (name)
            {
                case "mid":
                    media.MediaID = value;
                    break;
                case "setup":
                    media.Setup = value;
                    break;
                case "sctp-port":
                    media.SctpPort = int.TryParse(value, out int sctpPort) ? sctpPort : 0;
                    break;
                case "candidate":
                    media.Candidates.Add("candidate:" + value);
                    break;
                case "rtpmap":
                    // "pt name/clock[/channels]"
                    string[] map = value.Split(' ', 2);
                    string[] encoding = map.Length == 2 ? map[1].Split('/') : Array.Empty<string>();
                    if (encoding.Length < 2 || !int.TryParse(map[0], out int id) || !int.TryParse(encoding[1], out int clockRate))
                    {
                        throw new FormatException("Invalid rtpmap attribute: " + attribute);
                    }
                    var format = GetOrAddFormat(media, id);
                    format.Name = encoding[0];
                    format.ClockRate = clockRate;
                    format.Channels = encoding.Length > 2 && int.TryParse(encoding[2], out int channels) ? channels : 1;
                    break;
                case "fmtp":
                    string[] fmtp = value.Split(' ', 2);
                    if (int.TryParse(fmtp[0], out int fmtpId))
                    {
                        GetOrAddFormat(media, fmtpId).Parameters = fmtp.Length == 2 ? fmtp[1] : string.Empty;
                    }
                    break;
                case "sendrecv":
                    media.Direction = MediaStreamStatusEnum.SendRecv;
                    break;
                case "sendonly":
                    media.Direction = MediaStreamStatusEnum.SendOnly;
                    break;
                case "recvonly":
                    media.Direction = MediaStreamStatusEnum.RecvOnly;
                    break;
                case "inactive":
                    media.Direction = MediaStreamStatusEnum.Inactive;
                    break;
            }
        }

        private static SDPMediaFormat GetOrAddFormat(SDPMediaAnnouncement media, int id)
        {
            var format = media.Formats.FirstOrDefault(f => f.ID == id);
            if (format == null)
            {
                format = new SDPMediaFormat { ID = id };
                media.Formats.Add(format);
            }
            return format;
        }
    }
}
