/*
 * A request with credentials and timeout settings that returns one response.
 */
namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IWebRequest
    {
        bool UseDefaultCredentials { get; set; }
        int Timeout { get; set; }
        IWebResponse GetResponse();
    }
}
