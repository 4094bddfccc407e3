/*
 * Maps any exception raised while serving a REST request to an ErrorModel that holds one error
 * entry and an HTTP status code. The first matching branch of a type-test chain chooses both the
 * message text and the status. Most exceptions are also traced as errors; the "parameters missing"
 * case and path-not-found are not.
 */
using Microsoft.IdentityModel.Tokens;

using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Web.Http.ExceptionHandling;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.WebApi;
using VideoOS.ConfigurationAPI;
using VideoOS.Platform.Proxy.RestApi;

namespace VideoOS.Management.Server.RestApi
{
    public static class ExceptionHandling
    {
        /// <summary>
        /// This text id is attached only when an ArgumentException carries the exact message
        /// "parameters missing".
        /// </summary>
        private static string MissingParametersTextId = "99999";

        /// <summary>
        /// Converts a <see cref="Exception"/> to <see cref="ErrorModel"/>.
        /// </summary>
        /// <param name="ex">The exception to convert</param>
        /// <returns>The converted error model</returns>
        public static ErrorModel ConvertToErrorModel(Exception ex)
        {
            if (ex == null)
            {
                throw new ArgumentNullException(nameof(ex));
            }

            // Track only exceptions that is not internal handled
            if (ex.Message != "parameters missing" &&
                !(ex is ConfigurationFaultException.PathNotFoundException)
                )
            {
                // Both exclusions are expected outcomes, so they are not traced as errors.
                GeminiTrace.Error("RestAPI Exception", ex);
            }
            // Every branch below sets HttpCode again, so this initial 500 never reaches the
            // caller.
            ErrorModel result = new ErrorModel()
            {
                HttpCode = HttpStatusCode.InternalServerError
            };

            PropertyException pe = ex as PropertyException;
            Management.Server.ConfigurationApi.PropertyInvalidException pvie = ex as Management.Server.ConfigurationApi.PropertyInvalidException;

            // ArgumentNullException derives from ArgumentException, so this test must come before
            // the ArgumentException test, or null-argument errors would take that branch instead.
            if (ex is ArgumentNullException)
            {
                result.AddText(string.Format(CultureInfo.InvariantCulture, "Bad request: {0} ", ex.Message));
                result.HttpCode = HttpStatusCode.BadRequest;
            }
            else if (ex is ArgumentException)
            {
                // ArgumentExceptions raised by the JWT token library get a fixed message in place
                // of their own text; all others are prefixed with "Bad request:".
                string errorMessage = ex.Source.Equals("System.IdentityModel.Tokens.Jwt", StringComparison.OrdinalIgnoreCase) ? "Unable to decode the header" : string.Format(CultureInfo.InvariantCulture, "Bad request: {0} ", ex.Message);
                if (ex.Message == "parameters missing")
                {
                    result.AddTextAndTextId(errorMessage, MissingParametersTextId);
                }
                else
                {
                    result.AddText(errorMessage);
                }

                result.HttpCode = HttpStatusCode.BadRequest;
            }
            else if (ex is ConfigurationFaultException.LicenseException)
            {
                result.AddText("No license: " + ex.Message);
                result.HttpCode = HttpStatusCode.Forbidden;
            }
            else if (ex is NotSupportedException)
            {
                string errorMessage = string.IsNullOrEmpty(ex.Message) ? "Not supported" : ex.Message;
                result.AddText(errorMessage);
                result.HttpCode = HttpStatusCode.BadRequest;
            }
            else if (ex is ConfigurationFaultException.PathNotFoundException)
            {
                string errorMessage = string.IsNullOrEmpty(ex.Message) ? "Path not found" : ex.Message;
                result.AddText(errorMessage);
                result.HttpCode = HttpStatusCode.NotFound;
            }
            else if (ex is UnauthorizedException || ex is UnauthorizedAccessException || ex is TimeBasedUnauthorizedAccessException)
            {
                // Empty messages get a default text here and in the two branches above;
                // ResourceNotFoundException and later branches use the message as it is.
                string errorMessage = string.IsNullOrEmpty(ex.Message) ? "Access forbidden" : ex.Message;
                result.AddText(errorMessage);
                result.HttpCode = HttpStatusCode.Forbidden;
            }
            else if (ex is ResourceNotFoundException)
            {
                result.HttpCode = HttpStatusCode.NotFound;
                result.AddText(ex.Message);
            }
            else if (ex is ServerException)
            {
                result.AddText(ex.Message ?? string.Empty);
                result.HttpCode = HttpStatusCode.NotFound;
            }
            else if (ex is TokenException)
            {
                result.AddText("JSON syntax error");
                result.HttpCode = HttpStatusCode.BadRequest;
            }
            else if (pe != null)
            {
                // PropertyException and PropertyInvalidException both record the offending
                // property as the error key, but map to 404 and 400 respectively.
                result.HttpCode = HttpStatusCode.NotFound;
                result.AddKeyText(pe.PropertyKey, ex.Message);
            }
            else if (pvie != null)
            {
                result.HttpCode = HttpStatusCode.BadRequest;
                result.AddKeyText(pvie.PropertyName, ex.Message);
            }
            else if (ex is SecurityTokenValidationException)
            {
                result.HttpCode = HttpStatusCode.Unauthorized;
                // The expired-token subtype is tested inside the validation branch so it can get
                // its own message while still returning 401.
                string errorMessage = ex is SecurityTokenExpiredException ? "Token validation failed: the token is expired" : "Token validation failed";
                result.AddText(errorMessage);
            }
            else
            {
                // Exceptions matching no branch fall back to 400 with their own message.
                result.HttpCode = HttpStatusCode.BadRequest;
                result.AddText(ex.Message);
            }

            return result;
        }
    }
}
