using System;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.IM.Common.Service.ExternalAgents
{
    /// <summary>
    /// Client of the IncidentManager's web API: one call per HTTP method, the answer deserialized to <typeparamref name="TResponse"/>.
    /// </summary>
    public interface IWebApiClient
    {
        Task<TResponse> ExecuteGetRequestAsync<TResponse>(Uri apiHostName, string path, CancellationToken cancellationToken = default) where TResponse : class;

        Task<TResponse> ExecutePostRequestAsync<TRequestBody, TResponse>(Uri apiHostName, string path, TRequestBody requestBody = null, CancellationToken cancellationToken = default) where TRequestBody : class where TResponse : class;

        Task<TResponse> ExecutePutRequestAsync<TRequestBody, TResponse>(Uri apiHostName, string path, TRequestBody requestBody = null, CancellationToken cancellationToken = default) where TRequestBody : class where TResponse : class;

        Task<TResponse> ExecuteDeleteRequestAsync<TResponse>(Uri apiHostName, string path, CancellationToken cancellationToken = default) where TResponse : class;
    }
}
