/*
 * Binds the shared bearer-token retry helpers to the Events API's ApiException, so Events clients
 * retry a call only while it fails with status 401 and rethrow every other failure at once.
 */
using System;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.Rest.Client;
using VideoOS.EventServer.Events.RestApi.Client;

namespace VideoOS.EventServer.Communication.EventsRestApiClient
{
    /// <summary>
    /// Base class for all Events REST API clients which include the Events-specific error handling
    /// </summary>
    public abstract class ClientWithBearerToken : ClientWithBearerTokenBase
    {
        /// <see cref="ClientWithBearerTokenBase.WithRetryAsync{T,TApiException}(System.Func{System.Threading.Tasks.Task{T}},int,int,System.Func{TApiException,int})"/>
        public static async Task<T> WithRetryAsync<T>(Func<Task<T>> call, int retryCount, int retryPeriodMs)
        {
            // With retryCount 2, a call failing with 401 every time is tried three times,
            // retryPeriodMs apart, and the third ApiException propagates.
            return await WithRetryAsync<T, ApiException>(
                    call: call,
                    retryCount: retryCount,
                    retryPeriodMs: retryPeriodMs,
                    exceptionToStatusCode: apiExpeception => apiExpeception.StatusCode)
                .ConfigureAwait(false);
        }

        /// <see cref="ClientWithBearerTokenBase.WithRetryAsync{T,TApiException}(System.Func{System.Threading.Tasks.Task{T}},System.Func{TApiException,int})"/>
        public static async Task<T> WithRetryAsync<T>(Func<Task<T>> call)
        {
            // Uses the base defaults: up to 3 retries, 500 ms apart, so at most four tries.
            return await WithRetryAsync<T, ApiException>(
                    call: call,
                    exceptionToStatusCode: apiExpeception => apiExpeception.StatusCode)
                .ConfigureAwait(false);
        }
    }
}
