/*
 * A disposable response whose body is read as a stream.
 */
using System;
using System.IO;

namespace VideoOS.Common.EnvironmentServices.Web
{
    public interface IWebResponse:IDisposable
    {
        Stream GetResponseStream();
    }
}
