using System;
using System.Net;
using System.Security;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// A very simple credential class with UserName and Password properties. Offers implicit conversion
    /// to and from <related cref="NetworkCredential"/>
    /// </summary>
    [Serializable]
    public sealed class Credential
    {
        /// <summary>
        /// Only the username, domain and a machine-bound encrypted copy of the password are kept,
        /// so a serialized instance never holds the password as plain text.
        /// </summary>
        private Credential(NetworkCredential networkCredential)
        {
            UserName = networkCredential.UserName;
            // Encryption uses the LocalMachine scope, so the bytes can be decrypted only on the
            // machine that created them, by any account on it.
            EncryptedPassword = networkCredential.SecurePassword.EncryptCredentialPassword();
            Domain = networkCredential.Domain;
        }

        private NetworkCredential GetNetworkCredential()
        {
            // A new NetworkCredential with a freshly decrypted SecureString is built on every
            // conversion.
            return new NetworkCredential
            {
                UserName = UserName,
                SecurePassword = EncryptedPassword.DecryptCredentialPassword(),
                Domain = Domain
            };
        }

        /// <summary>
        /// Gets the username.
        /// </summary>
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the domain.
        /// </summary>
        public string Domain { get; private set; }

        /// <summary>
        /// Private and byte-only, so the password leaves this class only as a SecureString inside a
        /// NetworkCredential.
        /// </summary>
        private byte[] EncryptedPassword { get; set; }

        /// <summary>
        /// Implicit convert to the <see cref="NetworkCredential"/> type.
        /// </summary>
        /// <param name="credential">credential to convert</param>
        public static implicit operator NetworkCredential(Credential credential)
        {
            // A null credential converts to null instead of throwing.
            return credential?.GetNetworkCredential();
        }

        /// <summary>
        /// Implicit convert from the <see cref="NetworkCredential"/> type.
        /// </summary>
        /// <param name="networkCredential">credential to convert</param>
        public static implicit operator Credential(NetworkCredential networkCredential)
        {
            // Null maps to null so that the implicit conversion never throws for a missing
            // credential.
            if (networkCredential == null)
            {
                return null;
            }

            return new Credential(networkCredential);
        }

        /// <summary>
        /// Convert to the <see cref="Credential"/>.
        /// </summary>
        /// <param name="networkCredential">network credential to convert</param>
        /// <returns>Converted credential</returns>
        public static Credential ToCredential(NetworkCredential networkCredential)
        {
            // Relies on the implicit operator, so null input gives null.
            return networkCredential;
        }

        /// <summary>
        /// Convert to the <see cref="NetworkCredential"/>
        /// </summary>
        /// <param name="credential">credential to convert</param>
        /// <returns>Converted network credential</returns>
        public static NetworkCredential ToNetworkCredential(Credential credential)
        {
            return credential;
        }
    }
}
