#nullable enable
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Provide functionality to create GUID ids of a specific format according to RFC 4122
    /// https://tools.ietf.org/html/rfc4122.
    /// </summary>
    public static class GuidUtil
    {
        /// <summary>
        /// Deterministically create GUID based on part guids.
        /// Used to create id's for "child" objects that does not have any data we can use to make GUID based on.
        /// </summary>
        /// <param name="namespaceId">The unique name space for the id. Typically the vendor and plugin id combined.</param>
        /// <param name="guidIds">Id to use to create the name.</param>
        /// <returns>GUID.</returns>
        public static Guid Create(Guid namespaceId, System.Collections.Generic.IList<Guid> guidIds)
        {
            // An empty list is rejected with ArgumentNullException as well, not just null.
            if (guidIds == null || guidIds.Any() == false)
            {
                throw new ArgumentNullException(nameof(guidIds));
            }

            // Each guid takes 16 bytes in list order, so three ids hash 48 bytes and reordering
            // them gives a different result.
            var bytes = new byte[guidIds.Count * 16];
            for (var i = 0; i < guidIds.Count; i++)
            {
                guidIds[i].ToByteArray().CopyTo(bytes, i * 16);
            }

            return BytesToGuid(namespaceId, bytes);
        }

        /// <summary>
        /// Deterministically create GUID based on strings.
        /// Used to create id's for "child" objects that does not have any data we can use to make GUID based on.
        /// </summary>
        /// <param name="namespaceId">The unique name space for the id. Typically the vendor and plugin id combined.</param>
        /// <param name="names">Names to use to create the name.</param>
        /// <returns>GUID.</returns>
        public static Guid Create(Guid namespaceId, params string[] names)
        {
            if (names == null || names.Length == 0)
            {
                throw new ArgumentNullException(nameof(names));
            }

            // Joined with ":", so ("a:b") and ("a","b") yield the same GUID.
            var fullName = string.Join(":", names);
            var bytes = Encoding.UTF8.GetBytes(fullName);
            return BytesToGuid(namespaceId, bytes);
        }

        private static Guid BytesToGuid(Guid namespaceId, byte[] bytes)
        {
            var namespaceBytes = namespaceId.ToByteArray();
            // Guid.ToByteArray stores the first three fields little-endian; swapping gives the
            // big-endian network order RFC 4122 hashes.
            SwapByteOrder(namespaceBytes);
            byte[] hash;
            using (HashAlgorithm algorithm = SHA1.Create())

            {
                algorithm.TransformBlock(namespaceBytes, 0, namespaceBytes.Length, null, 0);
                // SHA-1 yields 20 bytes; only the first 16 become the GUID.
                algorithm.TransformFinalBlock(bytes, 0, bytes.Length);
                hash = algorithm.Hash;
            }

            var result = new byte[16];
            Array.Copy(hash, 0, result, 0, 16);

            // Version 5
            result[6] = (byte)((result[6] & 0x0F) | 0x50);
            // Variant 1
            result[8] = (byte)((result[8] & 0x3F) | 0x80);

            // Converts back from network order so the Guid constructor, which reads little-endian
            // fields, shows the RFC layout.
            SwapByteOrder(result);
            return new Guid(result);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void SwapByteOrder(byte[] byteArray)
        {
            unsafe
            {
                // Reverses bytes 0-3 and swaps 4-5 and 6-7 in place; the array must hold at least
                // 8 bytes.
                fixed (byte* array = &byteArray[0])
                {
                    var pointerArray = array;
                    var temp = *pointerArray;
                    *pointerArray = pointerArray[3];
                    pointerArray[3] = temp;
                    temp = pointerArray[1];
                    pointerArray[1] = pointerArray[2];
                    pointerArray[2] = temp;
                    temp = pointerArray[4];
                    pointerArray[4] = pointerArray[5];
                    pointerArray[5] = temp;
                    temp = pointerArray[6];
                    pointerArray[6] = pointerArray[7];
                    pointerArray[7] = temp;
                }
            }
        }
    }
}
