/*
 * Abstraction over data protection that protects and unprotects bytes under optional entropy and a
 * DataProtectionScope.
 */
using System.Security.Cryptography;

namespace VideoOS.Common.Crypto.Internal
{
    internal interface IProtectDataService
    {
        byte[] Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope);
        byte[] Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope);
    }
}
