/*
 * Values for cache-control headers; MaxAgeEquals is the prefix that a number of seconds follows.
 */
namespace VideoOS.Platform.Mobile.Http
{
    public class HttpHeadersValues
    {
        public const string Cache = "cache";
        public const string NoCache = "no-cache";

        public const string MaxAge = "max-age";
        public const string MaxAgeEquals = "max-age=";
    }
}
