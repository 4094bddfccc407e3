/*
 * Wraps one process-wide symmetric cipher so callers can encrypt strings to Base64 text and
 * decrypt them back. The first instance constructed reads the unencrypted key, Base64-encodes it
 * and stores a single EventServerEncryptionSymmetric in a static field. Later instances reuse that
 * cipher and never read their own key reader. Encrypt and Decrypt null-check their input and
 * forward to the shared cipher.
 */
using System;
using VideoOS.Central.Util;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.EventServer.Common.Domain.Security;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Common.Infrastructure.Security;

/// <inheritdoc cref="IEncryptionService"/>
public sealed class EncryptionService : IEncryptionService
{
    private static EventServerEncryptionSymmetric _symmetricEncryption;

    private static readonly object _encryptionLocker = new object();

    public EncryptionService([NotNull] IEncryptionKeyReader encryptionKeyReader)
    {
        encryptionKeyReader.NullCheck(nameof(encryptionKeyReader));

        // The field is checked outside and again inside the lock, so concurrent first
        // constructions create the cipher once and later constructions skip locking.
        if (_symmetricEncryption == null)
        {
            lock (_encryptionLocker)
            {
                if (_symmetricEncryption == null)
                {
                    // The raw key bytes are Base64-encoded because EventServerEncryptionSymmetric
                    // takes its key as text.
                    _symmetricEncryption = new EventServerEncryptionSymmetric(Convert.ToBase64String(encryptionKeyReader.GetUnencryptedKey()));
                }
            }
        }
    }

    // ------------ IEncryptionService ------------

    /// <inheritdoc cref="IEncryptionService"/>
    [NotNull]
    public string Encrypt([NotNull] string unencryptedValue)
    {
        unencryptedValue.NullCheck(nameof(unencryptedValue));

        return _symmetricEncryption.EncryptToBase64String(unencryptedValue);
    }

    /// <inheritdoc cref="IEncryptionService"/>
    [NotNull]
    public string Decrypt([NotNull] string encryptedValue)
    {
        encryptedValue.NullCheck(nameof(encryptedValue));

        return _symmetricEncryption.DecryptFromBase64String(encryptedValue);
    }
}
