/*
 * Exposes a static, settable factory for web clients that fetch a location's content as a string.
 */
using VideoOS.Mobile.Portable.Http.WebClient;

namespace VideoOS.Mobile.Portable.Http.WebClient
{
	public interface IWebClient
	{
		string DownloadString(string location);
	}

	public interface IWebClientFactory
	{
		IWebClient CreateWebClient();
	}

	public class WebClient
	{
		public static IWebClientFactory WebClientFactory { get; set; }
	}
}
