/*
 * Holds header-name and header-value constants for HTTP caching. MaxAgeEquals is MaxAge followed
 * by an equals sign, ready to take a numeric value.
 */
namespace VideoOS.Mobile.Http
{
	/// <summary>
	/// http headers
	/// </summary>
	public class HttpHeaders
	{
		public const string CacheConrol = "Cache-Control";
		public const string Date = "Date";
		public const string Expires = "Expires";
		public const string Pragma = "Pragma";
	}
	/// <summary>
	/// http header values
	/// </summary>
	public class HttpHeadersValues
	{
		public const string Cache = "cache";
		public const string NoCache = "no-cache";
		public const string MaxAge = "max-age";

		public const string MaxAgeEquals = "max-age=";
	}

}
