/*
 * Keeps a certificate's bytes and its password under a registry subkey chosen by Init. The
 * password is stored encrypted with a PBE instance built from a constant string. Init must run
 * before any save or load, because until then GetRegistry returns null.
 */
using System.Text;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.TrayController.Common.Utilities
{
    internal class TrayRegistryHelper
    {
        private const string Password = "PBE_PASSWORD_PLACEHOLDER";

        public const string CertFileName = "CertFile";
        public const string CertPassName = "Certificate";

        private static ModifyRegistry _registry;
        private static PBE _pbe;

        public static void Init(string registrySubKeyName)
        {
            _registry = RegistryHelper.GetRelativeRegistryEntry(registrySubKeyName);
        }

        public static ModifyRegistry GetRegistry()
        {
            return _registry;
        }

        public static PBE GetPbe()
        {
            // Created on first use and reused afterwards, with no locking.
            return _pbe ?? (_pbe = new PBE(Encoding.UTF8.GetBytes(Password)));
        }

        public static void SavePassToRegistry(string certificationPassword)
        {
            var pbe = GetPbe();
            var certEncryptedPass = pbe.GetEncryptedValue(certificationPassword);

            var registry = GetRegistry();
            registry.Write(CertPassName, certEncryptedPass);
        }

        public static string LoadPassFromRegistry()
        {
            var registry = GetRegistry();
            // The value read here is the encrypted form written by SavePassToRegistry, and it is
            // decrypted with the same PBE.
            var securedCertEncryptedPass = registry.Read(CertPassName);
            var pbe = GetPbe();
            var password = pbe.GetDecryptedValue(securedCertEncryptedPass);
            return password;
        }

        public static void SaveCertToRegistry(byte[] data)
        {
            var registry = GetRegistry();
            registry.Write(CertFileName, data);
        }

        public static byte[] LoadCertFromRegistry()
        {
            var registry = GetRegistry();
            var data = registry.ReadT<byte[]>(CertFileName);
            return data;
        }
    }
}
