/*
 * Builds a problem-details error body whose Errors map groups descriptions by error code. The
 * constructors turn Identity errors or ApiError items into that map. FromInvalidModelState turns
 * invalid model-state entries into a 400 validation response. Every assignment to Errors goes
 * through the setter, which drops entries whose key is a blacklisted code.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using VideoOS.IdentityServer.Extensions;

namespace VideoOS.IdentityServer.Model.Responses
{
    /// <summary>
    ///     RFC7807 extension detailing errors for HTTP API responses
    /// </summary>
    public class ErrorResponse : ProblemDetails, IErrorResponse
    {
        private IReadOnlyDictionary<string, string[]> _errors;

        /// <summary>
        ///     Gets or sets the Errors associated with the ErrorResponse,
        ///     Key is the ApiCode and Value is the Description
        /// </summary>
        public IReadOnlyDictionary<string, string[]> Errors
        {
            get => _errors;
            set
            {
                if (value == null)
                {
                    _errors = null;
                    return;
                }

                // Keys that match any code in ApiCodes.BlackListedCodes are removed, and the rest
                // are copied into a new immutable dictionary, so later edits to the caller's
                // dictionary do not show through.
                _errors = value.Where(a => ApiCodes.BlackListedCodes.All(c => c.Code != a.Key)).ToImmutableDictionary();
            }
        }

        public ErrorResponse()
        {
        }

        /// <summary>
        /// Each IdentityError is wrapped in an ApiError and passed to the
        /// IEnumerable&lt;ApiError&gt; constructor; a null list reaches that constructor as null
        /// and raises ArgumentNullException there.
        /// </summary>
        public ErrorResponse(IEnumerable<IdentityError> errors)
            : this(errors?.ToList().Select(e => new ApiError(e)).ToList())
        {
            if (errors == null)
            {
                throw new ArgumentNullException(nameof(errors));
            }
        }

        public static ErrorResponse FromInvalidModelState(ModelStateDictionary modelState)
        {
            // Only entries marked Invalid are kept, each mapped from its model-state key to its
            // error messages; the response also gets a reason extension of ModelValidationError.
            var response = new ErrorResponse
            {
                Type = "https://tools.ietf.org/html/rfc7231#section-6.5.1",
                Title = "One or more validation errors occurred.",
                Status = 400,
                Errors = modelState
                    .Where(e => e.Value.ValidationState == ModelValidationState.Invalid)
                    .ToDictionary(k => k.Key, v => v.Value.Errors.Select(x => x.ErrorMessage).ToArray())
            };
            response.Extensions.Add("reason", "ModelValidationError");

            return response;
        }

        public ErrorResponse(ApiError error)
            : this(new[] { error })
        {
            if (error == null)
            {
                throw new ArgumentNullException(nameof(error));
            }
        }

        public ErrorResponse(IEnumerable<ApiError> errors)
        {
            if (errors == null)
            {
                throw new ArgumentNullException(nameof(errors));
            }

            var errorDict = new Dictionary<string, List<string>>();
            // Errors that share a non-null code are grouped: codes A, A and B give A with two
            // descriptions and B with one. A null code is stored under the empty-string key.
            foreach (var error in errors)
            {
                if (error.Code != null && errorDict.ContainsKey(error.Code))
                {
                    errorDict[error.Code].Add(error.Description);
                }
                else
                {
                    errorDict.Add(error.Code ?? string.Empty, new List<string> { error.Description });
                }
            }

            Errors = errorDict.Select(a => new KeyValuePair<string, string[]>(a.Key, a.Value.ToArray()))
                .ToImmutableDictionary();
        }
    }
}
