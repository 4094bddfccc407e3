using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Schema;
using VideoOS.Management.Common.Properties;

namespace VideoOS.Management.Common.DefaultValues
{
    /// <summary>
    /// Defaults and validation for recording-server multicast settings. The "Default" ranges lie
    /// inside the matching "Allowed" ranges for each address family.
    /// </summary>
    public static class RecordingServerMulticast
    {
        #region public constants

        /// <summary>
        /// Valid range for multicast port
        /// </summary>
        public const int MinMulticastPort = 1;

        /// <summary>
        /// 65535 is the top of the 16-bit port range.
        /// </summary>
        public const int MaxMulticastPort = 65535;

        /// <summary>
        /// Valid range for port is 0-65535,
        /// ports under 1024 cannot be used for multicasting, but we still need to validate recording server with 0
        /// so we can adjust the rss port based on multicast port
        /// </summary>
        public const int MinRecordingServerPort = 0;

        /// <summary>
        /// The 0 lower bound differs from MinMulticastPort on purpose, as the summary above
        /// explains.
        /// </summary>
        public const int MaxRecordingServerPort = 65535;

        #endregion

        #region public static readonly members

        /// <summary>
        /// Start of allowed multicast ipv4 address range
        /// </summary>
        public static readonly IPAddress IPv4MulticastAllowedRangeStart = IPAddress.Parse("224.0.0.0");

        /// <summary>
        /// End of allowed multicast ipv4 address range
        /// </summary>
        public static readonly IPAddress IPv4MulticastAllowedRangeEnd = IPAddress.Parse("239.255.255.255");

        /// <summary>
        /// Start of allowed multicast ipv6 address range
        /// </summary>
        public static readonly IPAddress IPv6MulticastAllowedRangeStart = IPAddress.Parse("FF00::0");

        /// <summary>
        /// End of allowed multicast ipv6 address range
        /// </summary>
        public static readonly IPAddress IPv6MulticastAllowedRangeEnd = IPAddress.Parse("FFFF::FFFF");

        /// <summary>
        /// Start of default multicast ipv4 address range
        /// </summary>
        public static readonly IPAddress IPv4MulticastDefaultRangeStart = IPAddress.Parse("232.0.1.0");

        /// <summary>
        /// End of default multicast ipv4 address range
        /// </summary>
        public static readonly IPAddress IPv4MulticastDefaultRangeEnd = IPAddress.Parse("232.255.255.255");

        /// <summary>
        /// Start of default multicast ipv6 address range
        /// </summary>
        public static readonly IPAddress IPv6MulticastDefaultRangeStart = IPAddress.Parse("FF30::8000:0");

        /// <summary>
        /// End of default multicast ipv6 address range
        /// </summary>
        public static readonly IPAddress IPv6MulticastDefaultRangeEnd = IPAddress.Parse("FF3F::FFFF:FFFF");

        /// <summary>
        /// Default xml representation for the recording server multicast settings
        /// </summary>
        public static readonly string DefaultXml = @"<properties><settings><setting><name>MulticastEnabled</name><value>True</value></setting><setting><name>ClientIPRangeStart</name><value>232.0.1.0</value></setting><setting><name>ClientIPRangeEnd</name><value>232.0.1.0</value></setting><setting><name>ClientPortRangeStart</name><value>6000</value></setting><setting><name>ClientPortRangeEnd</name><value>7000</value></setting><setting><name>MTU</name><value>1500</value></setting><setting><name>TTL</name><value>32</value></setting></settings></properties>";

        #endregion

        #region public static methods

        /// <summary>
        /// Validate the multicast settings xml against the schema for multicast settings
        /// </summary>
        /// <param name="settings">The multicast settings to validate in xml format.</param>
        /// <returns>True if there was an error with validation</returns>
        public static bool ValidateMulticastSettingsSchema(string settings)
        {
            // Stays false unless a validation event fires or an exception is thrown, so true means
            // the settings are invalid.
            var errors = false;
            try
            {
                var schemaSet = new XmlSchemaSet();
                using (var sr = new StringReader(Resources.MulticastSchema))
                {
                    // The schema is added with an empty target namespace, so the settings document
                    // must not declare a namespace.
                    schemaSet.Add("", XmlReader.Create(sr));
                    var doc = new XmlDocument();
                    doc.LoadXml(settings);
                    doc.Schemas.Add(schemaSet);
                    // Because a handler is passed, Validate reports problems through the callback
                    // instead of throwing. Warnings also reach the callback, so a warning alone
                    // makes the result true.
                    doc.Validate((o, e) =>
                                     {
                                         errors = true;
                                     });
                }
            }
            catch 
            {
                // Malformed xml, null input and an unreadable schema all land here and count as a
                // failed validation.
                errors = true;
            }
            return errors;
        }

        #endregion
    }
}
