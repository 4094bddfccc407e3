/*
 * Builds HttpWebRequest objects, with optional credentials and optional IPv4-only local binding,
 * and reads a response body as text. Synchronous and task-based entry points both funnel into the
 * GetResponseContent overloads, which choose a decoding and can dispose the response. The async
 * path chains GetHttpResponseAsync to the generic GetResponseContent, so a failed or canceled
 * request surfaces as a fault of the returned task.
 */
using Calbevia.AxWrapper.Extensions;

using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;

namespace Calbevia.AxWrapper
{
	public static class WebHelper
	{
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "1")]
		internal static IPEndPoint BindIPv4OnlyEndPoint(ServicePoint servicePoint, IPEndPoint remoteEndPoint, int retryCount)
		{
			IPEndPoint localEndPoint;
			switch (remoteEndPoint.AddressFamily)
			{
				case AddressFamily.InterNetwork:
					localEndPoint = new IPEndPoint(IPAddress.Any, 0);
					break;

				case AddressFamily.InterNetworkV6:
				default:
					throw new InvalidOperationException();
			}

			return localEndPoint;
		}

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", 
			MessageId = "System.Net.WebRequest.Create", 
			Justification = "combinatorial function")]
		public static HttpWebRequest BuildHttpWebRequest(Uri uri, ICredentials credentials = null, bool useOnlyIPv4 = false)
		{
			var request = (HttpWebRequest) WebRequest.Create(uri);

			if (credentials != null)
			{
				// With PreAuthenticate set, the request can send credentials without first waiting
				// for a 401 challenge, once authentication has succeeded for that URI.
				request.PreAuthenticate = true;
				request.Credentials = credentials;
			}

			if (useOnlyIPv4)
			{
				// The delegate is set on the ServicePoint, which is shared by requests to the same
				// scheme, host and port, so it can affect other requests made to that endpoint.
				request.ServicePoint.BindIPEndPointDelegate = BindIPv4OnlyEndPoint;
			}

			return request;
		}

		public static string GetHttpContent(Uri uri, ICredentials credentials = null, bool useOnlyIPv4 = false)
		{
			WebRequest request = BuildHttpWebRequest(uri, credentials, useOnlyIPv4);
			// The synchronous path always disposes the response after reading it; errors from
			// GetResponse propagate to the caller.
			return GetResponseContent(request.GetResponse(), dispose: true);
		}

		public static Task<string> GetHttpContentAsync(Uri uri, ICredentials credentials = null, bool useOnlyIPv4 = false, object userState = null)
		{
			Task<WebResponse> task = GetHttpResponseAsync(uri, credentials, useOnlyIPv4, userState);

			// The method group resolves to GetResponseContent<WebResponse>. The continuation runs
			// whatever the outcome, and any exception it throws becomes the fault of the returned
			// task.
			var continueTask = task.ContinueWith(GetResponseContent);

			return continueTask;
		}

		[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", 
			MessageId = "System.Net.WebRequest.Create", 
			Justification = "combinatorial function")]
		public static Task<WebResponse> GetHttpResponseAsync(Uri uri, ICredentials credentials = null, bool useOnlyIPv4 = false, object userState = null)
		{
			var request = BuildHttpWebRequest(uri, credentials, useOnlyIPv4);

			var task = Task<WebResponse>.Factory.FromAsync(request.BeginGetResponse, request.EndGetResponse, userState);
			return task;
		}

		public static string GetResponseContent(WebResponse response, bool dispose)
		{
			string content;

			// HTTP responses are sent to the overload that picks a charset; for other responses
			// the caller's dispose flag decides whether this method takes ownership.
			if (response is HttpWebResponse)
			{
				return GetResponseContent((HttpWebResponse) response, dispose);
			}

			try
			{
				// This StreamReader constructor decodes as UTF-8 and honours a byte order mark if
				// the stream begins with one.
				using (var reader = new StreamReader(response.GetResponseStream()))
				{
					content = reader.ReadToEnd();
				}
			}
			finally
			{
				if (dispose && response != null)
					response.LoggedSafeDispose();
			}

			return content;
		}

		public static string GetResponseContent(HttpWebResponse response, bool dispose)
		{
			string content;

			try
			{
				// Charset wins over Content-Encoding, and UTF-8 is used when both are blank or
				// Content-Encoding is not a charset name; an unknown charset makes GetEncoding
				// throw before the stream is read, while the finally block still disposes the response.
				Encoding encoding = null;
				if (!String.IsNullOrWhiteSpace(response.CharacterSet))
				{
					encoding = Encoding.GetEncoding(response.CharacterSet);
				}
				else if (!String.IsNullOrWhiteSpace(response.ContentEncoding))
				{
					try
					{
						encoding = Encoding.GetEncoding(response.ContentEncoding);
					}
					catch (ArgumentException)
					{
						// Content-Encoding names a compression scheme such as gzip, not a charset.
					}
				}

				// This constructor still detects byte order marks, so a BOM at the start of the
				// body overrides the encoding chosen above.
				using (var reader = new StreamReader(response.GetResponseStream(), encoding ?? Encoding.UTF8))
				{
					content = reader.ReadToEnd();
				}
			}
			finally
			{
				if (dispose && response != null)
					response.LoggedSafeDispose();
			}

			return content;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "task")]
		public static string GetResponseContent<TResponse>(Task<TResponse> task)
			where TResponse : WebResponse
		{
			// Fault is checked before cancellation. The task's AggregateException is wrapped in a
			// new one, and when this runs as a continuation the outer task wraps it again.
			if (task.IsFaulted)
			{
				throw new AggregateException(task.Exception);
			}
			if (task.IsCanceled)
			{
				throw new TaskCanceledException(task);
			}

			// Result is read only after both checks, and the response is always disposed once its
			// body has been read.
			string contentText = GetResponseContent(task.Result, dispose: true);
			return contentText;
		}
	}
}
