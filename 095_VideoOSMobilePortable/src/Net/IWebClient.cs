/*
 * Downloads the content at a location and returns it as a string.
 */
namespace VideoOS.Mobile.Portable.Net {
    public interface IWebClient {
        string DownloadString(string location);
    }
}
