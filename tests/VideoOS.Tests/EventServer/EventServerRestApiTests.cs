/*
 * Converts a filter string through its TypeDescriptor converter, as model binding does, inside a
 * delegate passed to ExceptionToStatusMiddleware. An operator the parser does not know makes the
 * conversion throw, and the middleware turns that exception into status 400 on the response.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Middleware;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerRestApiTests
    {
        // As model binding reads a query string value into a filter.
        private static FiltersByString Filter(string text)
        {
            return (FiltersByString)TypeDescriptor.GetConverter(typeof(FiltersByString)).ConvertFromInvariantString(text);
        }

        [Fact]
        public async Task FilterWithAnOperatorTheParserDoesNotKnowIsAnsweredWith400()
        {
            var context = new DefaultHttpContext();

            // The lambda is the next step of the pipeline. The conversion throws inside it, so the
            // exception passes through the middleware.
            await new ExceptionToStatusMiddleware().InvokeAsync(context, c =>
            {
                Filter("like:'door'");
                return Task.CompletedTask;
            });

            Assert.Equal(400, context.Response.StatusCode);
        }
    }
}
