using System;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    /// <summary>
    /// Captures the classification of a token validation or parsing failure.
    /// </summary>
    public readonly struct TokenFailureClassification : IEquatable<TokenFailureClassification>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TokenFailureClassification"/> struct.
        /// </summary>
        /// <param name="reason">The failure reason.</param>
        /// <param name="signatureVerified">True if the token signature was verified.</param>
        public TokenFailureClassification(string reason, bool signatureVerified)
        {
            // Reason is stored as given and may be null; equality and hashing treat null as a
            // distinct value.
            Reason = reason;
            SignatureVerified = signatureVerified;
        }

        /// <summary>
        /// Gets the failure reason.
        /// </summary>
        public string Reason { get; }

        /// <summary>
        /// Gets a value indicating whether the token signature was verified.
        /// </summary>
        public bool SignatureVerified { get; }

        /// <inheritdoc />
        public bool Equals(TokenFailureClassification other)
        {
            // Ordinal comparison matches the reason codes being fixed, non-localized strings, so
            // culture never makes two codes equal.
            return string.Equals(Reason, other.Reason, StringComparison.Ordinal) && SignatureVerified == other.SignatureVerified;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return obj is TokenFailureClassification other && Equals(other);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A null Reason hashes to 0 so hashing never throws; the ordinal comparer keeps hashes
            // consistent with Equals.
            return (Reason is null ? 0 : StringComparer.Ordinal.GetHashCode(Reason)) ^ SignatureVerified.GetHashCode();
        }

        public static bool operator ==(TokenFailureClassification left, TokenFailureClassification right) => left.Equals(right);

        public static bool operator !=(TokenFailureClassification left, TokenFailureClassification right) => !left.Equals(right);
    }
}
