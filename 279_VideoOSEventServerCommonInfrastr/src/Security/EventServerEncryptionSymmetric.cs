/*
 * Holds a symmetric key as Base64 text and encrypts or decrypts strings with it. Each call builds
 * a fresh cipher from EncryptionFactory, so no cipher object is kept between calls. Key decodes
 * the stored text back to bytes on every read.
 */
using System;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Common.Crypto;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Common.Infrastructure.Security;

internal sealed partial class EventServerEncryptionSymmetric : ISymmetricEncryption
{
    [NotNull]
    private string _key;

    /// <inheritdoc cref="ISymmetricEncryption"/>
    public byte[] Key => Convert.FromBase64String(_key);

    /// <inheritdoc cref="ISymmetricEncryption"/>
    public EventServerEncryptionSymmetric([NotNull] string key)
    {
        key.NullCheck(nameof(key));
        _key = key;
    }

    /// <inheritdoc cref="ISymmetricEncryption"/>
    [NotNull]
    public string EncryptToBase64String([NotNull] string value)
    {
        value.NullCheck(nameof(value));

        // The stored Base64 key text is handed to the factory unchanged, and
        // DecryptFromBase64String uses the same key, so the two calls round-trip.
        return EncryptionFactory.CreateSymmetric(_key).EncryptToBase64String(value);
    }

    /// <inheritdoc cref="ISymmetricEncryption"/>
    [NotNull]
    public string DecryptFromBase64String([NotNull] string value)
    {
        value.NullCheck(nameof(value));

        return EncryptionFactory.CreateSymmetric(_key).DecryptFromBase64String(value);
    }
}
