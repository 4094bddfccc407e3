/*
 * Wraps a .NET SymmetricAlgorithm (DES, RC2 or TripleDES) to encrypt strings as UTF-16 bytes,
 * optionally Deflate-compressing them before encryption and decompressing them after decryption.
 * An instance is built either from an algorithm value, which keeps the key the provider generates
 * itself, or from configuration XML that sets the algorithm, key, optional IV and compression. All
 * encrypt and decrypt calls share the provider's Key and IV. The IV-returning encrypt overloads
 * generate a fresh IV first, and the IV-taking decrypt overloads install the given one before
 * decrypting, so both sides must agree on key, IV and Compression. Key, IV and configuration can
 * be exported to XML strings and read back.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using VideoOS.Platform.Util.Cryptography;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// A helper class for common symmetric cryptography tasks.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001")]
    public class CryptoHelper
    {
        #region Private fields

        /// <summary>
        /// Records which algorithm the provider was created for; this value is written into the
        /// exported configuration XML.
        /// </summary>
        private EncryptionAlgorithm _encryptionAlgorithm;
        /// <summary>
        /// Holds the key and IV used by every encrypt and decrypt call; it is replaced whenever
        /// InitCryptoServiceProvider runs.
        /// </summary>
        private SymmetricAlgorithm cryptoServiceProvider;

        /// <summary>
        /// None by default; only configuration XML or the Compression property turns on Deflate.
        /// </summary>
        private CompressionType compression = CompressionType.None;

        #endregion

        #region Public constructors

        ///<summary>
        /// Initializes an instance of <see cref="CryptoHelper"/> for the specified encryption algorithm.
        ///</summary>
        ///<param name="encryptionAlgorithm">The encryption algorithm to use.</param>
        public CryptoHelper(EncryptionAlgorithm encryptionAlgorithm)
        {
            InitCryptoServiceProvider(encryptionAlgorithm);
        }

        /// <summary>
        /// Initializes an instance of <see cref="CryptoHelper"/> based on an Xml configuration string.
        /// </summary>
        ///<param name="symmetricAlgorithmConfigurationXml">A string of symmetric algorithm configuration XML.</param>
        ///<exception cref="UnknownCompressionTypeException">Thrown if an unknown compression type is used.</exception>
        public CryptoHelper(string symmetricAlgorithmConfigurationXml)
        {
            InitFromSymmetricAlgorithmConfigurationXml(symmetricAlgorithmConfigurationXml);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Stores the algorithm and creates a fresh provider for it, discarding any previous key
        /// and IV. Rijndael is rejected with ArgumentException, and any value not listed is
        /// rejected with NotSupportedException.
        /// </summary>
        private void InitCryptoServiceProvider(EncryptionAlgorithm encryptionAlgorithm)
        {
            _encryptionAlgorithm = encryptionAlgorithm;

            switch (_encryptionAlgorithm)
            {
                case EncryptionAlgorithm.DES:
                    cryptoServiceProvider = DES.Create();
                    break;

                case EncryptionAlgorithm.RC2:
                    cryptoServiceProvider = RC2.Create();
                    break;

                case EncryptionAlgorithm.Rijndael:
                    throw new ArgumentException("Rijndeal encryption is obsolete");

                case EncryptionAlgorithm.TripleDES:
                    cryptoServiceProvider = TripleDES.Create();
                    break;

                default:
                    throw new NotSupportedException("The specified encryption algorithm is not supported");
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets/sets the encryption algorithm used.
        /// </summary>
        public EncryptionAlgorithm EncryptionAlgorithm
        {
            // Setting this changes only the recorded value, not the provider, so it affects just
            // the Algorithm element written by GetSymmetricAlgorithmConfigurationXml.
            [DebuggerStepThrough]
            get { return _encryptionAlgorithm; }
            [DebuggerStepThrough]
            set { _encryptionAlgorithm = value; }
        }

        /// <summary>
        /// Returns the underlying symmetric encryption service provider.
        /// </summary>
        public SymmetricAlgorithm CryptoServiceProvider
        {
            // Replacing the provider swaps the key, IV and algorithm used by later calls without
            // updating EncryptionAlgorithm.
            [DebuggerStepThrough]
            get { return cryptoServiceProvider; }
            [DebuggerStepThrough]
            set { cryptoServiceProvider = value; }
        }

        /// <summary>
        /// Gets/sets the compression type used when encrypting and decrypting data.
        /// </summary>
        public CompressionType Compression
        {
            // Applies to every later encrypt and decrypt call; data must be decrypted with the
            // same setting it was encrypted with, or the restored bytes will not be the original
            // UTF-16 text.
            [DebuggerStepThrough]
            get { return compression; }
            [DebuggerStepThrough]
            set { compression = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Encrypts a string.
        /// </summary>
        ///<param name="inputData">The data that is to be encrypted.</param>
        ///<param name="encryptionIV">A parameter to which the Base64-encoded encryption initialization vector will be output.</param>
        ///<returns>A byte array of encrypted data.</returns>
        public byte[] EncryptStringData(string inputData, out string encryptionIV)
        {
            // Same as the byte-array overload, with the IV returned as Base64; an 8-byte DES IV,
            // for example, becomes a 12-character string.
            byte[] iv;
            var result = EncryptStringData(inputData, out iv);
            encryptionIV = Convert.ToBase64String(iv);
            return result;
        }

        /// <summary>
        /// Encrypts a string.
        /// </summary>
        ///<param name="inputData">The data that is to be encrypted.</param>
        ///<param name="encryptionIV">A parameter to which the encryption initialization vector will be output.</param>
        ///<returns>A byte array of encrypted data.</returns>
        public byte[] EncryptStringData(string inputData, out byte[] encryptionIV)
        {
            // A new random IV on each call makes encrypting the same text twice give different
            // output; the IV stays on the provider and is also used by later calls to the plain
            // overload.
            cryptoServiceProvider.GenerateIV();

            encryptionIV = cryptoServiceProvider.IV;
            return EncryptStringData(inputData);
        }

        /// <summary>
        /// Encrypts a string.
        /// </summary>
        ///<param name="inputData">The data that is to be encrypted.</param>
        ///<returns>A byte array of encrypted data.</returns>
        [SuppressMessage("Microsoft.Usage", "CA2202")]
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        public byte[] EncryptStringData(string inputData)
        {
            // The transform takes the provider's Key and IV as they are at this point.
            ICryptoTransform cryptoTransform = cryptoServiceProvider.CreateEncryptor();

            MemoryStream inputDataStream;
            // With no compression the UTF-16 bytes go straight to the cipher; "abc", for example,
            // becomes 6 bytes.
            if (compression == CompressionType.None)
            {
                inputDataStream = new MemoryStream(Encoding.Unicode.GetBytes(inputData));
            }
            else
            {
                inputDataStream = new MemoryStream();
                byte[] inputDataArray = Encoding.Unicode.GetBytes(inputData);

                // For Deflate the stream is opened with leaveOpen, so closing it flushes the final
                // compressed block into inputDataStream without closing that stream; ToArray below
                // must run only after this close.
                Stream compressionStream = CreateCompressionStream(inputDataStream, CompressionMode.Compress);
                compressionStream.Write(inputDataArray, 0, inputDataArray.Length);
                compressionStream.Flush();
                compressionStream.Close();
            }

            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(inputDataStream.ToArray(), 0, (int) inputDataStream.Length);
                    // FlushFinalBlock pads the last block (PKCS7 by default in .NET), so with an
                    // 8-byte block the 6 bytes of "abc" encrypt to 8 bytes, and exactly 8 bytes of
                    // input encrypt to 16.
                    cryptoStream.FlushFinalBlock();
                    cryptoStream.Close();

                    // MemoryStream.ToArray still returns the data after the CryptoStream has
                    // closed the stream.
                    return memoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Decrypts data.
        /// </summary>
        ///<param name="encrypted">A byte array of encrypted data.</param>
        ///<param name="encryptionIV">The encryption initialization vector as a Base64-encoded string.</param>
        ///<returns>The decrypted data as a string.</returns>
        public string DecryptStringData(byte[] encrypted, string encryptionIV)
        {
            // A malformed Base64 string throws FormatException before the IV is changed.
            cryptoServiceProvider.IV = Convert.FromBase64String(encryptionIV);
            return DecryptStringData(encrypted);
        }

        /// <summary>
        /// Decrypts data.
        /// </summary>
        ///<param name="encrypted">A byte array of encrypted data.</param>
        ///<param name="encryptionIV">The encryption initialization vector as a byte array.</param>
        ///<returns>The decrypted data as a string.</returns>
        public string DecryptStringData(byte[] encrypted, byte[] encryptionIV)
        {
            // The IV stays set on the provider after this call and applies to later calls that do
            // not pass one.
            cryptoServiceProvider.IV = encryptionIV;
            return DecryptStringData(encrypted);
        }

        /// <summary>
        /// Decrypts data.
        /// </summary>
        ///<param name="encrypted">A byte array of encrypted data.</param>
        ///<returns>The decrypted data as a string.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        [SuppressMessage("Microsoft.Usage", "CA2202")]
        public string DecryptStringData(byte[] encrypted)
        {
            ICryptoTransform cryptoTransform = cryptoServiceProvider.CreateDecryptor();

            using (var memoryStream = new MemoryStream(encrypted))
            {
                using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Read))
                {
                    // Decrypted bytes are read in 64 KB chunks until the CryptoStream reports the
                    // end; padding is checked on the final block, so a wrong key or IV may throw
                    // CryptographicException here.
                    var buffer = new byte[65536];
                    var restoredStream = new MemoryStream();
                    int bytesRead;

                    while ((bytesRead = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        restoredStream.Write(buffer, 0, bytesRead);
                    }

                    if (compression != CompressionType.None)
                    {
                        // Rewinds the stream so the decompressor reads the decrypted bytes from
                        // the start.
                        restoredStream.Position = 0;

                        using (Stream compressionStream = CreateCompressionStream(restoredStream,
                                                                                  CompressionMode.Decompress))
                        {
                            // The compression stream keeps reading from the earlier restoredStream
                            // instance, so reassigning the variable here only supplies a new,
                            // empty buffer for the decompressed output.
                            restoredStream = new MemoryStream();

                            while ((bytesRead = compressionStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                restoredStream.Write(buffer, 0, bytesRead);
                            }

                            compressionStream.Close();
                        }
                    }

                    // Decodes as UTF-16 to match the encoding used by EncryptStringData.
                    return Encoding.Unicode.GetString(restoredStream.ToArray(), 0, (int) restoredStream.Length);
                }
            }
        }

        /// <summary>
        /// Returns the secret key and initialization vector as an Xml string.
        /// </summary>
        /// <returns>The secret key and initialization vector as an Xml string.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        public string GetSecretKeyAsXml()
        {
            // Writes a compact SecretKey element with Base64 Key and IV children taken from the
            // provider's current values.
            var stringWriter = new StringWriter();

            var xtw = new XmlTextWriter(stringWriter) {Formatting = Formatting.None};
            xtw.WriteStartElement("SecretKey");
            xtw.WriteElementString("Key", Convert.ToBase64String(cryptoServiceProvider.Key));
            xtw.WriteElementString("IV", Convert.ToBase64String(cryptoServiceProvider.IV));
            xtw.WriteEndElement();
            xtw.Close();

            return stringWriter.ToString().Substring(stringWriter.Encoding.GetPreamble().Length);
        }

        /// <summary>
        /// Loads secret key information from an Xml string.
        /// </summary>
        /// <param name="secretKeyXml">The secret key information as Xml.</param>
        public void SetSecretKeyFromXml(string secretKeyXml)
        {
            // With XmlResolver set to null, no DTDs or external entities are fetched while
            // loading.
            var xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(secretKeyXml);

            // Both /SecretKey/Key and /SecretKey/IV must be present, because a missing node makes
            // InnerText throw NullReferenceException; a key length the algorithm does not accept
            // is rejected by the provider's Key setter.
            XmlNode xmlNode = xml.SelectSingleNode("/SecretKey/Key");
            cryptoServiceProvider.Key = Convert.FromBase64String(xmlNode.InnerText);

            xmlNode = xml.SelectSingleNode("/SecretKey/IV");
            cryptoServiceProvider.IV = Convert.FromBase64String(xmlNode.InnerText);
        }

        /// <summary>
        /// Returns a SymmetricAlgorithmConfiguration xml string created from the given configuration values.
        /// </summary>
        /// <returns>A SymmetricAlgorithmConfiguration Xml string.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        public static string CreateSymmetricAlgorithmConfigurationXml(EncryptionAlgorithm encryptionAlgorithm, byte[] key
                                                                      ,
                                                                      byte[] iv, CompressionType compression)
        {
            // Static, so it needs no instance; unlike the instance method it always writes the IV.
            // The output is indented, carries an XML declaration and can be read by the string
            // constructor.
            var builder = new StringBuilder();
            var xtw = new XmlTextWriter(new StringWriter(builder)) {Formatting = Formatting.Indented};

            xtw.WriteStartDocument();
            xtw.WriteStartElement("SymmetricAlgorithmConfiguration");
            xtw.WriteElementString("Algorithm", encryptionAlgorithm.ToString());
            xtw.WriteElementString("Key", Convert.ToBase64String(key));
            xtw.WriteElementString("IV", Convert.ToBase64String(iv));
            xtw.WriteElementString("Compression", compression.ToString());
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();

            return builder.ToString();
        }

        /// <summary>
        /// Returns a SymmetricAlgorithmConfiguration xml string created based on the current configuration.
        /// </summary>
        /// <returns>A SymmetricAlgorithmConfiguration Xml string.</returns>
        public string GetSymmetricAlgorithmConfigurationXml()
        {
            // Leaves out the IV, so a CryptoHelper built from this XML keeps its provider's
            // generated IV unless one is passed to the decrypt overloads.
            return GetSymmetricAlgorithmConfigurationXml(false);
        }

        /// <summary>
        /// Returns a SymmetricAlgorithmConfiguration xml string created based on the current configuration.
        /// </summary>
        ///<param name="includeIV">if set to true the Initialization Vector will be included in the generated Xml.</param>
        /// <returns>A SymmetricAlgorithmConfiguration Xml string.</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000")]
        public string GetSymmetricAlgorithmConfigurationXml(bool includeIV)
        {
            var builder = new StringBuilder();
            var xtw = new XmlTextWriter(new StringWriter(builder));
            xtw.Formatting = Formatting.Indented;

            xtw.WriteStartDocument();
            xtw.WriteStartElement("SymmetricAlgorithmConfiguration");
            xtw.WriteElementString("Algorithm", _encryptionAlgorithm.ToString());
            xtw.WriteElementString("Key", Convert.ToBase64String(cryptoServiceProvider.Key));
            if (includeIV)
            {
                xtw.WriteElementString("IV", Convert.ToBase64String(cryptoServiceProvider.IV));
            }
            xtw.WriteElementString("Compression", compression.ToString());
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();

            return builder.ToString();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Order matters: the provider is created from the parsed algorithm first, because Key and
        /// IV are set on that new provider and would be lost if it were created afterwards.
        /// </summary>
        private void InitFromSymmetricAlgorithmConfigurationXml(string symmetricAlgorithmConfigurationXml)
        {
            var xml = new XmlDocument();
            xml.XmlResolver = null;
            xml.LoadXml(symmetricAlgorithmConfigurationXml);

            XmlNode xmlNode = xml.SelectSingleNode("/SymmetricAlgorithmConfiguration/Algorithm");
            // Enum.Parse throws ArgumentException for an unknown name, and a missing Algorithm or
            // Key element gives NullReferenceException.
            var encryptionAlgorithm = (EncryptionAlgorithm) Enum.Parse(typeof (EncryptionAlgorithm), xmlNode.InnerText);
            InitCryptoServiceProvider(encryptionAlgorithm);

            xmlNode = xml.SelectSingleNode("/SymmetricAlgorithmConfiguration/Key");
            cryptoServiceProvider.Key = Convert.FromBase64String(xmlNode.InnerText);

            xmlNode = xml.SelectSingleNode("/SymmetricAlgorithmConfiguration/IV");
            // IV and Compression are optional; a missing or empty element leaves the provider's
            // generated IV and compression None.
            if (xmlNode != null && xmlNode.InnerText.Length > 0)
            {
                cryptoServiceProvider.IV = Convert.FromBase64String(xmlNode.InnerText);
            }

            xmlNode = xml.SelectSingleNode("/SymmetricAlgorithmConfiguration/Compression");
            if (xmlNode != null && xmlNode.InnerText.Length > 0)
            {
                try
                {
                    // Enum.Parse also accepts a numeric string, so "7" parses even if it is not a
                    // named value; CreateCompressionStream then treats it as no compression.
                    compression = (CompressionType) Enum.Parse(typeof (CompressionType), xmlNode.InnerText);
                }
                catch (Exception)
                {
                    // Any parse failure, such as an unknown name, is rethrown as
                    // UnknownCompressionTypeException carrying the offending text.
                    throw new UnknownCompressionTypeException(
                        "An unsupported compression type was specified. Type: " + xmlNode.InnerText);
                }
            }
        }

        /// <summary>
        /// Returns the stream itself for None and for any value other than Deflate; for Deflate it
        /// wraps the stream with leaveOpen true, so disposing the wrapper never closes s.
        /// </summary>
        private Stream CreateCompressionStream(Stream s, CompressionMode mode)
        {
            switch (compression)
            {
                case CompressionType.None:
                    return s;

                case CompressionType.Deflate:
                    return new DeflateStream(s, mode, true);
            }

            return s;
        }

        #endregion
    }
}
