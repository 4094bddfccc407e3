/*
 * Sends HTTP requests relative to a settable base address and exposes Dispose directly rather than
 * through IDisposable.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public interface IHttpCommunication
    {
        Uri BaseAddress { get;  set; }
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request);
        void Dispose();
    }
}
