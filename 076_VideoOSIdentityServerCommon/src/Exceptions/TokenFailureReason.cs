using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    /// <summary>
    /// Stable string tokens name the specific reason a token was rejected. They are intentionally invariant (not localized) so downstream services can act on them.
    /// </summary>
    public static class TokenFailureReason
    {
        /// <summary>The token lifetime has expired.</summary>
        public const string Expired = "Expired";

        /// <summary>The token is not yet valid (its nbf is in the future).</summary>
        public const string NotYetValid = "NotYetValid";

        /// <summary>The token lifetime is invalid (nbf after exp).</summary>
        public const string InvalidLifetime = "InvalidLifetime";

        /// <summary>The token has no expiration.</summary>
        public const string NoExpiration = "NoExpiration";

        /// <summary>The token audience does not match what was expected.</summary>
        public const string InvalidAudience = "InvalidAudience";

        /// <summary>The token issuer does not match what was expected.</summary>
        public const string InvalidIssuer = "InvalidIssuer";

        /// <summary>The token was rejected as a replay.</summary>
        public const string ReplayDetected = "ReplayDetected";

        /// <summary>The key used to sign the token was not found.</summary>
        public const string SigningKeyNotFound = "SigningKeyNotFound";

        /// <summary>The token signature is invalid.</summary>
        public const string InvalidSignature = "InvalidSignature";

        /// <summary>The signing key is invalid.</summary>
        public const string InvalidSigningKey = "InvalidSigningKey";

        /// <summary>The token could not be decrypted.</summary>
        public const string DecryptionFailed = "DecryptionFailed";

        /// <summary>No token was supplied.</summary>
        public const string MissingToken = "MissingToken";

        /// <summary>A provided token could not be parsed; its content is untrustworthy.</summary>
        public const string Malformed = "Malformed";

        /// <summary>The token could not be classified beyond the above.</summary>
        public const string Unverifiable = "Unverifiable";

        /// <summary>
        /// All stable failure reason tokens.
        /// </summary>
        public static IReadOnlyCollection<string> All()
        {
            return new[]
            {
                Expired,
                NotYetValid,
                InvalidLifetime,
                NoExpiration,
                InvalidAudience,
                InvalidIssuer,
                ReplayDetected,
                SigningKeyNotFound,
                InvalidSignature,
                InvalidSigningKey,
                DecryptionFailed,
                MissingToken,
                Malformed,
                Unverifiable
            };
        }

        /// <summary>
        /// Classifies a token validation or parsing exception into a stable failure reason. Lifetime, audience, issuer and replay failures are reported as signature verified; key, signature and decryption failures as not verified. A null argument is reported as a missing token, any other argument exception as malformed, and anything else as unverifiable.
        /// </summary>
        public static TokenFailureClassification Classify(Exception ex)
        {
            switch (ex)
            {
                // The order of cases matters: a type matches the first case it derives from, so
                // more specific exceptions must stay above their base types.
                case SecurityTokenExpiredException _:
                    // These failures are only detected after the signature check passes, so they
                    // are reported with the signature verified.
                    return Trusted(Expired);
                case SecurityTokenNotYetValidException _:
                    return Trusted(NotYetValid);
                case SecurityTokenInvalidLifetimeException _:
                    return Trusted(InvalidLifetime);
                case SecurityTokenNoExpirationException _:
                    return Trusted(NoExpiration);
                case SecurityTokenInvalidAudienceException _:
                    return Trusted(InvalidAudience);
                case SecurityTokenInvalidIssuerException _:
                    return Trusted(InvalidIssuer);
                case SecurityTokenReplayDetectedException _:
                    return Trusted(ReplayDetected);
                case SecurityTokenSignatureKeyNotFoundException _:
                    // Key, signature and decryption failures mean the token content cannot be
                    // relied on, so they are reported as not verified.
                    return Untrusted(SigningKeyNotFound);
                case SecurityTokenInvalidSignatureException _:
                    return Untrusted(InvalidSignature);
                case SecurityTokenInvalidSigningKeyException _:
                    return Untrusted(InvalidSigningKey);
                case SecurityTokenEncryptionKeyNotFoundException _:
                    // A missing decryption key and a failed decryption share one code, so callers
                    // cannot tell them apart.
                    return Untrusted(DecryptionFailed);
                case SecurityTokenDecryptionFailedException _:
                    return Untrusted(DecryptionFailed);
                // This must stay above the ArgumentException case because ArgumentNullException
                // derives from ArgumentException and would otherwise be reported as Malformed.
                case ArgumentNullException _:
                    return Untrusted(MissingToken);
                // Any other ArgumentException means a provided token could not be parsed, so report it as Malformed.
                case ArgumentException _:
                    return Untrusted(Malformed);
                default:
                    // Covers any exception not listed above, including null, so the result always
                    // holds one of the fixed codes.
                    return Untrusted(Unverifiable);
            }
        }

        /// <summary>
        /// Indicates whether an exception represents a token validation failure (expired, malformed, bad signature, etc.) rather than a service failure talking to the identity provider.
        /// </summary>
        public static bool IsTokenValidationFailure(Exception ex)
        {
            // ArgumentException counts here because Classify maps it to MissingToken or Malformed;
            // any other exception is treated as a failure to reach the provider.
            return ex is SecurityTokenException || ex is ArgumentException;
        }

        /// <summary>
        /// Classifies an unreadable or unparsable token string that did not raise an exception (for example when the handler could not read the token).
        /// </summary>
        public static TokenFailureClassification Unreadable(string token)
        {
            // Both null and an empty string count as no token; any other text counts as a token
            // that could not be read.
            return string.IsNullOrEmpty(token) ? Untrusted(MissingToken) : Untrusted(Malformed);
        }

        private static TokenFailureClassification Trusted(string reason)
        {
            return new TokenFailureClassification(reason, signatureVerified: true);
        }

        private static TokenFailureClassification Untrusted(string reason)
        {
            return new TokenFailureClassification(reason, signatureVerified: false);
        }
    }
}
