using System;
using System.Collections.Specialized;
using System.Globalization;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    /// <summary>
    /// The address a channel listens on or a server is reached at: its IP and port (the "Address"
    /// section of CommonChannelConfigGroup and ManagementServerConfigGroup).
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class AddressConfig : IConfigSection
    {
        public const string NameIp = "Ip";
        public const string NamePort = "Port";
        public const string NameScheme = "Scheme";

        [System.Runtime.Serialization.DataMember]
        public string IP { get; set; } = "";

        [System.Runtime.Serialization.DataMember]
        public int Port { get; set; }

        /// <summary>http or https; a section without it keeps http.</summary>
        [System.Runtime.Serialization.DataMember]
        public string Scheme { get; set; } = System.Uri.UriSchemeHttp;

        #region IConfigSection Members

        public string SectionName
        {
            get { return "Address"; }
        }

        /// <summary>
        /// A port that is not a number fails the load and keeps the previous port.
        /// </summary>
        public bool InitFromCollection(NameValueCollection section)
        {
            IP = CharactersSanitizer.Sanitized(section[NameIp], CharactersSanitizer.IpExceptionChars) ?? "";
            int port;
            if (!int.TryParse(section[NamePort], NumberStyles.Integer, CultureInfo.InvariantCulture, out port))
            {
                return false;
            }
            Port = port;
            Scheme = CharactersSanitizer.Sanitized(section[NameScheme], null) ?? Scheme;
            return true;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            serverSection[NameIp] = IP;
            serverSection[NamePort] = Port.ToString(CultureInfo.InvariantCulture);
            serverSection[NameScheme] = Scheme;
            return true;
        }

        #endregion
    }
}
