/*
 * Keeps all the reading, verifying and password-changing behavior of EncryptionKeyCreator but
 * refuses to create a key. InsertPasswordAndKey always throws InvalidOperationException before it
 * checks the database or the password file, so nothing is read or written.
 */
using System;

using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Database.KeyManagement.Encryption;
using VideoOS.Utilities.Database.KeyManagement.KeyProvider;
using VideoOS.Utilities.Database.KeyManagement.PasswordProvider;

namespace VideoOS.Utilities.Database.KeyManagement
{
    internal class RestrictedEncryptionKeyCreator : EncryptionKeyCreator
    {
        public RestrictedEncryptionKeyCreator(IPasswordProvider passwordProvider,
            IEncryptionProvider encryptionProvider,
            IDatabaseKeyProvider keyProvider,
            ILogger logger)
            : base(passwordProvider, encryptionProvider, keyProvider, logger)
        {
        }

        public override void InsertPasswordAndKey(string newPassword, string accountName)
        {
            throw new InvalidOperationException("InsertPasswordAndKey is not allowed by this implementation of IEncryptionKeyCreator");
        }
    }
}
