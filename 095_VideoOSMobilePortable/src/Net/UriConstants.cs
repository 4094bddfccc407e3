/*
 * Scheme names for building HTTP and HTTPS addresses.
 */
namespace VideoOS.Mobile.Portable.Net
{
    public class UriConstants
    {
        public const string SchemeHttp = "http";
        public const string SchemeHttps = "https";
    }
}
