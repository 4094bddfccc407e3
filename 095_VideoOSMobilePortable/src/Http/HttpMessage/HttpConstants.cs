/*
 * Holds the HTTP/1.1 token, the asterisk target and the three-part start-line format.
 */
namespace VideoOS.Mobile.Portable.Http.HttpMessage
{
    public class HttpConstants
    {
        public const string AsterixUri = "*";
        public const string HttpVersion11 = "HTTP/1.1";
        public const string StartLineFormat = "{0} {1} {2}";
    }
}
