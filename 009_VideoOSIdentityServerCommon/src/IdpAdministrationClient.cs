/*
 * Wraps an identity provider's administration HTTP API for users, admin identities, logins, login
 * providers, trusted issuers and event logs. Each public method checks its arguments, then passes
 * an HTTP verb, an interpolated path and an optional body to one of the two private RequestIdp
 * helpers. The helpers attach the bearer token, serialize the body to JSON and hand the request to
 * the base class. The base class URL-encodes each interpolated value of the path, sends the
 * request, and turns a failure status into an exception. No state is kept here beyond what the
 * base class holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VideoOS.Common.EnvironmentServices.Web;
using HttpClientFactory = VideoOS.Common.EnvironmentServices.Web.HttpClientFactory;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common
{
	public class IdpAdministrationClient : IdpClientBase, IIdpAdministrationClient
	{
		/// <summary>
		/// The base class keeps the given client and disposes it when this instance is disposed.
		/// </summary>
		public IdpAdministrationClient(Uri baseAddress, IHttpClient client) : base(baseAddress, client)
		{
		}

		/// <summary>
		/// The base class calls the factory's Create once and owns the client it returns.
		/// </summary>
		public IdpAdministrationClient(Uri baseAddress) : base(baseAddress, new HttpClientFactory())
		{
		}

		public Task<GetUserModel> GetUser(string accessToken, string id)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (string.IsNullOrEmpty(id))
				throw new ArgumentException("Value cannot be null or empty.", nameof(id));

			// The interpolated path binds to a FormattableString, so the base class URL-encodes id
			// before building the URI; an id of "a/b" is sent as "a%2fb" and stays a single path
			// segment.
			return RequestIdp<GetUserModel>(accessToken, HttpMethod.Get, $"api/users/{id}");
		}

		public Task<GetUserModel[]> GetUsers(string accessToken)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));

			return RequestIdp<GetUserModel[]>(accessToken, HttpMethod.Get, $"api/users");
		}

		public async Task<GetUserModel> GetUserByName(string accessToken, string username)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (string.IsNullOrEmpty(username))
				throw new ArgumentException("Value cannot be null or empty.", nameof(username));


			// The server filters by username and returns a list; FirstOrDefault yields null when
			// no user matches.
			return (await RequestIdp<IEnumerable<GetUserModel>>(accessToken, HttpMethod.Get, $"api/users?username={username}").ConfigureAwait(false)).FirstOrDefault();
		}

		public Task<GetUserModel[]> GetUsersAfterModifiedDate(string accessToken, long unixTime)
		{
			if (accessToken == null)
			{
				throw new ArgumentNullException(nameof(accessToken));
			}
			// Zero and negative values are rejected, so the epoch itself cannot be used as a lower
			// bound.
			if (unixTime <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(unixTime));
			}
			// Taking .DateTime gives the UTC clock time with Kind Unspecified, so the "O" format
			// in the overload below writes it with no zone suffix.
			var dateTime = DateTimeOffset.FromUnixTimeSeconds(unixTime).DateTime;
			return GetUsersAfterModifiedDate(accessToken, dateTime);
		}

		public async Task<GetUserModel[]> GetUsersAfterModifiedDate(string accessToken, DateTime modifiedDate)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));

			// Only the formatted timestamp is a format argument and gets URL-encoded, so its
			// colons become %3a; the words "ModifiedDate gt" and their spaces are literal text of
			// the format.
			return await RequestIdp<GetUserModel[]>(accessToken, HttpMethod.Get, $"api/users?filter=ModifiedDate gt {modifiedDate.ToString("O")}").ConfigureAwait(false);
		}

		public Task<GetUserModel> CreateUser(string accessToken, CreateUserModel createUserModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (createUserModel == null)
				throw new ArgumentNullException(nameof(createUserModel));

			return RequestIdp<GetUserModel>(accessToken, HttpMethod.Post, $"api/users", createUserModel);
		}



		public Task<GetUserModel> UpdateUser(string accessToken, string id, UpdateUserModel updateUserModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (string.IsNullOrEmpty(id))
				throw new ArgumentException("Value cannot be null or empty.", nameof(id));
			if (updateUserModel == null)
				throw new ArgumentNullException(nameof(updateUserModel));

			// If updateUserModel derives from PatchDocumentBase, the generic helper builds the
			// body from its patch document instead of plain JSON.
			return RequestIdp<GetUserModel>(accessToken, new HttpMethod("PATCH"), $"api/users/{id}", updateUserModel);
		}


		public Task DeleteUser(string accessToken, string id)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (string.IsNullOrEmpty(id))
				throw new ArgumentException("Value cannot be null or empty.", nameof(id));

			// The non-generic helper sends without reading a body, but an error status still
			// throws.
			return RequestIdp(accessToken, HttpMethod.Delete, $"api/users/{id}");
		}

		public async Task<GetUserModel[]> GetUserCollection(string accessToken, ICollection<string> ids)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (ids == null)
				throw new ArgumentNullException(nameof(ids));
			if (!ids.Any())
				throw new ArgumentException("Must contain ids to query with.", nameof(ids));

			// Each id is URL-encoded here, before joining, so a comma inside an id cannot be
			// mistaken for the separator.
			string queryString = string.Join(",", ids.Select(HttpUtility.UrlEncode));
			// The limit counts the 4 characters of "ids=", so the joined ids may be at most 2044
			// characters for the collection endpoint to be used.
			if ("ids=".Length + queryString.Length <= 2048)
				return await RequestIdp<GetUserModel[]>(accessToken, HttpMethod.Get, FormattableStringFactory.Create("api/user-collections/?ids=" + queryString)).ConfigureAwait(false);
			else // Too long to be sent as a URL parameter, fetch all instead and do a local filter
			{
				// Fallback for long id lists: fetch every user and filter locally against the raw,
				// unencoded ids.
				GetUserModel[] users = await GetUsers(accessToken).ConfigureAwait(false);
				HashSet<string> hashset = new HashSet<string>(ids);
				// Duplicate ids collapse in the set, and the result follows the order of the full
				// user list, not the order of ids.
				return users.Where(u => hashset.Contains(u.Id)).ToArray();
			}
		}

		public Task<GetUserModel[]> CreateUserCollection(string accessToken, ICollection<CreateUserModel> createUserModels)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (createUserModels == null)
				throw new ArgumentNullException(nameof(createUserModels));

			// An empty collection is not rejected and is sent as an empty JSON array.
			return RequestIdp<GetUserModel[]>(accessToken, HttpMethod.Post, $"api/user-collections", createUserModels);
		}

		public Task CreateAdmin(string accessToken, CreateAdminModel createAdminModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (createAdminModel == null)
				throw new ArgumentNullException(nameof(createAdminModel));
			return RequestIdp(accessToken, HttpMethod.Post, $"api/adminidentities", createAdminModel);
		}

		public Task DeleteAdmin(string accessToken, string id)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (string.IsNullOrEmpty(id))
				throw new ArgumentException("Value cannot be null or empty.", nameof(id));

			return RequestIdp(accessToken, HttpMethod.Delete, $"api/adminidentities/{id}");
		}

		public async Task<GetLoginModel> GetLogin(string accessToken, string provider, string key)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (string.IsNullOrEmpty(provider))
				throw new ArgumentException("Value cannot be null or empty.", nameof(provider));
			if (string.IsNullOrEmpty(key))
				throw new ArgumentException("Value cannot be null or empty.", nameof(key));

			// Provider and key are each URL-encoded as separate query values; FirstOrDefault
			// yields null when no login matches.
			return (await RequestIdp<IEnumerable<GetLoginModel>>(accessToken, HttpMethod.Get, $"api/logins?loginproviderId={provider}&providerkey={key}").ConfigureAwait(false)).FirstOrDefault();
		}

		public Task<GetLoginModel> CreateLogin(string accessToken, CreateLoginModel createLoginModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (createLoginModel == null)
				throw new ArgumentNullException(nameof(createLoginModel));

			return RequestIdp<GetLoginModel>(accessToken, HttpMethod.Post, $"api/logins", createLoginModel);
		}


		public Task DeleteLogin(string accessToken, string provider, string key)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (string.IsNullOrEmpty(provider))
				throw new ArgumentException("Value cannot be null or empty.", nameof(provider));
			if (string.IsNullOrEmpty(key))
				throw new ArgumentException("Value cannot be null or empty.", nameof(key));

			// Uses the same query shape as GetLogin, so a login is addressed by provider and key
			// rather than by a single id.
			return RequestIdp(accessToken, HttpMethod.Delete, $"api/logins?loginproviderId={provider}&providerkey={key}");
		}
		public Task<LoginProviderGetModel> GetLoginProvider(string accessToken, Guid id)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));

			// The Guid formats with hyphens, which URL encoding leaves unchanged.
			return RequestIdp<LoginProviderGetModel>(accessToken, HttpMethod.Get, $"api/loginproviders/{id}");
		}

		public Task<LoginProviderGetModel[]> GetLoginProviders(string accessToken)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));

			return RequestIdp<LoginProviderGetModel[]>(accessToken, HttpMethod.Get, $"api/loginproviders");
		}

		public Task<LoginProviderGetModel> CreateLoginProvider(string accessToken, LoginProviderCreateModel createModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (createModel == null)
				throw new ArgumentNullException(nameof(createModel));

			return RequestIdp<LoginProviderGetModel>(accessToken, HttpMethod.Post, $"api/loginproviders", createModel);
		}

		public Task<LoginProviderGetModel> UpdateLoginProvider(string accessToken, Guid id, LoginProviderUpdateModel updateModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (updateModel == null)
				throw new ArgumentNullException(nameof(updateModel));

			return RequestIdp<LoginProviderGetModel>(accessToken, new HttpMethod("PATCH"), $"api/loginproviders/{id.ToString()}", updateModel);
		}

		public Task DeleteLoginProvider(string accessToken, Guid id)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));

			return RequestIdp(accessToken, HttpMethod.Delete, $"api/loginproviders/{id}");
		}


		public Task<TrustedIssuerResponseModel> GetTrustedIssuer(string accessToken, int id)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			return RequestIdp<TrustedIssuerResponseModel>(accessToken, HttpMethod.Get, $"api/TrustedIssuers/{id}");
		}

		public Task<TrustedIssuerResponseModel[]> GetTrustedIssuers(string accessToken)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			return RequestIdp<TrustedIssuerResponseModel[]>(accessToken, HttpMethod.Get, $"api/TrustedIssuers");
		}

		public Task<TrustedIssuerResponseModel> CreateTrustedIssuer(string accessToken, Model.Requests.TrustedIssuerCreateModel createModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (createModel == null)
				throw new ArgumentNullException(nameof(createModel));
			return RequestIdp<TrustedIssuerResponseModel>(accessToken, HttpMethod.Post, $"api/TrustedIssuers", createModel);
		}

		public Task<TrustedIssuerResponseModel> UpdateTrustedIssuer(string accessToken, int id, Model.Requests.TrustedIssuerUpdateModel updateModel)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));
			if (updateModel == null)
				throw new ArgumentNullException(nameof(updateModel));

			// Trusted issuers are updated with PUT, whereas users and login providers use PATCH.
			return RequestIdp<TrustedIssuerResponseModel>(accessToken, HttpMethod.Put, $"api/TrustedIssuers/{id}", updateModel);
		}

		public Task DeleteTrustedIssuer(string accessToken, int id)
		{
			if (string.IsNullOrEmpty(accessToken))
				throw new ArgumentException("Value cannot be null or empty.", nameof(accessToken));

			return RequestIdp(accessToken, HttpMethod.Delete, $"api/TrustedIssuers/{id}");
		}
		public Task<IEnumerable<EventLogModel>> GetEventLogs(string accessToken, long idGreaterThan, int numberToReturn)
		{
			// Only null is rejected here; an empty token goes on to the request.
			if (accessToken == null)
			{
				throw new ArgumentNullException(nameof(accessToken));
			}
			if (numberToReturn <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(numberToReturn));
			}
			// Each call starts at skip=0, so paging works by passing the largest id already seen;
			// for example, 100 and 50 request "filter=id gt 100&skip=0&top=50".
			return RequestIdp<IEnumerable<EventLogModel>>(accessToken, HttpMethod.Get, $"api/EventLogs?filter=id gt {idGreaterThan}&skip=0&top={numberToReturn}");
		}

		/// <summary>
		/// Variant for calls whose response body is ignored; the body is always plain JSON.NET
		/// output, without the patch-document handling of the generic helper.
		/// </summary>
		private async Task RequestIdp(string accessToken, HttpMethod httpMethod, FormattableString path, object model = null)
		{
			var request = new HttpRequestMessage(httpMethod, BuildFullUri(path));
			request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
			// A null model means the request is sent with no content.
			if (model != null)
				request.Content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8,
					"application/json");

			await Send(request).ConfigureAwait(false);
		}

		/// <summary>
		/// Builds, authorizes and sends the request, then deserializes the response into TResponse
		/// through the base class.
		/// </summary>
		private async Task<TResponse> RequestIdp<TResponse>(string accessToken, HttpMethod httpMethod, FormattableString path, object model = null)
		{
			var request = new HttpRequestMessage(httpMethod, BuildFullUri(path));
			request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
			if (model != null)
			{
				string json;
				// A patch model receives a JObject of its own properties and returns the body
				// text; any other model is serialized as is.
				if (model is PatchDocumentBase patchDoc)
					json = patchDoc.GetPatchDocument(JObject.FromObject(model));
				else
					json = JsonConvert.SerializeObject(model);

				request.Content = new StringContent(json, Encoding.UTF8, "application/json");
			}

			return await SendAndReadContent<TResponse>(request).ConfigureAwait(false);
		}
	}
}
