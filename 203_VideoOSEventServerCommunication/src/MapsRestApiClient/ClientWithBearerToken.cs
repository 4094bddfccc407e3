/*
 * Adds retry helpers for Maps REST calls; both overloads forward the call to the base class's
 * WithRetryAsync, fixing the exception type to ApiException and passing a selector that maps it to
 * its StatusCode.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.Maps.RestApi.Client;
using VideoOS.EventServer.Communication.Rest.Client;
namespace VideoOS.EventServer.Communication.MapsRestApiClient
{
    public abstract class ClientWithBearerToken : ClientWithBearerTokenBase
    {
        public static async Task<T> WithRetryAsync<T>(Func<Task<T>> call, int retryCount, int retryPeriodMs)
        {
            return await WithRetryAsync<T, ApiException>(
                call, retryCount, retryPeriodMs, apiExpeception => apiExpeception.StatusCode)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Leaves the retry count and period to the base overload that takes neither.
        /// </summary>
        public static async Task<T> WithRetryAsync<T>(Func<Task<T>> call)
        {
            return await WithRetryAsync<T, ApiException>(
                    call, apiExpeception => apiExpeception.StatusCode)
                .ConfigureAwait(false);
        }
    }
}
