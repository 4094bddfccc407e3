/*
 * Forwards both IProtectDataService calls unchanged to the static ProtectedData class, so scope
 * and entropy behave exactly as in DPAPI.
 */
using System.Security.Cryptography;

namespace VideoOS.Common.Crypto.Internal
{
    // Wrapper to ProtectedData static class
    internal class ProtectDataService : IProtectDataService
    {
        /// <summary>
        /// Explicit interface implementation, callable only through an IProtectDataService
        /// reference and not on the class type.
        /// </summary>
        [System.Diagnostics.Contracts.Pure]
        byte[] IProtectDataService.Protect(byte[] userData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            
            return ProtectedData.Protect(userData, optionalEntropy, scope);
        }

        [System.Diagnostics.Contracts.Pure]
        byte[] IProtectDataService.Unprotect(byte[] encryptedData, byte[] optionalEntropy, DataProtectionScope scope)
        {
            return ProtectedData.Unprotect(encryptedData, optionalEntropy, scope);
        }
    }
}
