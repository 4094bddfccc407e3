using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Common.Crypto;
using VideoOS.Utilities.Validation;

namespace VideoOS.EventServer.Common.Infrastructure.Security;

// The rest of ISymmetricEncryption (the byte forms), in the way of EncryptToBase64String and
// DecryptFromBase64String: a symmetric encryptor built from the key on every call.
internal sealed partial class EventServerEncryptionSymmetric
{
    /// <inheritdoc cref="ISymmetricEncryption"/>
    [NotNull]
    public byte[] Encrypt([NotNull] string value)
    {
        value.NullCheck(nameof(value));

        return EncryptionFactory.CreateSymmetric(_key).Encrypt(value);
    }

    /// <inheritdoc cref="ISymmetricEncryption"/>
    [NotNull]
    public byte[] EncryptSequence([NotNull] byte[] value)
    {
        value.NullCheck(nameof(value));

        return EncryptionFactory.CreateSymmetric(_key).EncryptSequence(value);
    }

    /// <inheritdoc cref="ISymmetricEncryption"/>
    [NotNull]
    public string Decrypt([NotNull] byte[] value)
    {
        value.NullCheck(nameof(value));

        return EncryptionFactory.CreateSymmetric(_key).Decrypt(value);
    }

    /// <inheritdoc cref="ISymmetricEncryption"/>
    [NotNull]
    public byte[] DecryptSequence([NotNull] byte[] value)
    {
        value.NullCheck(nameof(value));

        return EncryptionFactory.CreateSymmetric(_key).DecryptSequence(value);
    }
}
