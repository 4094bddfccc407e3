/*
 * Abstracts creating an HttpWebRequest from a web address so the creation step can be substituted.
 */
using System.Net;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    public interface IHttpWebRequestFactory
    {
        HttpWebRequest Create(string webAddress);
    }
}
