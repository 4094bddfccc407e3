/*
 * Holds HTTP response header values (content security policy, frame options, CORS origins, methods
 * and headers, XSS protection, strict transport) plus a ConnectionId flag. It moves them between a
 * name/value section and typed properties. The constructor supplies defaults, InitFromCollection
 * overwrites them from the section, and ConvToCollection writes them back under the same
 * header-named keys. Each method runs in a single try block, so the first exception skips the
 * remaining fields and makes the call return false.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{
    [System.Runtime.Serialization.DataContract]
    public class HttpHeadersConfig : IConfigSection
    {
        public const string NameContentSecurityPolicy = @"Content-Security-Policy";
        public const string NameCSPAnalytics = @"CSP-Analytics";
        public const string NameXFrameOptions = @"X-Frame-Options";
        public const string NameAllowOrigins = @"Access-Control-Allow-Origin";
        public const string NameAllowMethods = @"Access-Control-Allow-Methods";
        public const string NameAllowHeaders = @"Access-Control-Allow-Headers";
        public const string NameXXssProtection = @"X-XSS-Protection";
        public const string NameStrictTransport = @"Strict-Transport-Security";
        public const string NameConnectionId = @"ConnectionId";

        /// <summary>
        /// Kept as a list so the comma-separated origin value can be split on read and joined on
        /// write.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<string> AllowOrigins { get; set; } = new List<string>();

        public HttpHeadersConfig(string contentSecurityPolicy,
            string xFrameOptions,
            string allowMethods,
            string allowHeaders,
            string xXssProtection,
            string strictTransportSecurity)
        {
            ContentSecurityPolicy = contentSecurityPolicy;
            XFrameOptions = xFrameOptions;
            AllowMethods = allowMethods;
            AllowHeaders = allowHeaders;
            XXssProtection = xXssProtection;
            StrictTransportSecurity = strictTransportSecurity;
            // ConnectionId starts false and becomes true only when the section has a ConnectionId
            // key whose value matches True.
            ConnectionId = false;
        }

        [System.Runtime.Serialization.DataMember]
        public string ContentSecurityPolicy { get; set; }

        public string CSPAnalytics { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string XFrameOptions { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string AllowMethods { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string AllowHeaders { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public string XXssProtection { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public string StrictTransportSecurity { get; private set; }

        [System.Runtime.Serialization.DataMember]
        public bool ConnectionId { get; private set; }


        #region IConfigSection Members

        public string SectionName
        {
            get { return "HttpHeaders"; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                // CSP and CSPAnalytics are taken as given, without the sanitizing the other
                // headers get.
                ContentSecurityPolicy = section[NameContentSecurityPolicy];
                CSPAnalytics = section[NameCSPAnalytics];
                XFrameOptions = CharactersSanitizer.Sanitized(section[NameXFrameOptions]);
                // Origins, methods, headers and ConnectionId are replaced only when their key is
                // present, so the constructor defaults survive a section that omits them.
                if (section != null && section.AllKeys.Contains(NameAllowOrigins))
                {
                    // Splits on commas, drops empty pieces and trims each one, so "a, b,," gives
                    // the list ["a", "b"].
                    AllowOrigins = section[NameAllowOrigins].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()).ToList();
                }
                if (section != null && section.AllKeys.Contains(NameAllowMethods))
                {
                    AllowMethods = CharactersSanitizer.Sanitized(section[NameAllowMethods]);
                }
                if (section != null && section.AllKeys.Contains(NameAllowHeaders))
                {
                    AllowHeaders = CharactersSanitizer.Sanitized(section[NameAllowHeaders]);
                }
                XXssProtection = CharactersSanitizer.Sanitized(section[NameXXssProtection]);
                StrictTransportSecurity = CharactersSanitizer.Sanitized(section[NameStrictTransport]);
                if (section != null && section.AllKeys.Contains(NameConnectionId))
                {
                    // Case-insensitive match against true.ToString(), which is "True". So "true"
                    // or "TRUE" enable the flag, and any other value disables it.
                    ConnectionId = String.Compare(CharactersSanitizer.Sanitized(section[NameConnectionId]), true.ToString(), StringComparison.InvariantCultureIgnoreCase) == 0;
                }
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                serverSection[NameContentSecurityPolicy] = ContentSecurityPolicy;
                serverSection[NameXFrameOptions] = XFrameOptions;
                // Optional keys are written only if the target section already has them, mirroring
                // the read path; the other headers are always set.
                if (serverSection.AllKeys.Contains(NameAllowOrigins)) serverSection[NameAllowOrigins] = String.Join(",", AllowOrigins);
                if (serverSection.AllKeys.Contains(NameAllowMethods)) serverSection[NameAllowMethods] = AllowMethods;
                if (serverSection.AllKeys.Contains(NameAllowHeaders)) serverSection[NameAllowHeaders] = AllowHeaders;
                serverSection[NameXXssProtection] = XXssProtection;
                serverSection[NameStrictTransport] = StrictTransportSecurity;
                // bool.ToString gives "True" or "False", and the read path above accepts both.
                if (serverSection.AllKeys.Contains(NameConnectionId)) serverSection[NameConnectionId] = ConnectionId.ToString();
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        #endregion
    }
}
