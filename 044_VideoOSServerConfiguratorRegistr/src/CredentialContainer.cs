/*
 * Carries a user name, a domain and a DPAPI-protected password as a serializable value that
 * converts implicitly to and from NetworkCredential. Converting in encrypts the SecureString
 * password, and converting out decrypts it into a fresh NetworkCredential. Null maps to null in
 * both directions.
 */
using System;
using System.Net;

namespace VideoOS.ServerConfigurator.RegistrationContainer
{
    /*
     * This class is a wrapper around a NetworkCredential, to imitate the behavior of the real class Credential
     */


    [Serializable]
    public sealed class CredentialContainer
    {
        private CredentialContainer(NetworkCredential networkCredential)
        {
            UserName = networkCredential.UserName;
            // Extensions protects the bytes with LocalMachine scope, so a serialized container can
            // be decrypted only on the machine that created it.
            EncryptedPassword = networkCredential.SecurePassword.EncryptCredentialPassword();
            Domain = networkCredential.Domain;
        }

        private NetworkCredential GetNetworkCredential()
        {
            return new NetworkCredential
            {
                UserName = UserName,
                SecurePassword = EncryptedPassword.DecryptCredentialPassword(),
                Domain = Domain
            };
        }

        public string UserName { get; private set; }
        public string Domain { get; private set; }
        private byte[] EncryptedPassword { get; set; }

        /// <summary>
        /// Each conversion builds a new NetworkCredential with a new SecureString, decrypting the
        /// stored bytes again.
        /// </summary>
        public static implicit operator NetworkCredential(CredentialContainer credential)
        {
            return credential?.GetNetworkCredential();
        }

        public static implicit operator CredentialContainer(NetworkCredential networkCredential)
        {
            if (networkCredential == null)
            {
                return null;
            }

            return new CredentialContainer(networkCredential);
        }

        public static CredentialContainer ToCredential(NetworkCredential networkCredential)
        {
            return networkCredential;
        }

        public static NetworkCredential ToNetworkCredential(CredentialContainer credential)
        {
            return credential;
        }
    }
}
