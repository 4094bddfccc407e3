/*
 * Sends the client's PUT, PATCH, DELETE and POST-with-task calls for a single LPR match list,
 * which is addressed by its Guid under the "lprMatchLists/" path, and turns each HTTP reply into a
 * typed result or an exception. Each full overload follows the same pipeline: serialize the body
 * when there is one, build the URL from _baseUrl, give the request to both PrepareRequestAsync
 * hooks, send it, copy the reply headers, run ProcessResponseAsync and then switch on the status
 * code. Only status 200 returns a value; 400, 401, 403 and 404 throw a typed ApiExceptionClient
 * carrying the parsed error body, and any other status throws an untyped one. The shorter
 * overloads pass CancellationToken.None to the full ones, and every method shares _httpClient,
 * _baseUrl and JsonSerializerSettings with the rest of the partial class.
 */
namespace VideoOS.Shared.ServerAPI.ApiGatewayClient
{
    using System = global::System;

    public partial class ApiGatewayClient : IApiGatewayClient
    {
        /// <summary>
        /// Replaces the match list with the given id by sending body as JSON in a PUT. It returns
        /// the parsed PutlprMatchListsByIdResponse only when the status is 200. Every other outcome
        /// ends in an ApiExceptionClient, so callers must catch it rather than test the result for
        /// null.
        /// </summary>
        public virtual async System.Threading.Tasks.Task<PutlprMatchListsByIdResponse> PutlprMatchListsByIdAsync(LprMatchLists body, System.Guid id, System.Threading.CancellationToken cancellationToken)
        {
            // Uses the shared client held by the class rather than a new one, so every call goes
            // through one HttpClient and its settings.
            var client = _httpClient;
            // Because this stays false, the finally block at the end never disposes the shared
            // client, and it stays usable for later calls.
            var disposeClient = false;
            try
            {
                // The using declaration disposes the request, and with it the StringContent
                // attached below, when the method exits by return or by throw.
                using var request = new System.Net.Http.HttpRequestMessage();
                // Serialization uses the class-wide JsonSerializerSettings so request bodies match
                // the format the responses are read with; a null body serializes to the JSON text
                // "null" rather than failing.
                var content = Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                var stringContent = new System.Net.Http.StringContent(content);
                // Replaces the text/plain type that StringContent sets by default, because the
                // server is told the body is JSON.
                stringContent.Headers.ContentType =
                    System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                request.Content = stringContent;
                // The verb is built from a string, so this method and its PATCH and DELETE
                // siblings differ mainly in this one value.
                request.Method = new System.Net.Http.HttpMethod("PUT");
                // Asks for a JSON reply, which the status-code branches below expect to
                // deserialize for both success and error bodies.
                request.Headers.Accept.Add(
                    System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                // The URL is assembled as text and turned into a Uri only after the first
                // PrepareRequestAsync hook has had a chance to edit it.
                var urlBuilder = new System.Text.StringBuilder();
                // _baseUrl is put in front verbatim, so it must end with a slash; for example
                // "base/api" would give "base/apilprMatchLists/…". When it is null or empty, the
                // URL stays relative, as in "lprMatchLists/{id}".
                if (!string.IsNullOrEmpty(_baseUrl))
                    urlBuilder.Append(_baseUrl);
                urlBuilder.Append("lprMatchLists/");
                // The id is turned into text with the invariant culture and then percent-encoded,
                // so any reserved character in the text cannot split the path into extra segments.
                urlBuilder.Append(System.Uri.EscapeDataString(ConvertToString(id,
                    System.Globalization.CultureInfo
                        .InvariantCulture)));
                // This first hook receives the StringBuilder itself, so an override can still
                // change the URL before it is fixed into the request.
                await PrepareRequestAsync(client, request, urlBuilder, cancellationToken)
                    .ConfigureAwait(false);
                var url = urlBuilder.ToString();
                // RelativeOrAbsolute accepts both forms: with an empty _baseUrl the Uri stays
                // relative, and HttpClient must then have a BaseAddress to resolve it against, or
                // the send throws InvalidOperationException.
                request.RequestUri = new System.Uri(url, System.UriKind.RelativeOrAbsolute);
                // This second hook runs after RequestUri is set, so it sees the final URL string
                // and the request as it will actually be sent.
                await PrepareRequestAsync(client, request, url, cancellationToken)
                    .ConfigureAwait(false);
                // ResponseHeadersRead makes SendAsync return as soon as the headers arrive. The
                // body is read afterwards inside the try block, which is why the response must be
                // disposed in the finally block below.
                var httpResponseMessage =
                    await client.SendAsync(request,
                            System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                        .ConfigureAwait(false);
                // Set to true and never changed here, so the finally block disposes the response
                // on every path, including the return in the 200 case and every throw.
                var disposeResponse = true;
                try
                {
                    // Gathers all reply headers into one dictionary that is handed both to the
                    // body readers and to every exception, so callers can inspect them on failure.
                    var headers = new System.Collections.Generic.Dictionary<string,
                        System.Collections.Generic.IEnumerable<string>>();
                    foreach (var header in httpResponseMessage.Headers)
                        headers[header.Key] = header.Value;
                    // Content headers are copied after the message headers and use indexer
                    // assignment, so a key present in both takes its value from the content.
                    // Assignment also means a repeated key overwrites the earlier value instead of
                    // throwing.
                    if (httpResponseMessage.Content != null && httpResponseMessage.Content.Headers != null)
                        foreach (var header in httpResponseMessage.Content.Headers)
                            headers[header.Key] = header.Value;
                    // Runs before the status is examined, so an override sees every reply, error
                    // replies included, and can throw first to stop processing.
                    await ProcessResponseAsync(client, httpResponseMessage, cancellationToken)
                        .ConfigureAwait(false);
                    // The enum is cast to int so that the switch can match the plain numeric
                    // codes, including values that the HttpStatusCode enum does not name.
                    var status = (int) httpResponseMessage.StatusCode;
                    switch (status)
                    {
                        // Only 200 counts as success. Any other 2xx code, for example 201 or 204,
                        // falls to the default branch and throws.
                        case 200:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<PutlprMatchListsByIdResponse>(httpResponseMessage,
                                    headers, cancellationToken).ConfigureAwait(false);
                            // A 200 reply whose body yields no object, such as an empty body or
                            // the literal null, is treated as an error and not returned. The raw
                            // text goes into the exception for diagnosis.
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            return objectResponse.Object;
                        }
                        // Each handled error status follows the same two-step pattern: read the
                        // body as its matching ErrorNNN type, then throw. The typed exception is
                        // thrown only when that parse gives an object.
                        case 400:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error400>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            // If the error body cannot be turned into an Error400, the untyped
                            // exception is thrown instead, so a catch block written for
                            // ApiExceptionClient<Error400> will not see this case.
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            // The typed exception carries the status, raw text, headers and parsed
                            // Error400, so a caller can branch on the error object rather than on
                            // the message.
                            throw new ApiExceptionClient<Error400>("BadRequest", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        // 401 follows the 400 pattern with Error401 and the message
                        // "Unauthorized".
                        case 401:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error401>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error401>("Unauthorized", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        // 403 follows the same pattern with Error403 and the message "Forbidden".
                        case 403:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error403>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error403>("Forbidden", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        // 404 follows the same pattern with Error404 and the message "NotFound".
                        case 404:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error404>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error404>("NotFound", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        // Covers every status not listed above, such as 500 or 201. The body is
                        // kept as raw text because there is no type to parse it into.
                        default:
                        {
                            // When there is no content object the response data is left null
                            // rather than read, so the exception is still thrown with the status
                            // and headers.
                            var responseData = httpResponseMessage.Content == null
                                ? null
                                : await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                            // The status number is put into the message; for example a 503 reply
                            // gives "The HTTP status code of the response was not expected
                            // (503).".
                            throw new ApiExceptionClient("The HTTP status code of the response was not expected (" +
                                                         (object) status + ").", status, responseData, headers, null);
                        }
                    }
                }
                finally
                {
                    // This runs after the return value or exception has been produced, so nothing
                    // later in the call can use the response stream.
                    if (disposeResponse)
                        httpResponseMessage.Dispose();
                }
            }
            finally
            {
                // This branch is skipped because disposeClient is never set to true in this
                // method.
                if (disposeClient)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Convenience overload that cannot be cancelled; it passes CancellationToken.None to the
        /// full PATCH method.
        /// </summary>
        public virtual System.Threading.Tasks.Task<PatchlprMatchListsByIdResponse> PatchlprMatchListsByIdAsync(
            LprMatchLists body,
            System.Guid id)
        {
            return PatchlprMatchListsByIdAsync(body, id, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Applies a partial update to the match list with the given id using PATCH. Body encoding,
        /// URL, headers and status handling are the same as in the PUT method, and only a 200 reply
        /// gives a PatchlprMatchListsByIdResponse.
        /// </summary>
        public virtual async System.Threading.Tasks.Task<PatchlprMatchListsByIdResponse> PatchlprMatchListsByIdAsync(LprMatchLists body, System.Guid id, System.Threading.CancellationToken cancellationToken)
        {
            var client = _httpClient;
            var disposeClient = false;
            try
            {
                using var request = new System.Net.Http.HttpRequestMessage();
                var content = Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                var stringContent = new System.Net.Http.StringContent(content);
                stringContent.Headers.ContentType =
                    System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                request.Content = stringContent;
                // PATCH is the only difference from the PUT request at this point; the URL and the
                // JSON body are built in exactly the same way.
                request.Method = new System.Net.Http.HttpMethod("PATCH");
                request.Headers.Accept.Add(
                    System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                var urlBuilder = new System.Text.StringBuilder();
                if (!string.IsNullOrEmpty(_baseUrl))
                    urlBuilder.Append(_baseUrl);
                urlBuilder.Append("lprMatchLists/");
                urlBuilder.Append(System.Uri.EscapeDataString(ConvertToString(id,
                    System.Globalization.CultureInfo
                        .InvariantCulture)));
                // The same two-stage hook order as PUT applies: first the editable builder, then
                // the final string after RequestUri is set.
                await PrepareRequestAsync(client, request, urlBuilder, cancellationToken)
                    .ConfigureAwait(false);
                var url = urlBuilder.ToString();
                request.RequestUri = new System.Uri(url, System.UriKind.RelativeOrAbsolute);
                await PrepareRequestAsync(client, request, url, cancellationToken)
                    .ConfigureAwait(false);
                var httpResponseMessage =
                    await client.SendAsync(request,
                            System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                        .ConfigureAwait(false);
                var disposeResponse = true;
                try
                {
                    var headers = new System.Collections.Generic.Dictionary<string,
                        System.Collections.Generic.IEnumerable<string>>();
                    foreach (var header in httpResponseMessage.Headers)
                        headers[header.Key] = header.Value;
                    if (httpResponseMessage.Content != null && httpResponseMessage.Content.Headers != null)
                        foreach (var header in httpResponseMessage.Content.Headers)
                            headers[header.Key] = header.Value;
                    await ProcessResponseAsync(client, httpResponseMessage, cancellationToken)
                        .ConfigureAwait(false);
                    var status = (int) httpResponseMessage.StatusCode;
                    switch (status)
                    {
                        // Success here is again 200 only, and the result is parsed as
                        // PatchlprMatchListsByIdResponse; an empty or null body throws instead of
                        // returning null.
                        case 200:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<PatchlprMatchListsByIdResponse>(httpResponseMessage,
                                    headers, cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            return objectResponse.Object;
                        }
                        case 400:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error400>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error400>("BadRequest", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 401:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error401>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error401>("Unauthorized", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 403:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error403>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error403>("Forbidden", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 404:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error404>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error404>("NotFound", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        default:
                        {
                            var responseData = httpResponseMessage.Content == null
                                ? null
                                : await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new ApiExceptionClient("The HTTP status code of the response was not expected (" +
                                                         (object) status + ").", status, responseData, headers, null);
                        }
                    }
                }
                finally
                {
                    if (disposeResponse)
                        httpResponseMessage.Dispose();
                }
            }
            finally
            {
                if (disposeClient)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Convenience overload that cannot be cancelled; it passes CancellationToken.None to the
        /// full DELETE method.
        /// </summary>
        public virtual System.Threading.Tasks.Task<DeletelprMatchListsByIdResponse> DeletelprMatchListsByIdAsync(
            System.Guid id)
        {
            return DeletelprMatchListsByIdAsync(id, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Deletes the match list with the given id. There is no body, so only the id decides the
        /// request. Status handling matches PUT and PATCH, with a 200 reply parsed as
        /// DeletelprMatchListsByIdResponse.
        /// </summary>
        public virtual async System.Threading.Tasks.Task<DeletelprMatchListsByIdResponse> DeletelprMatchListsByIdAsync(System.Guid id, System.Threading.CancellationToken cancellationToken)
        {
            var client = _httpClient;
            var disposeClient = false;
            try
            {
                // No content is attached here, so the request carries only headers; the Accept
                // header below still asks for JSON because the result and the errors are parsed
                // from it.
                using var request = new System.Net.Http.HttpRequestMessage();
                // Unlike PUT and PATCH, nothing is serialized, so JsonSerializerSettings takes no
                // part in this request.
                request.Method = new System.Net.Http.HttpMethod("DELETE");
                request.Headers.Accept.Add(
                    System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                var urlBuilder = new System.Text.StringBuilder();
                if (!string.IsNullOrEmpty(_baseUrl))
                    urlBuilder.Append(_baseUrl);
                urlBuilder.Append("lprMatchLists/");
                urlBuilder.Append(System.Uri.EscapeDataString(ConvertToString(id,
                    System.Globalization.CultureInfo
                        .InvariantCulture)));
                await PrepareRequestAsync(client, request, urlBuilder, cancellationToken)
                    .ConfigureAwait(false);
                var url = urlBuilder.ToString();
                request.RequestUri = new System.Uri(url, System.UriKind.RelativeOrAbsolute);
                await PrepareRequestAsync(client, request, url, cancellationToken)
                    .ConfigureAwait(false);
                var httpResponseMessage =
                    await client.SendAsync(request,
                            System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                        .ConfigureAwait(false);
                var disposeResponse = true;
                try
                {
                    var headers = new System.Collections.Generic.Dictionary<string,
                        System.Collections.Generic.IEnumerable<string>>();
                    foreach (var header in httpResponseMessage.Headers)
                        headers[header.Key] = header.Value;
                    if (httpResponseMessage.Content != null && httpResponseMessage.Content.Headers != null)
                        foreach (var header in httpResponseMessage.Content.Headers)
                            headers[header.Key] = header.Value;
                    await ProcessResponseAsync(client, httpResponseMessage, cancellationToken)
                        .ConfigureAwait(false);
                    var status = (int) httpResponseMessage.StatusCode;
                    switch (status)
                    {
                        // A DELETE must still return a body with status 200 that parses to an
                        // object; a 204 with no content reaches the default branch and throws.
                        case 200:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<DeletelprMatchListsByIdResponse>(httpResponseMessage,
                                    headers, cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            return objectResponse.Object;
                        }
                        case 400:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error400>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error400>("BadRequest", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 401:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error401>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error401>("Unauthorized", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 403:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error403>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error403>("Forbidden", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 404:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error404>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error404>("NotFound", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        default:
                        {
                            var responseData = httpResponseMessage.Content == null
                                ? null
                                : await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new ApiExceptionClient("The HTTP status code of the response was not expected (" +
                                                         (object) status + ").", status, responseData, headers, null);
                        }
                    }
                }
                finally
                {
                    if (disposeResponse)
                        httpResponseMessage.Dispose();
                }
            }
            finally
            {
                if (disposeClient)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Convenience overload that cannot be cancelled; it passes CancellationToken.None to the
        /// full POST method. The task argument is checked for null in the full overload.
        /// </summary>
        public virtual System.Threading.Tasks.Task<PostTaskForLprMatchListsResponse> PostTaskForLprMatchListsAsync(
            string task, MethodIdGetCustomFieldsForRegistrationNumber_RequestBody body, System.Guid id)
        {
            return PostTaskForLprMatchListsAsync(task, body, id, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Runs a named task on the match list with the given id by POSTing body as JSON with the
        /// task name in the query string. It returns a PostTaskForLprMatchListsResponse only on
        /// status 200.
        /// </summary>
        public virtual async System.Threading.Tasks.Task<PostTaskForLprMatchListsResponse> PostTaskForLprMatchListsAsync(string task, MethodIdGetCustomFieldsForRegistrationNumber_RequestBody body, System.Guid id, System.Threading.CancellationToken cancellationToken)
        {
            // task is required because it forms the query string. A null task throws
            // ArgumentNullException before any request is built, but an empty string passes this
            // check and is sent as "task=".
            if (task == null)
                throw new System.ArgumentNullException(nameof(task));
            var client = _httpClient;
            var disposeClient = false;
            try
            {
                using var request = new System.Net.Http.HttpRequestMessage();
                // This body type is the same JSON-serialized content as in PUT and PATCH, so a
                // null body here is also sent as the text "null".
                var content = Newtonsoft.Json.JsonConvert.SerializeObject(body, JsonSerializerSettings);
                var stringContent = new System.Net.Http.StringContent(content);
                stringContent.Headers.ContentType =
                    System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");
                request.Content = stringContent;
                request.Method = new System.Net.Http.HttpMethod("POST");
                request.Headers.Accept.Add(
                    System.Net.Http.Headers.MediaTypeWithQualityHeaderValue.Parse("application/json"));
                var urlBuilder = new System.Text.StringBuilder();
                if (!string.IsNullOrEmpty(_baseUrl))
                    urlBuilder.Append(_baseUrl);
                // The path part is identical to the other methods, and the query string is added
                // to it below.
                urlBuilder.Append("lprMatchLists/");
                urlBuilder.Append(System.Uri.EscapeDataString(ConvertToString(id,
                    System.Globalization.CultureInfo
                        .InvariantCulture)));
                // The query starts here; the id path segment must already be complete because
                // every character added after '?' is read as a query string.
                urlBuilder.Append('?');
                // Both the name and the value are percent-encoded, and every pair ends with '&';
                // for example a task of "a b" adds "task=a%20b&" at this point.
                urlBuilder.Append(System.Uri.EscapeDataString("task")).Append('=').Append(System.Uri.EscapeDataString(ConvertToString(task, System.Globalization.CultureInfo.InvariantCulture))).Append('&');
                // Removes the trailing '&' from the last pair, so the example URL ends in
                // "?task=a%20b". The step assumes at least one pair was appended, which the
                // required task parameter ensures.
                urlBuilder.Length--;
                // The hook receives the URL with its query already in place, so an override can
                // add or change parameters before the Uri is created.
                await PrepareRequestAsync(client, request, urlBuilder, cancellationToken)
                    .ConfigureAwait(false);
                var url = urlBuilder.ToString();
                request.RequestUri = new System.Uri(url, System.UriKind.RelativeOrAbsolute);
                await PrepareRequestAsync(client, request, url, cancellationToken)
                    .ConfigureAwait(false);
                var httpResponseMessage =
                    await client.SendAsync(request,
                            System.Net.Http.HttpCompletionOption.ResponseHeadersRead, cancellationToken)
                        .ConfigureAwait(false);
                var disposeResponse = true;
                try
                {
                    var headers = new System.Collections.Generic.Dictionary<string,
                        System.Collections.Generic.IEnumerable<string>>();
                    foreach (var header in httpResponseMessage.Headers)
                        headers[header.Key] = header.Value;
                    if (httpResponseMessage.Content != null && httpResponseMessage.Content.Headers != null)
                        foreach (var header in httpResponseMessage.Content.Headers)
                            headers[header.Key] = header.Value;
                    await ProcessResponseAsync(client, httpResponseMessage, cancellationToken)
                        .ConfigureAwait(false);
                    var status = (int) httpResponseMessage.StatusCode;
                    switch (status)
                    {
                        // On 200 the reply is parsed as PostTaskForLprMatchListsResponse; the
                        // error statuses and the default branch behave exactly as in the PUT,
                        // PATCH and DELETE methods.
                        case 200:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<PostTaskForLprMatchListsResponse>(httpResponseMessage,
                                    headers, cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            return objectResponse.Object;
                        }
                        case 400:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error400>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error400>("BadRequest", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 401:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error401>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error401>("Unauthorized", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 403:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error403>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error403>("Forbidden", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        case 404:
                        {
                            var objectResponse =
                                await ReadObjectResponseAsync<Error404>(httpResponseMessage, headers,
                                    cancellationToken).ConfigureAwait(false);
                            if (objectResponse.Object == null)
                                throw new ApiExceptionClient("Response was null which was not expected.", status,
                                    objectResponse.Text, headers, null);
                            throw new ApiExceptionClient<Error404>("NotFound", status, objectResponse.Text,
                                headers, objectResponse.Object, null);
                        }
                        default:
                        {
                            var responseData = httpResponseMessage.Content == null
                                ? null
                                : await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                            throw new ApiExceptionClient("The HTTP status code of the response was not expected (" +
                                                         (object) status + ").", status, responseData, headers, null);
                        }
                    }
                }
                finally
                {
                    if (disposeResponse)
                        httpResponseMessage.Dispose();
                }
            }
            finally
            {
                if (disposeClient)
                    client.Dispose();
            }
        }

        /// <summary>
        /// Convenience overload that cannot be cancelled; it takes no arguments and passes
        /// CancellationToken.None to the full GetAllmailNotificationProfilesAsync overload.
        /// </summary>
        public virtual System.Threading.Tasks.Task<GetAllmailNotificationProfilesResponse>
            GetAllmailNotificationProfilesAsync()
        {
            return GetAllmailNotificationProfilesAsync(System.Threading.CancellationToken.None);
        }
    }
}
