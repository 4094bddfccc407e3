/*
 * Declares HTTP header names and matching header values as string constants. HttpHeaders holds the
 * names, both standard ones and server-specific ones such as the version, product code and
 * connection identifiers. HttpHeadersValues holds values that pair with them. HttpMessageRequest
 * and HttpMessageResponse lower-case names on every insert and lookup, so these constants find
 * headers whatever their casing.
 */
namespace VideoOS.Mobile.Portable.Http
{
    public class HttpHeaders
    {
        public const string CacheConrol = "Cache-Control";
        public const string Date = "Date";
        public const string Expires = "Expires";
        public const string Pragma = "Pragma";





        public const string XFrameOptions = "X-Frame-Options";
        public const string ContentSecurityPolicy = "Content-Security-Policy";
        public const string Location = "Location";
        public const string MobileServerVersion = "MobileServer-Version";
        public const string MobileServerProductCode = "MobileServer-ProductCode";
        public const string MobileClientVersion = "MobileClientVersion";
        public const string AccessControlAllowOrigin = "Access-Control-Allow-Origin";
        public const string AccessControlAllowMethods = "Access-Control-Allow-Methods";
        public const string AccessControlAllowHeaders = "Access-Control-Allow-Headers";
        public const string ContentDisposition = "Content-Disposition";
        public const string ContentRange = "Content-Range";
        public const string Range = "Range";
        public const string Vary = "Vary";
        public const string XXssProtection = "X-XSS-Protection";
        public const string StrictTransportSecurity = "Strict-Transport-Security";
        public const string ConnectionId = "ConnectionId";
        public const string XContentTypeOptions = "X-Content-Type-Options";
        public const string ContentLength = "Content-Length";
        public const string TransferEncoding = "Transfer-Encoding";
    }

    /// <summary>
    /// Values to place in the headers named above, such as Cache-Control directives, frame and
    /// sniffing policies, and transport security settings.
    /// </summary>
    public class HttpHeadersValues
    {
        public const string Cache = "cache";
        public const string NoCache = "no-cache";
        public const string MaxAge = "max-age";
        /// <summary>
        /// Prefix for building a max-age directive by appending a count of seconds, for example
        /// max-age= followed by 3600.
        /// </summary>
        public const string MaxAgeEquals = "max-age=";
        public const string Deny = "DENY";
        public const string Origin = "Origin";
        /// <summary>
        /// A value of 1 turns the filter on, and mode=block tells the browser to block the page
        /// rather than alter it.
        /// </summary>
        public const string XXssProtectionDefaultValue = "1; mode=block";
        /// <summary>
        /// One year is 365 × 86400 = 31536000 seconds; the default value below repeats this number
        /// after max-age=, so the two must change together.
        /// </summary>
        public const string OneYearInSeconds = "31536000";
        public const string StrictTransportSecurityDefaultValue = "max-age=31536000";
        public const string NoSniff = "nosniff";
    }
}
