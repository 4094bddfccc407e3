/*
 * Inspects an HTTP response and returns a boolean verdict from Handle.
 */
using System.Net.Http;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public interface IHTTPErrorHandler
    {
        bool Handle(HttpResponseMessage message);
    }
}
