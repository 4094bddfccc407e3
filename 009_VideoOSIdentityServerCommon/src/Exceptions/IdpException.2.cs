/*
 * Abstract base for identity-provider failures that holds an HTTP error status (400–599) and
 * optional error details copied from an ErrorResponse, and builds Message by appending the status
 * and those details to the base message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.IdentityServer.Common.Model.Responses;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    public abstract class IdpException : Exception
    {
        public int StatusCode { get; }

        public IReadOnlyDictionary<string, string[]> Errors { get; }

        public string Error { get; }

        public override string Message
        {
            get
            {
                // Errors takes precedence over Error when it has any entry; each key becomes one
                // line, e.g. a key scope with values a and b gives "scope: a, b".
                if (Errors != null && Errors.Any())
                {
                    return
                        FormattableString.Invariant($"{base.Message} Idp returned {StatusCode} with the errors:{Environment.NewLine}{FormatErrors()}");
                }

                if (Error != null)
                {
                    return
                        FormattableString.Invariant($"{base.Message} Idp returned {StatusCode} with the error: {Error}.");
                }

                return FormattableString.Invariant($"{base.Message} Idp returned {StatusCode}.");
            }
        }

        /// <summary>
        /// A null errorResponse leaves Errors and Error null, so Message reports only the status.
        /// </summary>
        protected IdpException(int statusCode, ErrorResponse errorResponse)
            : this(statusCode)
        {
            Errors = errorResponse?.Errors;
            Error = errorResponse?.Error;
        }

        protected IdpException(int statusCode)
        {
            // Only 4xx and 5xx codes are accepted; 200 throws before any state is set.
            if (statusCode < 400 || statusCode > 599)
            {
                throw new ArgumentOutOfRangeException(nameof(statusCode), statusCode, "Must be in the range 400-599.");
            }

            StatusCode = statusCode;
        }

        private string FormatErrors()
        {
            return string.Join(Environment.NewLine, Errors.Select(kv => kv.Key + ": " + string.Join(", ", kv.Value)));
        }

    }
}
