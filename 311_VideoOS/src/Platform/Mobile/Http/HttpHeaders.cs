/*
 * HTTP header names kept as constants: cache, date and expiry headers plus a custom X-Token
 * header.
 */
namespace VideoOS.Platform.Mobile.Http
{
    public class HttpHeaders
    {
        public const string CacheConrol = "Cache-Control";

        public const string Date = "Date";
        public const string Expires = "Expires";
        public const string Pragma = "Pragma";
        public const string Token = "X-Token";
    }
}
