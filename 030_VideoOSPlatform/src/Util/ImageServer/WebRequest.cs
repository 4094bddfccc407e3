/*
 * Sends one synchronous HTTP request with an optional XML body and parses the response body as an
 * XmlDocument. The request follows up to 10 redirects and uses HTTP/1.1 with a 30-second timeout;
 * the request stream, the response and its reader are disposed before the method returns. The
 * method is protected virtual, so a subclass can replace the whole exchange.
 */
#define CODE_ANALYSIS

using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Xml;

namespace VideoOS.Platform.Util.ImageServer
{
	internal class WebRequest
	{
		[SuppressMessage("Microsoft.Usage", "CA2202", Justification = "Disposes only once.")]
		protected virtual XmlDocument DoRequestDocument(System.Uri requestUri,
														string method,
														byte[] content)
		{
			var request = (HttpWebRequest)System.Net.WebRequest.Create(requestUri);
			request.AllowAutoRedirect = true;
			request.MaximumAutomaticRedirections = 10;
			request.Method = method;
			request.ProtocolVersion = new System.Version(1, 1);
			// 30 seconds is 30000 ms. For HttpWebRequest this limit covers the GetRequestStream
			// and GetResponse calls.
			request.Timeout = (int)(new System.TimeSpan(0, 0, 30).TotalMilliseconds);
			request.ContentType = "text/xml";
			request.Accept = "*/*";

			// Null content sends no body and no Content-Length; an empty array sets Content-Length
			// to 0 and still opens the request stream.
			if (content != null)
			{
				request.ContentLength = content.Length;
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(content, 0, content.Length);
				}
			}

			// An error status makes GetResponse throw WebException, and a body that is not XML
			// makes Load throw XmlException; neither exception is caught here.
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			{
				using (Stream responseStream = response.GetResponseStream())
				using (XmlReader reader = XmlReader.Create(responseStream))
				{
					var document = new XmlDocument();
					document.Load(reader);
					return document;
				}
			}
		}
	}
}
