/*
 * Sends REST calls to drarivelKinds/{id}/drarivelItems paths and to monitors/{id} through the
 * `_httpClient` field, turning each HTTP reply into either a typed result or an exception. Each
 * full method builds its URL from `_baseUrl` plus escaped path segments. It then hands the request
 * to `PrepareRequestAsync` twice: first with the mutable `StringBuilder`, then with the finished
 * string after `RequestUri` is set. After sending, it gathers response and content headers into
 * one dictionary, passes the reply to `ProcessResponseAsync` and branches on the status code. The
 * success code yields the deserialized body, 400, 401, 403 and 404 throw a generic
 * `ApiGatewayClientConfigException` carrying the parsed error object, and any other code throws
 * with the raw body text, while the short overloads forward with `CancellationToken.None`.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.Shared.ServerAPI.ApiGatewayClient.Config;

public partial class ApiGatewayClientConfig : IApiGatewayClientConfig
{
	/// <summary>
	/// POSTs `body` as JSON to `drarivelKinds/{id}/drarivelItems`. Only a 201 reply counts as
	/// success. A 200 or any other code not listed below reaches the final else and throws, so a
	/// server that answers a create with 200 shows up to the caller as an exception.
	/// </summary>
	public virtual async Task<PostmipKindsByIdmipItemsCreateResponse> PostmipKindsByIdmipItemsAsync(DrarivelItems body, Guid id, CancellationToken cancellationToken)
	{
	    // The client comes from the `_httpClient` field and is reused across calls.
	    // `disposeClient_` stays false, so the outer finally leaves the instance usable for the
	    // next request.
	    var httpClient = _httpClient;
	    var disposeClient_ = false;
	    try
	    {
	        // The using block disposes the request, and with it the `StringContent` assigned
	        // below. This happens once the reply has been handled or an exception leaves the
	        // block.
	        using (var request_ = new HttpRequestMessage())
	        {
	            // Serialization uses the class-level `JsonSerializerSettings`, so the JSON follows
	            // those settings rather than Newtonsoft's defaults. A null body serializes to the
	            // text null and is still sent.
	            var content_ = new StringContent(JsonConvert.SerializeObject(body, JsonSerializerSettings));
	            // `StringContent` starts as text/plain with a UTF-8 charset. Parsing replaces the
	            // whole header with bare application/json, dropping the charset parameter while
	            // the bytes stay UTF-8.
	            content_.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
	            request_.Content = content_;
	            request_.Method = new HttpMethod("POST");
	            
	            // Asks for JSON, which matches the object deserialization done on the success and
	            // error branches below.
	            request_.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
	            var urlBuilder_ = new StringBuilder();
				// With no base URL the result is a relative path, which `HttpClient` can only send
				// if it has a `BaseAddress`. With a base URL, the base must already end in a
				// slash, because the literal segment is appended directly after it.
				if (!string.IsNullOrEmpty(_baseUrl)) urlBuilder_.Append(_baseUrl);

	            
	            urlBuilder_.Append("drarivelKinds/");
	            // The Guid is turned into text through `ConvertToString` with the invariant
	            // culture and then escaped, so the text forms exactly one path segment. If that
	            // text is the usual hyphenated hex form, escaping leaves it unchanged.
	            urlBuilder_.Append(Uri.EscapeDataString(ConvertToString(id, System.Globalization.CultureInfo.InvariantCulture)));
	            urlBuilder_.Append("/drarivelItems");

	            // This hook overload receives the still-mutable builder, so anything it appends or
	            // rewrites becomes part of the URL fixed on the next line.
	            await PrepareRequestAsync(httpClient, request_, urlBuilder_, cancellationToken).ConfigureAwait(false);

	            var url_ = urlBuilder_.ToString();
	            // `RelativeOrAbsolute` accepts both a full URL and a bare relative path, so an
	            // empty `_baseUrl` does not make this constructor throw.
	            request_.RequestUri = new Uri(url_, UriKind.RelativeOrAbsolute);

	            // The second hook call sees the final string and a request whose `RequestUri` is
	            // already set. Changes made at this stage act on the request object, not on the
	            // builder.
	            await PrepareRequestAsync(httpClient, request_, url_, cancellationToken).ConfigureAwait(false);
	            
	            // `ResponseHeadersRead` makes `SendAsync` return as soon as headers arrive, and
	            // the body is read later by the branch handlers. That is why the response must
	            // stay undisposed until the inner finally. The same token also goes to the body
	            // readers.
	            var response_ = await httpClient.SendAsync(request_, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
	            // Set to true and never cleared, so the inner finally disposes the response
	            // whether the method returns or throws.
	            var disposeResponse_ = true;
	            try
	            {
	                // Merges message headers and content headers into one map that is given to the
	                // readers and to every exception. Content headers are copied second, so for a
	                // key present in both, the content value wins.
	                var headers_ = new Dictionary<string, IEnumerable<string>>();
	                foreach (var item_ in response_.Headers)
	                    headers_[item_.Key] = item_.Value;
	                
	                if (response_.Content != null && response_.Content.Headers != null)
	                {
	                    foreach (var item_ in response_.Content.Headers)
	                        headers_[item_.Key] = item_.Value;
	                }

	                // This hook runs before the status check, so it sees every reply, error codes
	                // included, before any body is read here.
	                await ProcessResponseAsync(httpClient, response_, cancellationToken).ConfigureAwait(false);
	                
	                // Casting to int lets the branches compare raw codes. A code with no named
	                // enum member, such as 299, still reaches the final else.
	                var status_ = (int)response_.StatusCode;
	                if (status_ == 201)
	                {
	                    // `ReadObjectResponseAsync` yields both a parsed `Object` and the raw
	                    // `Text`, so the text can be attached to the exception when parsing gives
	                    // null.
	                    var response_Data = await ReadObjectResponseAsync<PostmipKindsByIdmipItemsCreateResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    // A null `Object` is never returned to the caller. The method throws with
	                    // status 201 and the raw `Text` instead.
	                    if (response_Data.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, response_Data.Text, headers_, null);
	                    }

	                    return response_Data.Object;
	                }
	                else
	                if (status_ == 400)
	                {
	                    // Error bodies are parsed into their own typed shapes, so callers can
	                    // catch the generic exception and read the structured error.
	                    var responseData = await ReadObjectResponseAsync<Error400>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        // When a 400 body parses to null, the non-generic exception is thrown
	                        // instead, so a catch for only
	                        // `ApiGatewayClientConfigException<Error400>` does not see this case.
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    // The message is just the status name. The parsed `Error400` travels
	                    // inside the exception, and null is passed as the inner exception.
	                    throw new ApiGatewayClientConfigException<Error400>("BadRequest", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 401)
	                {
	                    // A 401 follows the same pattern, with the body read as `Error401`.
	                    var responseData = await ReadObjectResponseAsync<Error401>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    // Thrown with the message "Unauthorized" and the parsed `Error401`
	                    // attached.
	                    throw new ApiGatewayClientConfigException<Error401>("Unauthorized", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 403)
	                {
	                    // A 403 body is read as `Error403`, and a null result falls back to the
	                    // non-generic exception.
	                    var responseData = await ReadObjectResponseAsync<Error403>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error403>("Forbidden", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 404)
	                {
	                    // A 404 body is read as `Error404`, and a null result falls back to the
	                    // non-generic exception.
	                    var responseData = await ReadObjectResponseAsync<Error404>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error404>("NotFound", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                {
	                    // For any other code the body is read as plain text without parsing, and a
	                    // response with no content gives null text. For example, a 500 reply
	                    // throws with a message ending in (500) and the server's text attached.
	                    var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
	                    throw new ApiGatewayClientConfigException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
	                }
	            }
	            finally
	            {
	                // Runs after all body reading, so the response is released only once the
	                // method has returned an object or thrown.
	                if (disposeResponse_)
	                    response_.Dispose();
	            }
	        }
	    }
	    finally
	    {
	        // `disposeClient_` is false, so this branch does not run and the shared client is
	        // kept.
	        if (disposeClient_)
	            httpClient.Dispose();
	    }
	}

	/// <summary>
	/// Forwards to the three-argument overload with `CancellationToken.None`, so a call through
	/// this overload cannot be cancelled.
	/// </summary>
	public virtual Task<GetOnemipItemsInAmipKindsResponse> GetOnemipItemsInAmipKindsAsync(Guid idParent, Guid id)
	{
		return GetOnemipItemsInAmipKindsAsync(idParent, id, System.Threading.CancellationToken.None);
	}

	/// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
	/// <returns>OK</returns>
	/// <exception cref="ApiGatewayClientConfigException">A server side error occurred.</exception>
	public virtual async Task<GetOnemipItemsInAmipKindsResponse> GetOnemipItemsInAmipKindsAsync(Guid idParent, Guid id, CancellationToken cancellationToken)
	{
	    // GETs one item at `drarivelKinds/{idParent}/drarivelItems/{id}`. Unlike the POST method
	    // it sends no body, and 200 is its success code.
	    var httpClient = _httpClient;
	    var disposeClient_ = false;
	    try
	    {
	        using (var request_ = new HttpRequestMessage())
	        {
	            // No `Content` is assigned, so the GET goes out without a body or Content-Type.
	            request_.Method = new HttpMethod("GET");
	            request_.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
	            var urlBuilder_ = new StringBuilder();
				if (!string.IsNullOrEmpty(_baseUrl)) urlBuilder_.Append(_baseUrl);

	            
	            urlBuilder_.Append("drarivelKinds/");
	            // Each id is formatted, escaped and appended on its own, so each forms one segment
	            // between the fixed literals.
	            urlBuilder_.Append(Uri.EscapeDataString(ConvertToString(idParent, System.Globalization.CultureInfo.InvariantCulture)));
	            urlBuilder_.Append("/drarivelItems/");
	            urlBuilder_.Append(Uri.EscapeDataString(ConvertToString(id, System.Globalization.CultureInfo.InvariantCulture)));

	            // Same two-stage hook as in the POST method: the builder first, then the finished
	            // string once `RequestUri` is set.
	            await PrepareRequestAsync(httpClient, request_, urlBuilder_, cancellationToken).ConfigureAwait(false);

	            var url_ = urlBuilder_.ToString();
	            request_.RequestUri = new Uri(url_, UriKind.RelativeOrAbsolute);

	            await PrepareRequestAsync(httpClient, request_, url_, cancellationToken).ConfigureAwait(false);
	            
	            // Headers-only completion again, so the body stays on the wire until a branch
	            // below reads it.
	            var response_ = await httpClient.SendAsync(request_, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
	            var disposeResponse_ = true;
	            try
	            {
	                // Content headers overwrite message headers with the same name, as in the POST
	                // method.
	                var headers_ = new Dictionary<string, IEnumerable<string>>();
	                foreach (var item_ in response_.Headers)
	                    headers_[item_.Key] = item_.Value;
	                
	                if (response_.Content != null && response_.Content.Headers != null)
	                {
	                    foreach (var item_ in response_.Content.Headers)
	                        headers_[item_.Key] = item_.Value;
	                }

	                await ProcessResponseAsync(httpClient, response_, cancellationToken).ConfigureAwait(false);
	                
	                var status_ = (int)response_.StatusCode;
	                // Only 200 is accepted here. A 204 with no body would reach the final else and
	                // throw.
	                if (status_ == 200)
	                {
	                    var response_Data = await ReadObjectResponseAsync<GetOnemipItemsInAmipKindsResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    // A body that parses to null is rejected with the raw text rather than
	                    // returned as null.
	                    if (response_Data.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, response_Data.Text, headers_, null);
	                    }

	                    return response_Data.Object;
	                }
	                else
	                if (status_ == 400)
	                {
	                    // The error branches match the POST method: a typed body gives a generic
	                    // exception, and a null parse gives the non-generic one.
	                    var responseData = await ReadObjectResponseAsync<Error400>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error400>("BadRequest", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 401)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error401>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error401>("Unauthorized", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 403)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error403>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error403>("Forbidden", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 404)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error404>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error404>("NotFound", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                {
	                    // Unlisted codes throw with the unparsed body text, or null when there is
	                    // no content.
	                    var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
	                    throw new ApiGatewayClientConfigException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
	                }
	            }
	            finally
	            {
	                // The response is released after reading, on both the success and the throwing
	                // paths.
	                if (disposeResponse_)
	                    response_.Dispose();
	            }
	        }
	    }
	    finally
	    {
	        // Never true here, so the shared client survives the call.
	        if (disposeClient_)
	            httpClient.Dispose();
	    }
	}

	/// <summary>
	/// Forwards both ids with `CancellationToken.None`.
	/// </summary>
	public virtual Task<DeletemipKindsByIdmipItemsResponse> DeletemipKindsByIdmipItemsAsync(Guid idParent, Guid id)
	{
		return DeletemipKindsByIdmipItemsAsync(idParent, id, System.Threading.CancellationToken.None);
	}

	/// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
	/// <returns>OK</returns>
	/// <exception cref="ApiGatewayClientConfigException">A server side error occurred.</exception>
	public virtual async Task<DeletemipKindsByIdmipItemsResponse> DeletemipKindsByIdmipItemsAsync(Guid idParent, Guid id, CancellationToken cancellationToken)
	{
	    // Sends a DELETE to the same two-id path as the GET. Success still needs a 200 reply whose
	    // body parses to a non-null object, so a body-less 204 ends in an exception.
	    var httpClient = _httpClient;
	    var disposeClient_ = false;
	    try
	    {
	        using (var request_ = new HttpRequestMessage())
	        {
	            // As with the GET, no content is attached to the DELETE request.
	            request_.Method = new HttpMethod("DELETE");
	            request_.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
	            var urlBuilder_ = new StringBuilder();
				if (!string.IsNullOrEmpty(_baseUrl)) urlBuilder_.Append(_baseUrl);

	            
	            urlBuilder_.Append("drarivelKinds/");
	            // The parent id comes first and the item id second, matching the GET path layout.
	            urlBuilder_.Append(Uri.EscapeDataString(ConvertToString(idParent, System.Globalization.CultureInfo.InvariantCulture)));
	            urlBuilder_.Append("/drarivelItems/");
	            urlBuilder_.Append(Uri.EscapeDataString(ConvertToString(id, System.Globalization.CultureInfo.InvariantCulture)));

	            await PrepareRequestAsync(httpClient, request_, urlBuilder_, cancellationToken).ConfigureAwait(false);

	            var url_ = urlBuilder_.ToString();
	            request_.RequestUri = new Uri(url_, UriKind.RelativeOrAbsolute);

	            await PrepareRequestAsync(httpClient, request_, url_, cancellationToken).ConfigureAwait(false);
	            
	            // The body is read only after the status check, within the try that guarantees
	            // disposal.
	            var response_ = await httpClient.SendAsync(request_, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
	            var disposeResponse_ = true;
	            try
	            {
	                var headers_ = new Dictionary<string, IEnumerable<string>>();
	                foreach (var item_ in response_.Headers)
	                    headers_[item_.Key] = item_.Value;
	                
	                if (response_.Content != null && response_.Content.Headers != null)
	                {
	                    foreach (var item_ in response_.Content.Headers)
	                        headers_[item_.Key] = item_.Value;
	                }

	                await ProcessResponseAsync(httpClient, response_, cancellationToken).ConfigureAwait(false);
	                
	                var status_ = (int)response_.StatusCode;
	                if (status_ == 200)
	                {
	                    // Even the delete expects a JSON body of
	                    // `DeletemipKindsByIdmipItemsResponse`. If that parses to null, the method
	                    // throws with the raw text.
	                    var response_Data = await ReadObjectResponseAsync<DeletemipKindsByIdmipItemsResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (response_Data.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, response_Data.Text, headers_, null);
	                    }

	                    return response_Data.Object;
	                }
	                else
	                if (status_ == 400)
	                {
	                    // The 400 to 404 branches throw typed exceptions, as in the other methods.
	                    var responseData = await ReadObjectResponseAsync<Error400>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error400>("BadRequest", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 401)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error401>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error401>("Unauthorized", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 403)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error403>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error403>("Forbidden", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 404)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error404>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error404>("NotFound", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                {
	                    // Any other status carries the raw text and the code in the message.
	                    var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
	                    throw new ApiGatewayClientConfigException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
	                }
	            }
	            finally
	            {
	                // Disposal happens here regardless of which branch threw.
	                if (disposeResponse_)
	                    response_.Dispose();
	            }
	        }
	    }
	    finally
	    {
	        if (disposeClient_)
	            httpClient.Dispose();
	    }
	}

	/// <summary>
	/// Forwards `tasks`, which may be null, and `id` with `CancellationToken.None`.
	/// </summary>
	public virtual Task<GetmonitorsByIdResponse> GetmonitorsByIdAsync(string tasks, Guid id)
	{
		return GetmonitorsByIdAsync(tasks, id, System.Threading.CancellationToken.None);
	}

	/// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of cancellation.</param>
	/// <returns>OK</returns>
	/// <exception cref="ApiGatewayClientConfigException">A server side error occurred.</exception>
	public virtual async Task<GetmonitorsByIdResponse> GetmonitorsByIdAsync(string tasks, Guid id, CancellationToken cancellationToken)
	{
	    // GETs `monitors/{id}`, adding a tasks query parameter only when `tasks` is non-null.
	    var httpClient = _httpClient;
	    var disposeClient_ = false;
	    try
	    {
	        using (var request_ = new HttpRequestMessage())
	        {
	            request_.Method = new HttpMethod("GET");
	            request_.Headers.Accept.Add(MediaTypeWithQualityHeaderValue.Parse("application/json"));
	            var urlBuilder_ = new StringBuilder();
				if (!string.IsNullOrEmpty(_baseUrl)) urlBuilder_.Append(_baseUrl);

	            
	            urlBuilder_.Append("monitors/");
	            urlBuilder_.Append(Uri.EscapeDataString(ConvertToString(id, System.Globalization.CultureInfo.InvariantCulture)));
	            // The '?' is appended unconditionally. The decrement below removes it again when
	            // no parameter follows.
	            urlBuilder_.Append('?');
	            // A null `tasks` omits the parameter. A non-null one, even an empty string, adds
	            // `tasks=` with whatever text `ConvertToString` yields.
	            if (tasks != null)
	            {
	                // Name and value are escaped separately, and the pair ends with '&' so further
	                // parameters could follow.
	                urlBuilder_.Append(Uri.EscapeDataString("tasks")).Append('=').Append(Uri.EscapeDataString(ConvertToString(tasks, System.Globalization.CultureInfo.InvariantCulture))).Append('&');
	            }
	            // Dropping the last character removes either the trailing '&' or, when `tasks` is
	            // null, the lone '?'. For id G and null `tasks` the path is `monitors/G`. If
	            // `ConvertToString` returns "a b" unchanged, it becomes `monitors/G?tasks=a%20b`.
	            urlBuilder_.Length--;

	            // By this point the builder already has its query string trimmed, so the hook sees
	            // a well-formed URL.
	            await PrepareRequestAsync(httpClient, request_, urlBuilder_, cancellationToken).ConfigureAwait(false);

	            var url_ = urlBuilder_.ToString();
	            request_.RequestUri = new Uri(url_, UriKind.RelativeOrAbsolute);

	            await PrepareRequestAsync(httpClient, request_, url_, cancellationToken).ConfigureAwait(false);
	            
	            // The response is fetched with headers only, and its body is read per branch
	            // below.
	            var response_ = await httpClient.SendAsync(request_, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
	            var disposeResponse_ = true;
	            try
	            {
	                var headers_ = new Dictionary<string, IEnumerable<string>>();
	                foreach (var item_ in response_.Headers)
	                    headers_[item_.Key] = item_.Value;
	                
	                if (response_.Content != null && response_.Content.Headers != null)
	                {
	                    foreach (var item_ in response_.Content.Headers)
	                        headers_[item_.Key] = item_.Value;
	                }

	                await ProcessResponseAsync(httpClient, response_, cancellationToken).ConfigureAwait(false);
	                
	                var status_ = (int)response_.StatusCode;
	                // Only 200 returns a `GetmonitorsByIdResponse`, and a null parse throws with
	                // the raw text.
	                if (status_ == 200)
	                {
	                    var response_Data = await ReadObjectResponseAsync<GetmonitorsByIdResponse>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (response_Data.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, response_Data.Text, headers_, null);
	                    }

	                    return response_Data.Object;
	                }
	                else
	                if (status_ == 400)
	                {
	                    // Errors 400 to 404 map to typed exceptions, as in the item methods.
	                    var responseData = await ReadObjectResponseAsync<Error400>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error400>("BadRequest", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 401)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error401>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error401>("Unauthorized", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 403)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error403>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error403>("Forbidden", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                if (status_ == 404)
	                {
	                    var responseData = await ReadObjectResponseAsync<Error404>(response_, headers_, cancellationToken).ConfigureAwait(false);
	                    if (responseData.Object == null)
	                    {
	                        throw new ApiGatewayClientConfigException("Response was null which was not expected.", status_, responseData.Text, headers_, null);
	                    }

	                    throw new ApiGatewayClientConfigException<Error404>("NotFound", status_, responseData.Text, headers_, responseData.Object, null);
	                }
	                else
	                {
	                    // Unlisted codes throw with the raw text and the code in the message.
	                    var responseText_ = response_.Content == null ? null : await ReadAsStringAsync(response_.Content, cancellationToken).ConfigureAwait(false);
	                    throw new ApiGatewayClientConfigException("The HTTP status code of the response was not expected (" + status_ + ").", status_, responseText_, headers_, null);
	                }
	            }
	            finally
	            {
	                // The response is disposed after reading on every exit from the try.
	                if (disposeResponse_)
	                    response_.Dispose();
	            }
	        }
	    }
	    finally
	    {
	        if (disposeClient_)
	            httpClient.Dispose();
	    }
	}

	/// <summary>
	/// Forwards `body` and `id` to the overload that takes a token, passing
	/// `CancellationToken.None`.
	/// </summary>
	public virtual Task<PutmonitorsByIdResponse> PutmonitorsByIdAsync(Monitors body, Guid id)
	{
		return PutmonitorsByIdAsync(body, id, System.Threading.CancellationToken.None);
	}
}
