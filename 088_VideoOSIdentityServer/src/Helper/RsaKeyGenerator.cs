/*
 * Produces RSA signing material for tokens. GenerateRsaSecurityKey makes a fresh key pair with a
 * random key ID, including its private parameters. GetCredentials rebuilds a key from the
 * parameters stored in a SecurityKeyDataModel and wraps it as RS256 signing credentials, so
 * exported fields can be read back the same way.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Tokens;
using VideoOS.IdentityServer.Data;

namespace VideoOS.IdentityServer.Helper
{
    public static class RsaKeyGenerator
    {
        public const int DefaultKeySize = 2048;
        public const int MaximumKeySize = 16384;
        public const int MinimumKeySize = 384;

        /// <summary>
        /// Returns an RSA security key, including its private parameters so it can be used
        /// to produce signatures, with a random key ID.
        /// </summary>
        /// <param name="keySize">The RSA key size in bits, defaults to 2048 but can be more if desired.</param>
        public static RsaSecurityKey GenerateRsaSecurityKey(int keySize = DefaultKeySize)
        {
            // Sizes outside 384 to 16384 bits throw. For example, 1024 passes this check even
            // though the message advises at least 2048.
            if (keySize < MinimumKeySize || keySize > MaximumKeySize)
            {
                throw new ArgumentOutOfRangeException(
                    nameof(keySize),
                    keySize,
                    $"{nameof(keySize)} cannot be less than {MinimumKeySize} or bigger than {MaximumKeySize}, and should be at minimum {DefaultKeySize}.");
            }
            // The provider is disposed on return, and the key survives because the RsaSecurityKey
            // holds the exported parameters, not the provider.
            using var rsa = new RSACryptoServiceProvider(keySize);
            {
                try
                {
                    var securityKey = new RsaSecurityKey(rsa.ExportParameters(true))
                    {
                        KeyId = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture),
                    };
                    return securityKey;
                }
                finally
                {
                    // Clearing PersistKeyInCsp stops the provider from keeping the key in the
                    // Windows key container after disposal.
                    rsa.PersistKeyInCsp = false;
                }
            }
        }

        public static SigningCredentials GetCredentials(SecurityKeyDataModel model)
        {
            var rsaSecurityKey = new RsaSecurityKey(
                new RSAParameters
                {
                    D = model.D,
                    DP = model.DP,
                    DQ = model.DQ,
                    Exponent = model.Exponent,
                    InverseQ = model.InverseQ,
                    Modulus = model.Modulus,
                    P = model.P,
                    Q = model.Q
                })
            {
                KeyId = model.KeyId
            };
            var signingCredentials = new SigningCredentials(
                rsaSecurityKey,
                SecurityAlgorithms.RsaSha256,
                SecurityAlgorithms.Sha256Digest);
            return signingCredentials;
        }
    }
}
