/*
 * Turns one or more error messages into a JsonResult whose HTTP status code and JSON body carry
 * the same code, optionally with an extra parameters object. Every public GetJson overload wraps
 * its text in ErrorDetails and calls one of the two private GetJson methods, which share GetError
 * to build the error node. Serialization uses the camelCase, field-including options inherited
 * from ResultBuilder, which is what turns the Error struct's public fields into the httpCode and
 * details keys.
 */
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.Json.Serialization;

namespace VideoOS.GatewayService.JsonResultBuilders
{
    public class ErrorResultBuilder : ResultBuilder
    {
        /// <summary>
        /// Input carrier only: its fields are never serialized directly, since GetError copies them
        /// into anonymous objects.
        /// </summary>
        public struct ErrorDetails
        {
            public ErrorDetails(string errorText)
            {
                // A struct constructor must assign every field; a null id here makes GetError
                // leave errorId out of the output.
                errorTextId = null;
                this.errorText = errorText;
            }

            public ErrorDetails(string errorText, string errorTextId)
            {
                this.errorText = errorText;
                this.errorTextId = errorTextId;
            }
            
            public string errorText;
            public string errorTextId;
        }

        /// <summary>
        /// Create a JSON error message with the following structure:
        /// {
        ///     "error": {
        ///         "httpCode": 400,
        ///         "details": [{"error": "errormessage"}]
        ///     }
        /// }
        /// </summary>
        public static JsonResult GetJson(HttpStatusCode httpStatusCode, string errorText)
        {
            return GetJson(httpStatusCode, new[] {new ErrorDetails(errorText)});
        }

        public static JsonResult GetJson(HttpStatusCode httpStatusCode, string errorText, string errorTextId)
        {
            return GetJson(httpStatusCode, new[] { new ErrorDetails(errorText, errorTextId) });
        }

        /// <summary>
        /// Create a JSON error message with the following structure:
        /// {
        ///     "error": {
        ///         "httpCode": 400,
        ///         "details": [{"error": "errormessage"}]
        ///     },
        ///     "parameters": {}
        /// }
        /// </summary>
        public static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, string errorText, T parameters)
        {
            return GetJson(httpStatusCode, new[] { new ErrorDetails(errorText) }, parameters);
        }

        public static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, string errorText, string errorTextId, T parameters)
        {
            return GetJson(httpStatusCode, new[] { new ErrorDetails(errorText,errorTextId) }, parameters);
        }

        /// <summary>
        /// Create a JSON error message with the following structure:
        /// {
        ///     "error": {
        ///         "httpCode": 400,
        ///         "details": [{"error": "errormessage1"}, {"error": "errormessage2"}]
        ///     },
        ///     "parameters": {}
        /// }
        /// </summary>
        public static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, string[] errorsTexts, T parameters)
        {
            // Each text becomes its own details entry, all without an errorId, in the original
            // order.
            ErrorDetails[] errors = (from errorText in errorsTexts select new ErrorDetails(errorText)).ToArray();
            return GetJson(httpStatusCode, errors, parameters);
        }

        /// <summary>
        /// Public fields rather than properties, which are written to JSON only because the options
        /// set IncludeFields.
        /// </summary>
        private struct Error
        {
            public int HttpCode;
            public List<object> Details;
        }
        private static JsonResult GetJson(HttpStatusCode httpStatusCode, ErrorDetails[] errors)
        {
            Error error = GetError(httpStatusCode, errors);
            // The anonymous wrapper's member name becomes the top-level "error" key.
            JsonResult result = new JsonResult(new
            {
                error
            }, serializerOptions)
            { StatusCode = error.HttpCode };

            return result;
        }

        private static JsonResult GetJson<T>(HttpStatusCode httpStatusCode, ErrorDetails[] errors, T parameters)
        {
            Error error = GetError(httpStatusCode, errors);

            // parameters is written beside error as the top-level "parameters" key, in whatever
            // shape T serializes to.
            return new JsonResult(new
            {
                error,
                parameters
            }, serializerOptions)
            { StatusCode = error.HttpCode };
        }

        private static Error GetError(HttpStatusCode httpStatusCode, ErrorDetails[] errors)
        {
            // Declaring the list as List<object> makes the serializer use each entry's runtime
            // type, so both anonymous shapes keep their members.
            List<object> details = new List<object>();
            foreach (var error in errors)
            {
                // Empty and null ids are treated alike: ("Bad input", "") gives {"error":"Bad
                // input"}, while ("Bad input", "E1") gives {"error":"Bad input","errorId":"E1"}.
                if (string.IsNullOrEmpty(error.errorTextId))
                {
                    details.Add(new
                    {
                        error = error.errorText
                    });
                }
                else
                {
                    details.Add(new
                    {
                        error = error.errorText,
                        errorId = error.errorTextId
                    });
                }
            }

            // HttpCode is the enum's numeric value, e.g. 400 for HttpStatusCode.BadRequest.
            var errorResult = new Error
            {
                HttpCode = (int)httpStatusCode,
                Details = details
            };

            return errorResult;
        }
    }

}
