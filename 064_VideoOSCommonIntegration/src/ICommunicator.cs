using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Build to communicate with our WebAPIs based on IdentityToken Access
    /// Implements IDisposeable, remember to dispose of it appropriately
    /// </summary>
    public interface ICommunicator : IDisposable
    {
        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="obj"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <typeparam name="TRet"></typeparam>
        /// <returns></returns>
        Task<TRet> SendAsync<TObj, TRet>(string endpoint, TObj obj);

        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="obj"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <returns></returns>
        Task<HttpResponseMessage> SendAsync<TObj>(string endpoint, TObj obj);

        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <typeparam name="TRet"></typeparam>
        /// <returns></returns>
        Task<TRet> SendAsync<TRet>(string endpoint);

        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        Task<HttpResponseMessage> SendAsync(string endpoint);
        
        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        Task<HttpResponseMessage> SendRawAsync(string endpoint, HttpContent message);

        /// <summary>
        /// Receive content from our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <returns></returns>
        Task<TObj> ReceiveAsync<TObj>(string endpoint);

        /// <summary>
        /// Patch content on our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="obj"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <returns></returns>
        Task<HttpResponseMessage> PatchAsync<TObj>(string endpoint, TObj obj);

        /// <summary>
        /// Patch content on our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        Task<HttpResponseMessage> PatchAsync(string endpoint);

        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="obj"></param>
        /// <param name="cancellationToken"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <typeparam name="TRet"></typeparam>
        /// <returns></returns>
        TRet Send<TObj, TRet>(string endpoint, TObj obj, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="obj"></param>
        /// <param name="cancellationToken"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <returns></returns>
        HttpResponseMessage Send<TObj>(string endpoint, TObj obj, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="cancellationToken"></param>
        /// <typeparam name="TRet"></typeparam>
        /// <returns></returns>
        TRet Send<TRet>(string endpoint, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Send content to our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        HttpResponseMessage Send(string endpoint, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Receive content from our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <returns></returns>
        TObj Receive<TObj>(string endpoint);

        /// <summary>
        /// Patch content on our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <param name="obj"></param>
        /// <typeparam name="TObj"></typeparam>
        /// <returns></returns>
        HttpResponseMessage Patch<TObj>(string endpoint, TObj obj);

        /// <summary>
        /// Patch content on our server using Token Access
        /// </summary>
        /// <param name="endpoint"></param>
        /// <returns></returns>
        HttpResponseMessage Patch(string endpoint);
    }
}
