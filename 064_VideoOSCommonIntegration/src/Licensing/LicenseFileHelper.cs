using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

using Convert = System.Convert;
using Encoding = System.Text.Encoding;
using IOException = System.IO.IOException;
using MemoryStream = System.IO.MemoryStream;
using File = System.IO.File;
using CompressionMode = System.IO.Compression.CompressionMode;
using DeflateStream = System.IO.Compression.DeflateStream;
using CompressionLevel = System.IO.Compression.CompressionLevel;
using BinaryReader = System.IO.BinaryReader;
using BinaryWriter = System.IO.BinaryWriter;
using VideoOS.Common.Crypto;

namespace VideoOS.Common.Integration.Licensing
{
    /// <summary>
    /// Class containing helper functions for handling Calbevia License files.
    /// License files come in three types: Initial, Request and Activated license
    /// Initial license 
    /// Request License
    /// Activated license is an actual license file that can be loaded by MeltaLio products
    /// </summary>
    public sealed class LicenseFileHelper : ILicenseFileHelper
    {
        /// <summary>
        /// Type of data contained in the license file. This is stored in the header of the license file
        /// </summary>
        public enum ContentType
        {
            /// <summary>
            /// Unknown content type
            /// </summary>
            Unknown = 0x00,
            /// <summary>
            /// A file containing a request for an (typically activated) license file
            /// </summary>
            Request = 0x01,
            /// <summary>
            /// A file containing an activated (not request) license file
            /// </summary>
            Activated = 0x02,
            /// <summary>
            /// A file containing the Initial license file, typically shipped within MeltaLio software installer
            /// </summary>
            Initial = 0x03,
        }
        /// <summary>
        /// Format version of the license file
        /// </summary>
        public enum Version
        {
            /// <summary>
            /// Version one, also the only version supported in this release
            /// </summary>
            One = 0x01,
        }
        /// <summary>
        /// Type of compression or non-compression used inside the license file
        /// </summary>
        public enum Compression
        {
            /// <summary>
            /// Nothing is compressed, data is just plain XML
            /// </summary>
            NoCompression = 0x00,
            /// <summary>
            /// Data is compressed using Deflate compression mechanism
            /// </summary>
            Deflate = 0x01,
        }

        // file signature for all .lic files
        private static readonly byte[] FilePattern = { 0x58, 0x50, 0x72, 0x6F, 0x74, 0x65, 0x63, 0x74}; // 'MeltaLio'

        /// <summary>
        /// Extract the content of an initial license file, and return the decrypted license XML content
        /// </summary>
        /// <param name="licenseFile">The full content of an initial license file that should be parsed and decrypted</param>
        /// <returns></returns>
        public string GetContentFromInitialLicenseFile(byte[] licenseFile)
        {
            // Layout: 8-byte signature, 1-byte type, 2-byte version, 1-byte compression, 4-byte
            // length, then that many encrypted bytes.
            var contents = string.Empty;
            using (var reader = new BinaryReader(new MemoryStream(licenseFile)))
            {
                // Fixed size 8
                var pattern = reader.ReadBytes(FilePattern.Length);

                // check file signature
                if (pattern.SequenceEqual(FilePattern))
                {
                    // struct size 12 bytes
                    var fileType = (ContentType)reader.ReadByte();
                    // The type byte is checked before any further reads, so a request or activated
                    // file fails here rather than being decrypted with the wrong key.
                    if (fileType.Equals(ContentType.Initial) == false)
                    {
                        throw new NotSupportedException("This method only supports initial licenses");
                    }
                    // Version and compression are read only to move past them; the payload is
                    // always treated as Deflate, whatever the compression byte says.
                    reader.ReadUInt16(); // version
                    reader.ReadByte(); // compression

                    var filesize = reader.ReadInt32();

                    // ReadBytes returns fewer bytes when the file is truncated instead of
                    // throwing, so a short file fails later, during decryption or decompression.
                    var filedata = reader.ReadBytes(filesize);
                    // set up decryption
                    // read encrypted data
                    contents = Encoding.Unicode.GetString(Decompress(EncryptionFactory.CreateSymmetric().DecryptSequence(filedata)));
                }
                else
                {
                    // Anything without the signature is rejected, including input shorter than 8
                    // bytes.
                    throw new NotSupportedException();
                }
            }
            return contents;
        }

