/*
 * Creates a request object for a given URI.
 */
using System;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IWebRequestFactory
    {
        IWebRequest Create(Uri uri);
    }
}
