/*
 * Reads license files. The binary format is recognized by a fixed leading byte pattern followed by
 * a one-byte content type. Anything else is treated as an older symmetric-encrypted XML license
 * whose root element decides the type. For binary initial licenses the header is parsed, and the
 * payload is inflated with Deflate and then decrypted with a fixed AES-256 helper. Compress and
 * Decompress are raw Deflate counterparts, and the class holds no state beyond the constant
 * pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using VideoOS.Utilities.Cryptography;

namespace VideoOS.Utilities.Cryptography;

public sealed class LicenseFileHelper
{

    /// <summary>
    /// Initial license file:
    /// MeltaLio (8 bytes) | content type 03 (1 byte) | hash length (2 bytes) | license key length (1 byte) | compressed length (4 bytes) | encrypted content (compressed)
    /// </summary>
    /// <param name="licenseFile">The content of an initial license file</param>
    /// <returns>The decrypted content of the initial license file</returns>
    public string GetContentFromInitialLicenseFile(byte[] licenseFile)
    {
        string initialLicenseFileContent = null;
        // The reader moves through the header strictly in order, so every field must be read, even
        // if discarded, before the next offset is correct.
        using (var reader = new BinaryReader(new MemoryStream(licenseFile)))
        {
            if (!reader.ReadBytes(FilePattern.Length).SequenceEqual(FilePattern))
            {
                throw new NotSupportedException();
            }

            if ((ContentType)reader.ReadByte() != ContentType.Initial)
            {
                throw new NotSupportedException("This method only supports initial licenses");
            }

            // Both length fields are read only to step past them; their values are not used here.
            reader.ReadUInt16(); // hash length
            reader.ReadByte(); // encrypted license key length

            // ReadBytes returns fewer bytes than requested if the array ends early, and Decompress
            // then receives only what remained.
            var compressedContentLength = reader.ReadInt32();

            // Order matters: the payload is inflated first, and only the inflated bytes are
            // decrypted.
            var decompressedData = Decompress(reader.ReadBytes(compressedContentLength));

            // Just create the new encryption helper
            var enc = new EncryptionHelperFips(FipsAlgorithm.Aes256,
                    "<AES_KEY_BASE64>",
                    "<AES_IV_BASE64>"
                );
            initialLicenseFileContent = enc.DecryptData(decompressedData, null);
        }
        return initialLicenseFileContent;
    }

    /// <summary>
    /// Values 1 to 3 arrive as the byte after the file pattern in the binary format; 4 to 6 are
    /// only assigned by DetermineLicenseType for the older XML format.
    /// </summary>
    public enum ContentType
    {
        Unknown = 0,
        Request = 1,
        Activated = 2,
        Initial = 3,
        OldRequest = 4,
        OldActivated = 5,
        OldInitial = 6,
    }

    private static readonly byte[] FilePattern = { 0x58, 0x50, 0x72, 0x6F, 0x74, 0x65, 0x63, 0x74 };

    /// <summary>
    /// Decrypted XML that parses but has neither a License nor a LicenseRequest root yields
    /// Unknown. A License with a Site Id attribute counts as activated, and one without it as
    /// initial.
    /// </summary>
    public static ContentType DetermineLicenseType(byte[] licenseFile)
    {
        ContentType contentType = ContentType.Unknown;

        string normalLicenseXmlContent = null;

        using (var reader = new BinaryReader(new MemoryStream(licenseFile)))
        {
            if (reader.ReadBytes(FilePattern.Length).SequenceEqual(FilePattern))
            {
                // New license format with MeltaLio at the beginning

                contentType = (ContentType)reader.ReadByte();
                return contentType;
            }

            // The reader has already consumed up to eight bytes, but decryption uses the whole
            // original array, not the reader's remainder.
            normalLicenseXmlContent = EncryptionFactory.CreateSymmetric().Decrypt(licenseFile);

            XmlDocument xml = new XmlDocument();
            xml.LoadXml(normalLicenseXmlContent);
            if (xml.SelectSingleNode("./License") != null)
            {
                if (xml.SelectSingleNode("./License/Site/@Id") != null)
                {
                    contentType = ContentType.OldActivated;
                    return contentType;
                }
                else
                {
                    contentType = ContentType.OldInitial;
                    return contentType;
                }
            }
            else if (xml.SelectSingleNode("./LicenseRequest") != null)
            {
                contentType = ContentType.OldRequest;
            }

        }

        return contentType;
    }

    /// <summary>
    /// Raw Deflate with no zlib or gzip header; the output stream grows as needed, and ToArray
    /// copies only its used bytes.
    /// </summary>
    public static byte[] Decompress(byte[] data)
    {
        var compressed = new MemoryStream(data);
        var decompressedReader = new MemoryStream();

        using (DeflateStream decompressionStream = new DeflateStream(compressed, CompressionMode.Decompress))
        {
            decompressionStream.CopyTo(decompressedReader);
        }

        return decompressedReader.ToArray();
    }

    public static byte[] Compress(byte[] data)
    {
        var decompressed = new MemoryStream();
        using (DeflateStream compressionStream = new DeflateStream(decompressed, CompressionLevel.Optimal))
        {
            compressionStream.Write(data, 0, data.Length);
        }

        // The Deflate stream must be disposed first so its final block is flushed;
        // MemoryStream.ToArray still works after the stream is closed.
        return decompressed.ToArray();
    }
}
