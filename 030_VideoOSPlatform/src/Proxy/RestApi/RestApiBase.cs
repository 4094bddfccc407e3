using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Proxy.RestApi
{
	/// <summary>
	/// Internal base class for the REST API client.
	/// Encapsulates the basic logic for performing HTTP POST, PUT and DELETE.
	/// In addition to which it defines the protocol in DRARIVEL internals for reporting whether something
	/// was updated successfully and if not, why.
	/// </summary>
	public class RestApiBase : IDisposable
	{
		private HttpClient _httpClient;
		private LoginSettings _loginSettings;
		private bool _debugLog;
		private string _baseUrl;

		internal void Initialize(LoginSettings loginSettings, bool debugLog)
		{
			_loginSettings = loginSettings;
			_debugLog = debugLog;
		}

		/// <summary>
		/// Resolved once and cached in _baseUrl; Dispose resets it to null, so the next request
		/// after a retry resolves the endpoint again.
		/// </summary>
		private string BaseUrl
		{
			get
			{
				if (_baseUrl == null)
				{
					if (!ConfigurationApiManager.BypassApiGateway)
					{
						// The null-conditional keeps a missing gateway URI as null so the fallback
						// below takes over instead of throwing.
						_baseUrl = WellKnownInformation.GetApiGatewayUri(_loginSettings)?.ToString().Replace(@"\rest\",@"\api\");
					}

					if (_baseUrl == null)
					{
						// Fallback to explicit ManagementServer/api
						_baseUrl = String.Format(CultureInfo.InvariantCulture, @"{0}ManagementServer/api", _loginSettings.UriCorporate);
					}

					// String.Format never returns null, so after the fallback this branch cannot
					// be reached.
					if (_baseUrl == null)
					{
						throw new CommunicationDRARIVELException("Unable to locate service endpoint for: " + _loginSettings.UriCorporate?.ToString());
					}
				}

				return _baseUrl;
			}
			set { _baseUrl = value; }
		}

		private object _lockOpenCall = new object();
	
		public RestApiBase()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool all)
		{
			if (_httpClient != null)
			{
				_httpClient.Dispose();
				_httpClient = null;
			}

			// Clearing the URL here forces a fresh endpoint lookup on the next request after a
			// retry recycles the client.
			_baseUrl = null;
		}

		/// <summary>
		/// Created lazily and reused; after Dispose the next call builds a new client with JSON
		/// Accept and a 120 s timeout.
		/// </summary>
		private HttpClient GetClient()
		{
			if (_httpClient == null)
			{
				_httpClient = new HttpClient();
				_httpClient.DefaultRequestHeaders.Accept.Clear();
				_httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

				_httpClient.Timeout = TimeSpan.FromSeconds(120);
			}
			return _httpClient;
		}

		/// <summary>
		/// Performs HTTP GET with retry on token expiration.
		/// </summary>
		internal string GetRequestWithRetry(string relativeUrl)
		{
			// Blocks the calling thread on the async request so that the retry wrapper can catch
			// its exceptions synchronously.
			return CallWithRetry(() => { return GetRequest(relativeUrl).GetAwaiter().GetResult(); });
		}
		/// <summary>
		/// Performs HTTP GET with retry on token expiration.
		/// </summary>
		internal async Task<string> GetRequestWithRetryAsync(string relativeUrl, CancellationToken cancellationToken)
		{
			return await CallWithRetryAsync(ct => GetRequest(relativeUrl, ct), cancellationToken).ConfigureAwait(false);
		}

		/// <summary>
		/// Performs HTTP PATCH with retry on token expiration. Returning the entire body which is not decoded.
		/// </summary>
		internal string PatchRequestWithRetry(string relativeUrl, string body)
		{
			return CallWithRetry(() => { return PatchRequest(relativeUrl, body).GetAwaiter().GetResult(); });
		}

		/// <summary>
		/// Performs HTTP PUT with retry on token expiration. Returning the entire body which is not decoded.
		/// </summary>
		internal string PutRequestWithRetry(string relativeUrl, string body)
		{
			return CallWithRetry(() => { return PutRequest(relativeUrl, body).GetAwaiter().GetResult(); });
		}
		/// <summary>
		/// Performs HTTP DELETE with retry on token expiration. Returning the entire body which is not decoded.
		/// </summary>
		internal string DeleteRequestWithRetry(string relativeUrl)
		{
			return CallWithRetry(() => { return DeleteRequest(relativeUrl).GetAwaiter().GetResult(); });
		}
		/// <summary>
		/// Performs HTTP POST with retry on token expiration. Returning the entire body which is not decoded.
		/// </summary>
		internal (string responseMessageAsString, int result) PostRequestWithRetry(string relativeUrl, string body)
		{
			// POST does not throw on non-OK statuses, so the caller gets the status code to decide
			// success itself.
			var (responseMessageAsString, result) = CallWithRetry(() => { return PostRequest(relativeUrl, body).GetAwaiter().GetResult(); });
			return (responseMessageAsString, result);
		}

		/// <summary>
		/// Performs HTTP 'GET' on url. Returning the entire body which is not decoded.
		/// </summary>
		internal async Task<string> GetRequest(string relativeUrl, CancellationToken cancellationToken = default)
		{
			using (var request = CreateRequestMessage(HttpMethod.Get, relativeUrl))
			{
				using (var response = await GetClient().SendAsync(request, cancellationToken).ConfigureAwait(false))
				{
					//Parse response
					if (response.Content == null)
					{
						// A null body is returned as null, the same result as 404, so callers
						// cannot tell the two apart.
						return null;
					}

					string responseMessageAsString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

					if (_debugLog)
					{
						var info = "--- HTTP Response: " + response.StatusCode + " : " + (responseMessageAsString ?? "(empty)");
						VideoOS.Platform.EnvironmentManager.Instance.Log(false, "RestAPI", info);
					}

					//Check response
					if (response.StatusCode != HttpStatusCode.OK)
					{
						// 404 is treated as "no such resource" and returns null instead of
						// throwing.
						if (response.StatusCode == HttpStatusCode.NotFound)
							return null;

						// 503 throws CommunicationDRARIVELException so that the retry wrapper rebuilds
						// the client and tries once more.
						if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
							throw new CommunicationDRARIVELException("HttpCode: " + response.StatusCode);

						var result = FormattableString.Invariant($"GET Unexpected statuscode {response.StatusCode} in '{relativeUrl}'");

						//Attempt parsing of errors from response
						try
						{
							// Any detail texts in the server's "error" object are appended, e.g.
							// "GET Unexpected statuscode BadRequest in 'cameras' - text1 - text2".
							var jsonObjectError = Platform.JsonHandling.JsonObject.Parse(responseMessageAsString)?.GetChild("error");
							if (jsonObjectError != null)
							{
								var errorRest = new ErrorRest(jsonObjectError);
								result = errorRest.details.Aggregate(result, (current, detail) => current + (@" - " + detail.errorText));
							}
						}
						catch { }

						throw new RestApiDRARIVELException(result);
					}

					return responseMessageAsString;
				}
			}
		}
		/// <summary>
		/// Performs HTTP PATCH to a relative url on the provided body.
		/// Returning the entire body which is not decoded.
		/// </summary>
		internal async Task<string> PatchRequest(string relativeUrl, string body)
		{
			using (var request = CreateRequestMessage(new HttpMethod("PATCH"), relativeUrl, body))
			{
				using (var response = await GetClient().SendAsync(request).ConfigureAwait(false))
				{
					//Parse response
					if (response.Content == null)
					{
						return null;
					}
					// Unlike GET, PATCH has no 404 branch, so a missing resource raises
					// RestApiDRARIVELException.
					string responseMessageAsString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

					if (_debugLog)
					{
						var info = "--- HTTP Response: " + response.StatusCode + " : " + (responseMessageAsString ?? "(empty)");
						VideoOS.Platform.EnvironmentManager.Instance.Log(false, "RestAPI", info);
					}

					//Check response
					if (response.StatusCode != HttpStatusCode.OK)
					{
						if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
							throw new CommunicationDRARIVELException("HttpCode: " + response.StatusCode);

						var result = FormattableString.Invariant($"PATCH Unexpected statuscode {response.StatusCode} in '{relativeUrl}'");

						//Attempt parsing of errors from response
						try
						{
							var jsonObjectError = Platform.JsonHandling.JsonObject.Parse(responseMessageAsString)?.GetChild("error");
							if (jsonObjectError != null)
							{
								var errorRest = new ErrorRest(jsonObjectError);
								result = errorRest.details.Aggregate(result, (current, detail) => current + (@" - " + detail.errorText));
							}
						}
						catch { }

						throw new RestApiDRARIVELException(result);
					}

					return responseMessageAsString;
				}
			}
		}
		/// <summary>
		/// Performs HTTP PUT to a relative url on the provided body.
		/// Returning the entire body which is not decoded.
		/// </summary>
		internal async Task<string> PutRequest(string relativeUrl, string body)
		{
			using (var request = CreateRequestMessage(HttpMethod.Put, relativeUrl, body))
			{
				using (var response = await GetClient().SendAsync(request).ConfigureAwait(false))
				{
					//Parse response
					if (response.Content == null)
					{
						return null;
					}
					string responseMessageAsString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

					if (_debugLog)
					{
						var info = "--- HTTP Response: " + response.StatusCode + " : " + (responseMessageAsString ?? "(empty)");
						VideoOS.Platform.EnvironmentManager.Instance.Log(false, "RestAPI", info);
					}

					//Check response
					if (response.StatusCode != HttpStatusCode.OK)
					{
						if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
							throw new CommunicationDRARIVELException("HttpCode: " + response.StatusCode);

						var result = FormattableString.Invariant($"PUT Unexpected statuscode {response.StatusCode} in '{relativeUrl}'");

						//Attempt parsing of errors from response
						try
						{
							var jsonObjectError = Platform.JsonHandling.JsonObject.Parse(responseMessageAsString)?.GetChild("error");
							if (jsonObjectError != null)
							{
								var errorRest = new ErrorRest(jsonObjectError);
								result = errorRest.details.Aggregate(result, (current, detail) => current + (@" - " + detail.errorText));
							}
						}
						catch { }

						throw new RestApiDRARIVELException(result);
					}

					return responseMessageAsString;
				}
			}
		}

		
		/// <summary>
		/// Performs HTTP DELETE to a relative url.
		/// Returning the entire body which is not decoded.
		/// </summary>
		internal async Task<string> DeleteRequest(string relativeUrl)
		{
			using (var request = CreateRequestMessage(HttpMethod.Delete, relativeUrl))
			{
				using (var response = await GetClient().SendAsync(request).ConfigureAwait(false))
				{
					//Parse response
					string responseMessageAsString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

					if (_debugLog)
					{
						var info = "--- HTTP Response: " + response.StatusCode + " : " + (responseMessageAsString ?? "(empty)");
						VideoOS.Platform.EnvironmentManager.Instance.Log(false, "RestAPI", info);
					}

					//Check response
					if (response.StatusCode != HttpStatusCode.OK)
					{
						if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
							throw new CommunicationDRARIVELException("HttpCode: " + response.StatusCode);

						// DELETE does not parse the server's error details; the message holds only
						// the status and URL.
						throw new RestApiDRARIVELException(FormattableString.Invariant($"DELETE Unexpected statuscode {response.StatusCode} in '{relativeUrl}'"));
					}

					return responseMessageAsString;
				}
			}
		}


		/// <summary>
		/// Performs HTTP POST to a relative url on the provided body.
		/// Returning the entire body which is not decoded.
		/// </summary>
		internal async Task<(string responseMessageAsString, int result)> PostRequest(string relativeUrl, string json)
		{
			using (var request = CreateRequestMessage(HttpMethod.Post, relativeUrl,  json))
			{
				using (var response = await GetClient().SendAsync(request).ConfigureAwait(false))
				{
					string responseMessageAsString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

					if (_debugLog)
					{
						var info = "--- HTTP Response: " + response.StatusCode + " : " + (responseMessageAsString ?? "(empty)");
						VideoOS.Platform.EnvironmentManager.Instance.Log(false, "RestAPI", info);
					}

					//Check response
					if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
						throw new CommunicationDRARIVELException("HttpCode: " + response.StatusCode);

				
					return (responseMessageAsString, (int)response.StatusCode);
				}
			}
		}

		
		internal HttpRequestMessage CreateRequestMessage(HttpMethod method, string relativeUrl, string body = null)
		{
			// relativeUrl is appended after a single slash, so it must not begin with one or the
			// path gets a double slash.
			string url = String.Format(CultureInfo.InvariantCulture, @"{0}/{1}", BaseUrl, relativeUrl);

			var message = new HttpRequestMessage(method, url);
			if (body != null)
			{
				message.Content = new StringContent(body, Encoding.UTF8, "application/json");
			}
			// Without login settings or a token cache, the request still goes out with no
			// Authorization header after logging the problem.
			if (_loginSettings == null)
				VideoOS.Platform.EnvironmentManager.Instance.Log(true, "RestApiClient", $@"LoginSettings is null");
			else if (_loginSettings.IdentityTokenCache == null)
				VideoOS.Platform.EnvironmentManager.Instance.Log(true, "RestApiClient", @"LoginSettings issue: LoginSettings.IdentityCache is null" + Environment.NewLine + Environment.StackTrace);
			else
				message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _loginSettings.IdentityTokenCache.Token);

			// Add CallerID header for API GW to Alarm Manager. API GW can correlate calls from same originator.
			if (VideoOS.Platform.EnvironmentManager.Instance.EnvironmentOptions.TryGetValue("RestApiCallerId", out var callerId))
				message.Headers.Add("CallerID", callerId);

			if (_debugLog)
			{
				var debugString = String.Format(CultureInfo.InvariantCulture, "--- HTTP Request {0} - URL:{1}, body: {2}", method.Method, url, body ?? "");
				VideoOS.Platform.EnvironmentManager.Instance.Log(false, "RestAPI", debugString);
			}
			return message;
		}

		/// <summary>
		/// This call wraps an action that needs a valid 'session'. If that action fails for 'login' issues then we retry.
		/// </summary>
		/// <param name="call">End point call</param>
		/// <typeparam name="TResult">Type of return value</typeparam>
		/// <returns>Return value from <paramref name="call"/></returns>
		private TResult CallWithRetry<TResult>(Func<TResult> call)
		{
			TResult result;
			try
			{
				result = call();
			}
			catch (FaultException)
			{
				//Fault exceptions are DRARIVEL exceptions and nicely serialized. We dont retry those, to propagate the exceptions to caller.
				throw;
			}
			catch (CommunicationDRARIVELException)
			{
				lock (_lockOpenCall)
				{
					Dispose(true);
					GetClient();
					result = call();
				}
			}
			catch (CommunicationException communicationException)
			{
				lock (_lockOpenCall)
				{
					// A 401 is not retried; resending the same token would fail again, so the
					// client is dropped and the error rethrown.
					if (IsUnauthorizedLogin(communicationException))
					{
						Dispose(true);
						throw;
					}

					Dispose(true);
					GetClient();
					result = call();
				}
			}
			catch (ObjectDisposedException)
			{
				lock (_lockOpenCall)
				{
					Dispose(true);
					GetClient();
					result = call();
				}
			}
			return result;
		}

		/// <summary>
		/// The lock covers only the client reset; the retried call is awaited outside it because
		/// awaiting inside a lock block is not allowed.
		/// </summary>
		private async Task<TResult> CallWithRetryAsync<TResult>(Func<CancellationToken, Task<TResult>> callAsync, CancellationToken cancellationToken)
		{
			try
			{
				return await callAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (FaultException)
			{
				//Fault exceptions are DRARIVEL exceptions and nicely serialized. We dont retry those, to propagate the exceptions to caller.
				throw;
			}
			catch (CommunicationDRARIVELException)
			{
				//Try to relogin and resend
				lock (_lockOpenCall)
				{
					Dispose(true);
					GetClient();
				}
				return await callAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (CommunicationException communicationException)
			{
				//Try to relogin and resend
				lock (_lockOpenCall)
				{
					if (IsUnauthorizedLogin(communicationException))
					{
						Dispose(true);
						throw;
					}

					Dispose(true);
					GetClient();
				}
				return await callAsync(cancellationToken).ConfigureAwait(false);
			}
			catch (ObjectDisposedException)
			{
				//Try to relogin and resend
				lock (_lockOpenCall)
				{
					Dispose(true);
					GetClient();
				}
				return await callAsync(cancellationToken).ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Looks two levels down because the 401 arrives as a WebException nested inside the
		/// communication exception.
		/// </summary>
		static bool IsUnauthorizedLogin(CommunicationException ex)
		{
			if (ex?.InnerException?.InnerException is WebException webException &&
			    (webException.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Compares the leading digits of the first two dot-separated parts of a version text
		/// numerically. Missing or unreadable parts count as 0.
		/// </summary>
		internal static bool IsVersionBelow(string version, int major, int minor)
		{
			string[] parts = (version ?? string.Empty).Split('.');
			int[] numbers = new int[2];
			for (int i = 0; i < 2 && i < parts.Length; i++)
			{
				string digits = new string(parts[i].Trim().TakeWhile(char.IsDigit).ToArray());
				int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out numbers[i]);
			}
			return numbers[0] < major || (numbers[0] == major && numbers[1] < minor);
		}
	}
}
