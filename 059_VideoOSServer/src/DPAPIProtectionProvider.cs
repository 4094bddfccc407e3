using System;
using System.Security.Cryptography;
using System.Text;

using VideoOS.Common.Integration;

namespace VideoOS.Server
{
    /// <summary>
    /// Protects text with the Windows data protection API for this machine: the encoded text is the
    /// protected UTF-8 bytes in Base64, and only this machine can decode it.
    /// </summary>
    internal sealed class DPAPIProtectionProvider : IProtectionProvider
    {
        public string Encode(string clearText)
        {
            byte[] protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(clearText), null, DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(protectedBytes);
        }

        public string Decode(string encodedText)
        {
            byte[] clearBytes = ProtectedData.Unprotect(Convert.FromBase64String(encodedText), null, DataProtectionScope.LocalMachine);
            return Encoding.UTF8.GetString(clearBytes);
        }
    }
}
