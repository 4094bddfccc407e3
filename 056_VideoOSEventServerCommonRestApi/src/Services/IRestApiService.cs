/*
 * A REST API service that is started, stopped, and disposed.
 */
namespace VideoOS.EventServer.Common.RestApi.Services
{
    using System;

    public interface IRestApiService: IDisposable
    {
        void Start();

        void Stop();
    }
}
