using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    /// <summary>
    /// Raised by the Identity Provider (Idp).
    /// </summary>
    public abstract class IdpException : Exception
    {
        /// <summary>
        /// Status code returned in http response.
        /// </summary>
        public int StatusCode { get; }

        /// <summary>
        /// List of errors. Azure returns a dictionary with a list of errors, as opposed to the standard returned by the Idp.
        /// </summary>
        public IReadOnlyDictionary<string, string[]> Errors { get; }

        /// <summary>
        /// Error returned by the Idp.
        /// </summary>
        public string Error { get; }

        /// <inheritdoc />
        public override string Message
        {
            // Precedence is Errors, then Error, then status code alone; an empty Errors dictionary
            // falls through to Error rather than printing an empty list.
            get
            {
                if (Errors != null && Errors.Any())
                {
                    // Invariant formatting keeps the status code free of culture-specific digits,
                    // so the text reads the same on every machine.
                    return FormattableString.Invariant($"{base.Message} Idp returned {StatusCode} with the errors:{Environment.NewLine}{FormatErrors()}");
                }

                if (Error != null)
                {
                    return FormattableString.Invariant($"{base.Message} Idp returned {StatusCode} with the error: {Error}.");
                }

                return FormattableString.Invariant($"{base.Message} Idp returned {StatusCode}.");
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="statusCode">The http status code returned by the Idp.</param>
        /// <param name="errors">Azure returns a dict of errors even though other Idps do not.</param>
        /// <param name="error">An error message returned by the Idp.</param>
        protected IdpException(int statusCode, IReadOnlyDictionary<string, string[]> errors, string error)
        {
            // Only client and server error codes are accepted, so a 2xx or 3xx response can never
            // be wrapped as a provider failure; 400 and 599 are both allowed.
            if (statusCode < 400 || statusCode > 599)
            {
                throw new ArgumentOutOfRangeException(nameof(statusCode), statusCode, "Must be in the range 400-599.");
            }

            StatusCode = statusCode;
            // Errors and error may both be null; Message then reports only the status code.
            Errors = errors;
            Error = error;
        }

        /// <summary>
        /// Each key becomes one line with its values comma-joined, e.g. {"scope": ["a","b"]} gives
        /// "scope: a, b". Called only when Errors is non-empty.
        /// </summary>
        private string FormatErrors()
        {
            return string.Join(Environment.NewLine, Errors.Select(kv => kv.Key + ": " + string.Join(", ", kv.Value)));
        }
    }

    /// <summary>
    /// Raised when the nonce returned from the Idp is not the nonce expected.
    /// </summary>
    public sealed class IdpNonceMismatchException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IdpNonceMismatchException()
        {
        }
    }

    /// <summary>
    /// Raised when the state returned from the Idp is not the state expected.
    /// </summary>
    public sealed class IdpStateMismatchException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IdpStateMismatchException()
        {
        }
    }

    /// <summary>
    /// Raised when the Idp does not return the expected code.
    /// </summary>
    public sealed class IdpNullCodeException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IdpNullCodeException()
        {
        }
    }

    /// <summary>
    /// Raised when the Idp does not return the expected tokens.
    /// </summary>
    public sealed class IdpNullTokenException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IdpNullTokenException()
        {
        }
    }

    /// <summary>
    /// Raised when the Idp does not recognize or is not able to use the refresh token.
    /// </summary>
    public sealed class IdpInvalidRefreshTokenException : Exception
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public IdpInvalidRefreshTokenException()
        {
        }
    }
}
