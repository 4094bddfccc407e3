using System;
using System.Threading.Tasks;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.Communication.Rest.Client;

namespace VideoOS.EventServer.Communication.AlarmsRestApiClient
{
    public abstract class ClientWithBearerToken : ClientWithBearerTokenBase
    {
        /// <summary>
        /// Retries the call with the retry logic of ClientWithBearerTokenBase,
        /// taking the status code from the alarm API exception.
        /// </summary>
        public static async Task<T> WithRetryAsync<T>(Func<Task<T>> call, int retryCount, int retryPeriodMs)
        {
            // The selector lets the shared retry logic read the HTTP status code carried by an
            // alarm ApiException.
            return await ClientWithBearerTokenBase.WithRetryAsync<T, ApiException>(
                call,
                retryCount,
                retryPeriodMs,
                apiExpeception => apiExpeception.StatusCode
            ).ConfigureAwait(false);
        }

#pragma warning disable
        /// <summary>
        /// Retry count and period are left to the base overload.
        /// </summary>
        public static async Task<T> WithRetryAsync<T>(Func<Task<T>> call) // overloaded method doesn't take retry count and retry period
        {
            // ConfigureAwait(false) keeps the continuation off the caller's synchronization
            // context, as in the overload above.
            return await ClientWithBearerTokenBase.WithRetryAsync<T, ApiException>(
                call,
                (apiExpeception => apiExpeception.StatusCode)
            ).ConfigureAwait(false);
        }
    }
}
