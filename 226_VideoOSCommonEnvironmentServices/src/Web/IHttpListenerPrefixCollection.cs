/*
 * Accepts the URL prefixes a listener answers.
 */
namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IHttpListenerPrefixCollection
    {
        void Add(string prefix);
    }
}
