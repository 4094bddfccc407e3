/*
 * Contract for objects that render themselves as a string, given a noData flag.
 */
namespace VideoOS.Platform.Proxy.RestApi.ConfigApiRelated
{
    internal interface IRestSerializer
    {
        string Serialize(bool noData);
    }
}
