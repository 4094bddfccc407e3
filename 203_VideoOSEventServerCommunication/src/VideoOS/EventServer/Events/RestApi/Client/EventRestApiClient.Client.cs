/*
 * Wraps the events REST endpoints as typed async methods on Client. Each method passes the verb,
 * the relative path, the body or null, the token and name, value query pairs to the inherited
 * SendAsync, and failures come out as this namespace's ApiException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.EventServer.Events.RestApi.Client
{
    /// <summary>
    /// The events REST API client (/rest/events/v1/ on the event server, rest/v1 on the API
    /// gateway): each call sends its verb, path and JSON body with the bearer token.
    /// </summary>
    public partial class Client : Communication.EventsRestApiClient.ClientWithBearerToken, IClient
    {
        /// <summary>
        /// Both arguments go to Initialize without any check, and this constructor is its only
        /// caller here, so every instance is set up before its first request.
        /// </summary>
        public Client(string baseUrl, HttpClient httpClient)
        {
            Initialize(baseUrl, httpClient);
        }

        /// <summary>
        /// Makes errors from this client the events ApiException, a separate type from the alarms
        /// exception of the same name.
        /// </summary>
        protected override Exception CreateApiException(string message, int statusCode, string response, Exception innerException)
            => new ApiException(message, statusCode, response, innerException);

        public Task<GetEventResponse> Events_GetByIdAsync(Guid id, string include = null, CancellationToken cancellationToken = default)
            => SendAsync<GetEventResponse>(HttpMethod.Get, $"events/{id}", null, cancellationToken, "include", include);

        /// <summary>
        /// Underscores stand for dots in query names, so source_id is sent as "source.id". With
        /// only size 100 set, every other pair's value is null.
        /// </summary>
        public Task<GetEventsResponse> Events_GetAsync(string orderBy = null, string include = null, string time = null, string source_name = null, string source_id = null, int? page = null, int? size = null, CancellationToken cancellationToken = default)
            => SendAsync<GetEventsResponse>(HttpMethod.Get, "events", null, cancellationToken, "orderBy", orderBy, "include", include, "time", time, "source.name", source_name, "source.id", source_id, "page", page, "size", size);

        /// <summary>
        /// triggerRules goes as a query parameter, not in the body. As a bool? it can stay unset.
        /// </summary>
        public Task<PostEventResponse> Events_PostAsync(PostEventBody body, bool? triggerRules = null, CancellationToken cancellationToken = default)
            => SendAsync<PostEventResponse>(HttpMethod.Post, "events", body, cancellationToken, "triggerRules", triggerRules);

        /// <summary>
        /// The whole sequence is the one body on events/bulk, and it takes the same triggerRules
        /// query as a single post.
        /// </summary>
        public Task<PostBulkEventsResponse> Events_PostBulkAsync(IEnumerable<PostEventBody> body, bool? triggerRules = null, CancellationToken cancellationToken = default)
            => SendAsync<PostBulkEventsResponse>(HttpMethod.Post, "events/bulk", body, cancellationToken, "triggerRules", triggerRules);

        /// <summary>
        /// Reads the session's events at eventSessions/{id}/events, with maxSize and include as
        /// query parameters.
        /// </summary>
        public Task<GetEventsSessionResponse> EventSessions_GetByIdAsync(Guid id, int? maxSize = null, string include = null, CancellationToken cancellationToken = default)
            => SendAsync<GetEventsSessionResponse>(HttpMethod.Get, $"eventSessions/{id}/events", null, cancellationToken, "maxSize", maxSize, "include", include);

        public Task<PostEventSessionResponse> EventSessions_PostAsync(PostEventSessionBody body, CancellationToken cancellationToken = default)
            => SendAsync<PostEventSessionResponse>(HttpMethod.Post, "eventSessions", body, cancellationToken);

        public Task<DeleteEventSessionResponse> EventSessions_DeleteByIdAsync(Guid id, CancellationToken cancellationToken = default)
            => SendAsync<DeleteEventSessionResponse>(HttpMethod.Delete, $"eventSessions/{id}", null, cancellationToken);
    }

    /// <summary>
    /// An answer of the events REST API that is not a success, with its status code and body.
    /// </summary>
    public partial class ApiException : Exception
    {
        public int StatusCode { get; private set; }

        public string Response { get; private set; }

        /// <summary>
        /// The message joins the text, the status code and the body. For example, "Bad id", 400 and
        /// "{}" give "Bad id\n\nStatus: 400\nResponse: \n{}".
        /// </summary>
        public ApiException(string message, int statusCode, string response, Exception innerException)
            : base(message + "\n\nStatus: " + statusCode + "\nResponse: \n" + response, innerException)
        {
            StatusCode = statusCode;
            Response = response;
        }
    }
}
