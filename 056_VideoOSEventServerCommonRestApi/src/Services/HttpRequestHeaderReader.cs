/*
 * Reads a named header from the current HTTP request through the context accessor and returns the
 * first of its values.
 */
using System;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace VideoOS.EventServer.Common.RestApi.Services
{
	public class HttpRequestHeaderReader : IHttpRequestHeaderReader
	{
		private readonly IHttpContextAccessor _contextAccessor;
		
		public HttpRequestHeaderReader(IHttpContextAccessor contextAccessor)
		{
			_contextAccessor = contextAccessor ?? throw new ArgumentNullException(nameof(contextAccessor));
		}
		
		public bool TryGetHeaderValue(string name, out string value)
		{
			var request = _contextAccessor.HttpContext?.Request;
			if (request != null && request.Headers.TryGetValue(name, out var results))
			{
				// A header that is present but has no values still returns true, with value set to
				// null.
				value = results.FirstOrDefault()?.ToString();

				return true;
			}

			value = null;

			return false;
		}
	}
}
