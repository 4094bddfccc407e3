/*
 * Base for identity provider HTTP clients. It holds the base address and an IHttpClient that it
 * owns and disposes. Absolute URIs are built from interpolated paths, with every interpolated
 * value URL-encoded. Requests are sent through the client, and a non-success status becomes an
 * exception from IdpExceptionFactory. Response bodies are read with formatters that also accept
 * application/problem+json.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using VideoOS.Common.EnvironmentServices.Web;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common
{
	public abstract class IdpClientBase : IDisposable
	{
		private readonly IHttpClient _client;
		#region IDisposable Support
		private bool disposedValue = false;

		/// <summary>
		/// disposedValue makes repeated calls do nothing; the client is disposed only on the
		/// Dispose(true) path.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
					_client?.Dispose();
				}

				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		public Uri BaseAddress { get; }

		/// <summary>
		/// A new collection is built on every read; its parameterless constructor supplies the
		/// default formatters, and the problem+json one is added to them.
		/// </summary>
		private static MediaTypeFormatterCollection MediaTypeFormatters {
			get
			{
				var formatters = new MediaTypeFormatterCollection
				{
					new ProblemJsonMediaTypeFormatter()
				};

				return formatters;
			}
		}

		public IdpClientBase(Uri baseAddress, IHttpClientFactory httpClientFactory) : this(baseAddress, httpClientFactory.Create())
		{
			
		}

		protected IdpClientBase(Uri baseAddress, IHttpClient client)
		{
			if (baseAddress == null)
				throw new ArgumentNullException(nameof(baseAddress));
			if (client == null)
				throw new ArgumentNullException(nameof(client));
			_client = client;
			BaseAddress = baseAddress;
		}

		protected Task Send(HttpRequestMessage request)
		{
			return Send(request, CancellationToken.None);
		}

		protected Task Send(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			return Send<object>(request, false, cancellationToken);
		}

		protected Task<T> SendAndReadContent<T>(HttpRequestMessage request)
		{
			return SendAndReadContent<T>(request, CancellationToken.None);
		}

		protected Task<T> SendAndReadContent<T>(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			return Send<T>(request, true, cancellationToken);
		}

		private async Task<T> Send<T>(HttpRequestMessage request, bool readContent, CancellationToken cancellationToken)
		{
			// The using block disposes the response once the body is read or an exception leaves
			// the block.
			using (var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false))
			{
				// ThrowIdpException always throws, so execution continues only on success.
				if (!response.IsSuccessStatusCode)
					await ThrowIdpException(response).ConfigureAwait(false);
				if (readContent)
				{
					try
					{
						// No formatter matches the response content type in this case, which is
						// reported as an internal server error that carries the message.
						return await response.Content.ReadAsAsync<T, MediaTypeFormatter>(MediaTypeFormatters, cancellationToken).ConfigureAwait(false);
					}
					catch (UnsupportedMediaTypeException ex)
					{
						throw new InternalServerErrorException(new ErrorResponse { Error = ex.Message });
					}
				}
				// When readContent is false the body is never read and the result is default,
				// which is null for object.
				return default(T);
			}
		}

		protected Uri BuildFullUri(FormattableString path)
		{
			string pathStr = EncodeStringFormatParts(path);
			return BuildFullUri(pathStr);
		}

		protected Uri BuildFullUri(string path)
		{
			var baseUriStr = BaseAddress.ToString();
			var relativePathUriStr = new Uri(path, UriKind.Relative).ToString();


			// Trimming both sides leaves exactly one slash, so a base ending in "/idp/" and the
			// path "/api/users" give ".../idp/api/users".
			UriBuilder uriBuilder = new UriBuilder(baseUriStr.TrimEnd('/') + "/" + relativePathUriStr.TrimStart('/'));
			return uriBuilder.Uri;
		}

		private static string EncodeStringFormatParts(FormattableString parts)
		{
			object[] escapedArguments = new object[parts.ArgumentCount];
			for (int i = 0; i < parts.ArgumentCount; i++)
			{
				// A null argument is rejected because it has no text to encode.
				if (parts.GetArguments()[i] == null)
					throw new ArgumentException("Cannot contain null values.", nameof(parts));
				escapedArguments[i] = HttpUtility.UrlEncode(parts.GetArguments()[i].ToString());
			}
			// The arguments are already strings, so the invariant culture only governs the format
			// itself.
			return string.Format(CultureInfo.InvariantCulture, parts.Format, escapedArguments);
		}

		private static async Task ThrowIdpException(IHttpResponseMessage response)
		{
			ErrorResponse errorResponse = null;
			try
			{
				errorResponse = await response.Content.ReadAsAsync<ErrorResponse, MediaTypeFormatter>(MediaTypeFormatters).ConfigureAwait(false);
			}
			catch (UnsupportedMediaTypeException)
			{/*Let normal Api exception be thrown*/}

			// errorResponse stays null when the error body has an unsupported type, so the factory
			// gets only the status code.
			throw IdpExceptionFactory.CreateException((int)response.StatusCode, errorResponse);
		}
	}

	class ProblemJsonMediaTypeFormatter : JsonMediaTypeFormatter
	{
		public ProblemJsonMediaTypeFormatter()
		{
			// JSON error bodies are often typed application/problem+json, which this formatter
			// then reads as JSON.
			SupportedMediaTypes.Add(new MediaTypeHeaderValue("application/problem+json"));
		}
	}
}
