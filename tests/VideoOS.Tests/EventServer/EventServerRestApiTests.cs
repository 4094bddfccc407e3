using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using VideoOS.EventServer.Common.Domain.Communication;
using VideoOS.EventServer.Common.RestApi.Helpers;
using VideoOS.EventServer.Common.RestApi.Middleware;
using Xunit;

namespace VideoOS.Tests.EventServer
{
    public class EventServerRestApiTests
    {
        private sealed class NameQuery
        {
            [AllowedFilterByOperators(AllowedOperators = new[] { Operator.Equals, Operator.NotEquals })]
            public FiltersByString Name { get; set; }
        }

        // As model binding reads a query string value into a filter.
        private static FiltersByString Filter(string text)
        {
            return (FiltersByString)TypeDescriptor.GetConverter(typeof(FiltersByString)).ConvertFromInvariantString(text);
        }

        [Fact]
        public void FilterWithAnOperatorItsFieldDoesNotAllowIsRefusedNamingTheAllowedOnes()
        {
            var refused = new NameQuery { Name = Filter("contains:'door'") };
            var results = new List<ValidationResult>();

            Assert.False(Validator.TryValidateObject(refused, new ValidationContext(refused), results, true));
            Assert.Equal("Only supports the following filtering operators: equals, notEquals", Assert.Single(results).ErrorMessage);

            var allowed = new NameQuery { Name = Filter("equals:'door'") };
            Assert.True(Validator.TryValidateObject(allowed, new ValidationContext(allowed), new List<ValidationResult>(), true));
        }

        [Fact]
        public async Task FilterWithAnOperatorTheParserDoesNotKnowIsAnsweredWith400()
        {
            var context = new DefaultHttpContext();

            await new ExceptionToStatusMiddleware().InvokeAsync(context, c =>
            {
                Filter("like:'door'");
                return Task.CompletedTask;
            });

            Assert.Equal(400, context.Response.StatusCode);
        }
    }
}
