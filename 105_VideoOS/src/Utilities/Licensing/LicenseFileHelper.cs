/*
 * Reads and writes a binary license container. It starts with a fixed eight-byte marker, then a
 * content-type byte, a two-byte version, a compression byte and length-prefixed sections. Initial
 * licenses hold one section, decrypted with the default symmetric key. Activated licenses hold an
 * asymmetrically encrypted key section followed by a content section decrypted with that key.
 * Request files are built here from a fresh AES key, the site key and the payload. Payloads are
 * raw Deflate data holding UTF-16 text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using VideoOS.Common.Crypto;

namespace VideoOS.Utilities.Licensing
{
    public sealed class LicenseFileHelper : ILicenseFileHelper
    {
        public enum ContentType
        {
            Unknown = 0,
            Request = 1,
            Activated = 2,
            Initial = 3,
        }
        public enum Version
        {
            One = 1,
        }

        public enum Compression
        {
            NoCompression = 0,
            Deflate = 1,
        }

        //text MeltaLio
        private static readonly byte[] FilePattern = { 0x58, 0x50, 0x72, 0x6F, 0x74, 0x65, 0x63, 0x74 };

        public string GetContentFromInitialLicenseFile(byte[] licenseFile)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(licenseFile)))
            {
                if (reader.ReadBytes(FilePattern.Length).SequenceEqual(FilePattern))
                {
                    var content = (ContentType) reader.ReadByte();
                    if (!content.Equals(ContentType.Initial))
                    {
                        throw new NotSupportedException("This method only supports initial licenses");
                    }

                    // Version and compression are read only to move past them; neither value is
                    // checked.
                    reader.ReadUInt16(); // uint16 version
                    reader.ReadByte(); // byte compression

                    // Lengths are little-endian Int32 prefixes as written by BinaryWriter. After
                    // the fixed header, the first prefix sits at byte offset 12 and its data
                    // starts at 16.
                    int encryptionLength = reader.ReadInt32();
                    byte[] encryption = reader.ReadBytes(encryptionLength);
                    byte[] encryptedContent = Decompress(EncryptionFactory.CreateSymmetric()
                        .DecryptSequence(encryption));
                    return Encoding.Unicode.GetString(encryptedContent);
                }
            }

            throw new NotSupportedException();
        }

        public string GetContentFromActivatedLicenseFile(byte[] licenseFile,
            IAsymmetricEncryption asymmetricEncryption)
        {
            if (asymmetricEncryption == null)
            {
                throw new ArgumentNullException(nameof(asymmetricEncryption));
            }
            using (BinaryReader reader = new BinaryReader(new MemoryStream(licenseFile)))
            {
                if (reader.ReadBytes(FilePattern.Length).SequenceEqual(FilePattern))
                {
                    var content = (ContentType)reader.ReadByte();
                    if (!content.Equals(ContentType.Activated))
                    {
                        throw new NotSupportedException("This method only supports activated licenses");
                    }

                    reader.ReadUInt16(); // uint16 version
                    reader.ReadByte(); // byte compression
                    int encryptionLength = reader.ReadInt32();
                    byte[] encryption = reader.ReadBytes(encryptionLength);
                    // With a 256-byte key section, this second length prefix is read at offset
                    // 272.
                    int encryptedContentLength = reader.ReadInt32();
                    byte[] encryptedContent = reader.ReadBytes(encryptedContentLength);

                    // The asymmetric decryption yields the raw symmetric key, which is passed to
                    // CreateSymmetric as a Base64 string.
                    byte[] key = asymmetricEncryption.Decrypt(encryption);
                    byte[] result =
                        Decompress(EncryptionFactory.CreateSymmetric(Convert.ToBase64String(key))
                            .DecryptSequence(encryptedContent));
                    return Encoding.Unicode.GetString(result);
                }
            }

            throw new NotSupportedException();
        }

        /// <summary>
        /// Both keys must be non-empty. The company key is an RSA key in XML form. The request
        /// payload is stored UTF-16 encoded and then Deflate compressed.
        /// </summary>
        public byte[] CreateLicenseRequestFile(string requestJsonPayload, string companyPublicKey, string sitePublicKey)
        {            
            if (string.IsNullOrEmpty(companyPublicKey))
            {
                throw new ArgumentException(nameof(companyPublicKey));
            }

            if (string.IsNullOrEmpty(sitePublicKey))
            {
                throw new ArgumentException(nameof(sitePublicKey));
            }

            var companyCng = new RSACng();
            companyCng.FromXmlString(companyPublicKey);

            var asymmetricEncryption = EncryptionFactory.CreateAsymmetricForLicense(companyCng.Key);

            var aes = new AesCng();
            aes.GenerateKey();

            var encryption = EncryptionFactory.CreateSymmetric(Convert.ToBase64String(aes.Key));

            var contentType = (byte)ContentType.Request;
            var version = (ushort)Version.One;
            var compressionType = (byte)Compression.Deflate;

            var compressedPayload = Compress(Encoding.Unicode.GetBytes(requestJsonPayload));

            // The symmetric key is protected with the company RSA key, while the site public key
            // is written as its UTF-16 bytes unchanged.
            var encryptedAesKey = asymmetricEncryption.Encrypt(encryption.Key);
            var encryptedSitePublicKey = Encoding.Unicode.GetBytes(sitePublicKey);
            var encryptedPayload = encryption.EncryptSequence(compressedPayload);
            
            using (var m = new MemoryStream())
            {
                using ( var stream = new BinaryWriter(m))
                {
                    // Writes the header layout the readers expect, then three length-prefixed
                    // sections: the encrypted key, the site key and the encrypted payload.
                    stream.Write(FilePattern);
                    stream.Write(contentType);
                    stream.Write(version);
                    stream.Write(compressionType);
                    // Important that it is an int 32 (not 64) here!
                    stream.Write(encryptedAesKey.Length);
                    stream.Write(encryptedAesKey);
                    stream.Write(encryptedSitePublicKey.Length);
                    stream.Write(encryptedSitePublicKey);
                    stream.Write(encryptedPayload.Length);
                    stream.Write(encryptedPayload);
                    stream.Flush();
                    return m.ToArray();
                }
            }
        }

        /// <summary>
        /// Returns Unknown when the marker is missing or the array is too short to hold it. A file
        /// holding only the marker makes ReadByte throw.
        /// </summary>
        public static ContentType DetermineLicenseType(byte[] licenseFile)
        {
            ContentType contentType = ContentType.Unknown;
            using (BinaryReader reader = new BinaryReader(new MemoryStream(licenseFile)))
            {
                if (reader.ReadBytes(FilePattern.Length).SequenceEqual(FilePattern))
                {
                    contentType = (ContentType) reader.ReadByte();
                }
            }

            return contentType;
        }
        
        /// <summary>
        /// Takes raw Deflate data with no zlib header. Disposing the deflate stream also closes the
        /// input stream, while the result stream stays readable.
        /// </summary>
        public static byte[] Decompress(byte[] data)
        {
            var compressedStream = new MemoryStream(data);
            var resultStream = new MemoryStream();

            using (var deflateStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
            {
                deflateStream.CopyTo(resultStream);
            }

            return resultStream.ToArray();
        }

        public static byte[] Compress(byte[] data)
        {
            MemoryStream resultStream = new MemoryStream();

            // The deflate stream must be disposed before ToArray so its final block is written.
            // MemoryStream.ToArray still works after the stream is closed.
            using (var deflateStream = new DeflateStream(resultStream, CompressionLevel.Optimal))
            {
                deflateStream.Write(data, 0, data.Length);
            }

            return resultStream.ToArray();
        }
    }
}
