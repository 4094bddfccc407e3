/*
 * Adapts HttpClient to IHttpCommunication through explicit interface members that forward
 * SendAsync and BaseAddress to the inherited HttpClient members.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public class HttpCommunication : HttpClient, IHttpCommunication
    {
        
        Task<HttpResponseMessage> IHttpCommunication.SendAsync(HttpRequestMessage httpRequestMessage)
        {
            return SendAsync(httpRequestMessage);
        }

        Uri IHttpCommunication.BaseAddress
        {
            get
            {
                return BaseAddress;
            }
            set
            {
                BaseAddress = value;
            }
        }
    }
}
