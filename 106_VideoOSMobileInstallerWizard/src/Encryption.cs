using System.Text;
using VideoOS.Mobile.Encryption;

namespace VideoOS.Mobile.InstallerWizard
{
    /// <summary>
    /// Encrypts and decrypts the mobile server's registry values (such as "Certificate") with the
    /// passphrase the tray controller's TrayRegistryHelper (187) writes them with.
    /// </summary>
    internal static class Encryption
    {
        public enum Operation
        {
            Encrypt,
            Decrypt
        }

        private const string Passphrase = "PBE_PASSWORD_PLACEHOLDER";

        public static string GetValue(string value, Operation operation)
        {
            var pbe = new PBE(Encoding.UTF8.GetBytes(Passphrase));
            return operation == Operation.Encrypt ? pbe.GetEncryptedValue(value) : pbe.GetDecryptedValue(value);
        }
    }
}