        /// <summary>
        /// Extract the content of an activated license file, and return the decrypted license XML content
        /// </summary>
        /// <param name="licenseFile">The full content of an activated license file that should be parsed and decrypted</param>
        /// <param name="asymmetricEncryption">The <see cref="IAsymmetricEncryption"/> that can decrypt the key in the license file.</param>
        /// <returns></returns>
        public string GetContentFromActivatedLicenseFile(byte[] licenseFile, IAsymmetricEncryption asymmetricEncryption)
        {
            // Null is rejected up front because the key block can only be unwrapped with this
            // object.
            if (asymmetricEncryption == null)
                throw new ArgumentNullException(nameof(asymmetricEncryption));

            var contents = string.Empty;

            // we need to read the file as a binary, the header is just binary, the rest is text
            using (var reader = new BinaryReader(new MemoryStream(licenseFile)))
            {
                // Fixed size 8
                var pattern = reader.ReadBytes(FilePattern.Length);

                // check file signature
                if (pattern.SequenceEqual(FilePattern))
                {
                    // struct size 12 bytes
                    var fileType = (ContentType)reader.ReadByte();
                    if (fileType.Equals(ContentType.Activated) == false)
                    {
                        throw new NotSupportedException("This method only supports activated licenses");
                    }

                    reader.ReadUInt16(); // version
                    reader.ReadByte(); // compression

                    // Activated files hold two length-prefixed blocks, the wrapped key and then
                    // the payload, in that order.
                    var keySize = reader.ReadInt32();
                    var keyData = reader.ReadBytes(keySize);

                    var fileSize = reader.ReadInt32();
                    var fileData = reader.ReadBytes(fileSize);

                    // next encrypted license, data
                    contents = Encoding.Unicode.GetString(Decompress(EncryptionFactory.CreateSymmetric(Convert.ToBase64String(asymmetricEncryption.Decrypt(keyData))).DecryptSequence(fileData)));
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            return contents;
        }

        /// <summary>
        /// Create a License Request file from the supplied JSON payload, .
        /// This license request file can be sent to Calbevias License Management Service (LMS) to obtain an activated license
        /// </summary>
        /// <param name="requestJsonPayload">Content of the license request file as a JSON payload</param>
        /// <param name="lrqPublicKey">Public key from the LMS instance that will processes this license request</param>
        /// <param name="sitePublicKey">Public key that LMS will use to encrypt the activated license with before sending it back</param>
        /// <returns></returns>
        public byte[] CreateLicenseRequestFile(string requestJsonPayload, string lrqPublicKey, string sitePublicKey)
        {
            // Both keys are needed: one wraps the session key, the other travels in the file so
            // the reply can be encrypted.
            if (string.IsNullOrEmpty(lrqPublicKey))
                throw new ArgumentException($"'{nameof(lrqPublicKey)}' can't be null or empty", nameof(lrqPublicKey));
            if (string.IsNullOrEmpty(sitePublicKey))
                throw new ArgumentException($"'{nameof(sitePublicKey)}' can't be null or empty", nameof(sitePublicKey));

            using var lrqPublicKeyRsa = new RSACng();
            // The key is expected in RSA XML key format; FromXmlString throws on malformed input.
            lrqPublicKeyRsa.FromXmlString(lrqPublicKey);
            using var asymmetric = EncryptionFactory.CreateAsymmetricForLicense(lrqPublicKeyRsa.Key);
            // key encrypted with LRQ public key (i.e. keygen instance)
            using var aes = new AesCng();
            // A fresh AES key is made for each request, so two requests for the same payload never
            // share a key.
            aes.GenerateKey();
            var symmetric = EncryptionFactory.CreateSymmetric(Convert.ToBase64String(aes.Key));

            // create content;
            var encryptionKey = asymmetric.Encrypt(symmetric.Key);
            // The site key is stored as UTF-16 text, not encrypted, so the service can read it
            // before unwrapping anything.
            var responseCode = Encoding.Unicode.GetBytes(sitePublicKey);
            var payload = Compress(Encoding.Unicode.GetBytes(requestJsonPayload));
            var encryptedPayload = symmetric.EncryptSequence(payload);



            // create file container
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                // header
                writer.Write(FilePattern);
                // The header must match the fields read back by the Get methods: signature, type
                // byte, ushort version, compression byte.
                writer.Write((byte)ContentType.Request);
                writer.Write((ushort)Version.One);
                writer.Write((byte)Compression.Deflate);
                // content
                writer.Write(encryptionKey.Length);
                writer.Write(encryptionKey);
                writer.Write(responseCode.Length);
                writer.Write(responseCode);
                writer.Write(encryptedPayload.Length);
                writer.Write(encryptedPayload);
                writer.Flush();

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Determine the type of license file (initial, request or activated)
        /// </summary>
        /// <param name="licenseFile"></param>
        /// <returns></returns>
        public static ContentType DetermineLicenseType(byte[] licenseFile)
        {
            // Returns Unknown when the signature doesn't match; otherwise the raw type byte is
            // cast unchecked and may be outside the enum.
            var filetype = ContentType.Unknown;
            using (var reader = new BinaryReader(new MemoryStream(licenseFile)))
            {
                // Fixed size 8
                var pattern = reader.ReadBytes(FilePattern.Length);

                // check file signature
                if (pattern.SequenceEqual(FilePattern))
                {
                    filetype = (ContentType)reader.ReadByte();
                }
            }
            return filetype;
        }

        /// <summary>
        /// Decompress data under the assumption that it is compressed by Deflate algoritm
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Decompress(byte[] data)
        {
            var ms = new MemoryStream(data);
            var os = new MemoryStream();

            // Disposing the DeflateStream also disposes the input stream; the output stream is
            // still readable through ToArray afterwards.
            using (var zip = new DeflateStream(ms, CompressionMode.Decompress))
            {
                zip.CopyTo(os);
            }

            return os.ToArray();
        }

        /// <summary>
        /// Compress data using Deflate compression algoritm
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte[] Compress(byte[] data)
        {
            var ms = new MemoryStream();
            // The compressor has to be disposed before ToArray, because disposing flushes the
            // final deflate block; reading the buffer inside the using would give truncated data.
            using (var zip = new DeflateStream(ms, CompressionLevel.Optimal))
            {
                zip.Write(data, 0, data.Length);
            }
            return ms.ToArray();
        }
    }
}
