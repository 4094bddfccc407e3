/*
 * Maps a string to a repeatable Guid by MD5-hashing its bytes, so equal strings always give equal
 * Guids.
 */
using System.Text;
using System.Security.Cryptography;
using System;

namespace VideoOS.Platform.AccessControl.Internal.Util {
    // Create individual guid for given string
    static class GuidGenerator {
        public static Guid GenerateGuid(string str) {
            byte[] hash;
            // The shared MD5 instance is not thread-safe.
            lock (_md5) {
                hash = _md5.ComputeHash(Encoding.Default.GetBytes(str));
            }
            // The 16-byte MD5 hash fits the Guid constructor exactly.
            return new Guid(hash);
        }

        private static MD5 _md5 = MD5.Create();
    }
}
