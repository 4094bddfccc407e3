/*
 * Builds a redirect for an incoming listener request. It writes a Location header holding the
 * request URL with a fixed path segment removed, and returns MovedPermanently for the caller to
 * apply as the status. Any failure is logged and turned into InternalServerError.
 */
using HttpStatuses = VideoOS.Mobile.Portable.Http.HttpStatuses;
using VideoOS.Mobile.Log;
using System;
using System.Net;
using VideoOS.Mobile.MetaChannel;

namespace VideoOS.Mobile.Http
{
	/// <summary>
	/// Handling redirect
	/// </summary>
	public class HttpRedirectHandler
	{
		public static HttpStatuses Process(HttpListenerContext httpContext)
		{
			var status = HttpStatuses.MovedPermanently;
			var response = httpContext.Response;
			var request = httpContext.Request;
			try
			{
				// Replace removes every occurrence of the segment and is case-sensitive. A URL
				// without the segment is redirected to itself unchanged.
				var t = request.Url.ToString().Replace("/MeltaLioMobile/Web", "");
				response.AddHeader("Location", t);
			}
			catch (Exception er)
			{
				status = HttpStatuses.InternalServerError;
				Log.Log.Error("HttpRedirectHandler.Process", er.Message);
			}
			return status;
		}
	}
}
