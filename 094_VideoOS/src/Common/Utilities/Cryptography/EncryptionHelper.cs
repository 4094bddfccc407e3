/*
 * Encrypts and decrypts strings as UTF-16 bytes with a configurable symmetric algorithm, and can
 * deflate the bytes before encryption and inflate them after decryption. Each convenience overload
 * first sets the key or IV on the one shared provider instance and then calls the single-argument
 * EncryptStringData or DecryptStringData, so every call on an instance uses whatever key and IV
 * were set last. Key material comes from three sources: the provider's random generation, a
 * password and salt run through Rfc2898DeriveBytes, or a configuration XML produced by the same
 * class. The same XML also carries the algorithm name and compression setting, so both sides
 * agree. StringSignatureHelper separately signs and verifies SHA1 hashes of UTF-16 strings with
 * RSA or DSA, and Keys holds RSA public key XML that it can load.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Xml;
using System.Text;
using VideoOS.Common.Crypto;

namespace VideoOS.Common.Utilities.Cryptography
{
    /// <summary>
    /// Thrown by InitFromSymmetricAlgorithmConfigurationXml when the Compression element names no
    /// CompressionTypes value.
    /// </summary>
    public class UnknownCompressionTypeException : Exception
    {
        public UnknownCompressionTypeException()
        {
        }

        public UnknownCompressionTypeException(string message)
            : base(message)
        {
        }

        public UnknownCompressionTypeException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Class for encrypting and decrypting strings.
    /// 
    /// Sample:
    /// 
    /// // Create providers.
    /// EncryptionHelper ch1 = new EncryptionHelper(EncryptionAlgorithms.Rijndael);
    /// EncryptionHelper ch2 = new EncryptionHelper(ch1.GetSymmetricAlgorithmConfigurationXml(true));
    /// 
    /// byte[] encryptionIV;
    /// byte[] encrypted = ch1.EncryptStringData(myString, out encryptionIV);
    /// string decrypted = ch2.DecryptStringData(encrypted, encryptionIV);
    /// 
    /// alternatively, with a password and salt:
    /// 
    /// encrypted = ch1.EncryptStringData(myString, password, salt);
    /// decrypted = ch2.DecryptStringData(encrypted, password, salt);
    /// 
    /// </summary>
    public sealed class EncryptionHelper
    {
        /// <summary>
        /// Recorded only so it can be written into the configuration XML.
        /// </summary>
        private EncryptionAlgorithms encryptionAlgorithm;
        /// <summary>
        /// Holds the key and IV that every encrypt and decrypt overload reads, and that several of
        /// them overwrite.
        /// </summary>
        private SymmetricAlgorithm cryptoServiceProvider;
        /// <summary>
        /// Decides whether data is deflated before encryption and inflated after decryption. Both
        /// sides must use the same value.
        /// </summary>
        private CompressionTypes compression;

        /// <summary>
        /// Initializes this instance with a random IV and key for the specified encryption algorithm.
        /// </summary>
        /// <param name="encryptionAlgorithm"></param>
        public EncryptionHelper(EncryptionAlgorithms encryptionAlgorithm)
        {
            compression = CompressionTypes.None;
            // The provider creates its own random key and IV, which
            // GetSymmetricAlgorithmConfigurationXml can then export for the decrypting side.
            InitCryptoServiceProvider(encryptionAlgorithm);
        }

        /// <summary>
        /// Initializes this instance with the algorithm, key, IV and compression from a symmetric algorithm configuration xml.
        /// </summary>
        /// <param name="symmetricAlgorithmConfigurationXml">The configuration xml as created by GetSymmetricAlgorithmConfigurationXml or CreateSymmetricAlgorithmConfigurationXml.</param>
        public EncryptionHelper(string symmetricAlgorithmConfigurationXml)
        {
            compression = CompressionTypes.None;
            // Compression stays None unless the XML contains a Compression element.
            InitFromSymmetricAlgorithmConfigurationXml(symmetricAlgorithmConfigurationXml);
        }

        /// <summary>
        /// Initializes the crypto service provider for the specified encryption algorithm.
        /// </summary>
        /// <param name="encryptionAlgorithm"></param>
        private void InitCryptoServiceProvider(EncryptionAlgorithms encryptionAlgorithm)
        {
            this.encryptionAlgorithm = encryptionAlgorithm;
            switch (this.encryptionAlgorithm)
            {
                case EncryptionAlgorithms.DES:
                    cryptoServiceProvider = new DESCryptoServiceProvider();
                    break;
                case EncryptionAlgorithms.RC2:
                    cryptoServiceProvider = new RC2CryptoServiceProvider();
                    break;
                case EncryptionAlgorithms.Rijndael:
                    cryptoServiceProvider = new RijndaelManaged();
                    break;
                case EncryptionAlgorithms.TripleDES:
                    cryptoServiceProvider = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
                    break;
                case EncryptionAlgorithms.SystemDefault:
                    // Uses the platform's default symmetric algorithm, but the recorded enum value
                    // stays SystemDefault, and that is what the configuration XML will name.
                    cryptoServiceProvider = SymmetricAlgorithm.Create();
                    break;
                default:
                    throw new NotSupportedException("The specified encryption algorithm is not supported");
            }
        }

        public EncryptionAlgorithms EncryptionAlgorithm
        {
            get { return encryptionAlgorithm; }
            // Changing this does not swap the provider. It only alters the algorithm name written
            // to the configuration XML.
            set { encryptionAlgorithm = value; }
        }

        public SymmetricAlgorithm CryptoServiceProvider
        {
            get { return cryptoServiceProvider; }
            // Replacing the provider also replaces the key and IV used by all later calls.
            set { cryptoServiceProvider = value; }
        }

        /// <summary>
        /// Compression of data (in stream).
        /// Note: If compression is set, the CPU usage is notable, so it should be used with care.
        /// </summary>
        public CompressionTypes Compression
        {
            get { return compression; }
            set { compression = value; }
        }

        /// <summary>
        /// Encrypts a string with the configured encryption algorithm and returns the encrypted data as a byte array.
        /// A random IV for the decryption is created automatically and returned as a base64 encoded string.
        /// </summary>
        /// <param name="inputDataString"></param>
        /// <param name="encryptionIV"></param>
        /// <returns></returns>
        public byte[] EncryptStringData(string inputDataString, out string encryptionIV)
        {
            byte[] bEncryptionIV;
            byte[] data = EncryptStringData(inputDataString, out bEncryptionIV);
            // The IV comes back Base64-encoded, matching the string overload of DecryptStringData.
            encryptionIV = Convert.ToBase64String(bEncryptionIV);
            return data;
        }

        /// <summary>
        /// Encrypts a string with the configured encryption algorithm and returns the encrypted data as a byte array.
        /// A random IV for the decryption is created automatically and returned as a byte array.
        /// </summary>
        /// <param name="inputDataString"></param>
        /// <param name="encryptionIV"></param>
        /// <returns></returns>
        public byte[] EncryptStringData(string inputDataString, out byte[] encryptionIV)
        {
            // Replaces the IV on the shared provider, so a later DecryptStringData(byte[]) on this
            // instance uses this new IV while the key stays unchanged.
            cryptoServiceProvider.GenerateIV();
            encryptionIV = cryptoServiceProvider.IV;
            return EncryptStringData(inputDataString);
        }

        /// <summary>
        /// Encrypts a string with the configured encryption algorithm and returns the encrypted data as a byte array.
        /// The provided password and salt is used to generate the IV and key for the encryption with Rfc2898DeriveBytes.
        /// As a result the IV (which is usually not secret) is not necessary for the decryption.
        /// </summary>
        /// <param name="inputDataString"></param>
        /// <param name="password">The password to use for key and IV generation.</param>
        /// <param name="saltString">The salt to use for key and IV generation (must be the same for encrypting/decrypting).</param>
        /// <returns></returns>
        public byte[] EncryptStringData(string inputDataString, string password, string saltString)
        {
            // The salt is taken as UTF-16 bytes, so the exact same salt string must be passed when
            // decrypting.
            byte[] salt = UnicodeEncoding.Unicode.GetBytes(saltString);
            Rfc2898DeriveBytes keyGen = new Rfc2898DeriveBytes(password, salt);

            // IV and key are drawn in that order from one derived byte stream. DecryptStringData
            // repeats the same order, which is what makes the derived values match. With
            // Rijndael's 128-bit block and 256-bit maximum key, that is 16 bytes of IV followed by
            // 32 bytes of key.
            cryptoServiceProvider.IV = keyGen.GetBytes(cryptoServiceProvider.BlockSize / 8);
            cryptoServiceProvider.Key = keyGen.GetBytes(cryptoServiceProvider.LegalKeySizes[0].MaxSize / 8);
            return EncryptStringData(inputDataString);
        }

        /// <summary>
        /// Encrypts a string with the already set IV and key (expects initialized CryptoServiceProvider).
        /// </summary>
        /// <param name="inputDataString"></param>
        /// <returns></returns>
        public byte[] EncryptStringData(string inputDataString)
        {
            // The encryptor captures the key and IV current at this moment.
            var transform = cryptoServiceProvider.CreateEncryptor();

            MemoryStream memoryInputStream;
            if (compression == CompressionTypes.None)
            {
                // UTF-16 uses two bytes per character, so "ab" becomes 4 bytes.
                byte[] inputData = UnicodeEncoding.Unicode.GetBytes(inputDataString);
                memoryInputStream = new MemoryStream(inputData);
            }
            else
            {
                memoryInputStream = new MemoryStream();
                byte[] inputData = UnicodeEncoding.Unicode.GetBytes(inputDataString);
                // The deflate stream leaves memoryInputStream open, and closing it writes the
                // final compressed block before the buffer is read.
                using (var deflateStream = CreateCompressionStream(memoryInputStream, System.IO.Compression.CompressionMode.Compress))
                {
                    deflateStream.Write(inputData, 0, inputData.Length);
                    deflateStream.Flush();
                    deflateStream.Close();
                }
            }

            using (var encryptedMemoryStream = new MemoryStream())
            {
                using (var encryptedStream = new CryptoStream(encryptedMemoryStream, transform, CryptoStreamMode.Write))
                {
                    // FlushFinalBlock applies the provider's padding to the last block. For
                    // example, 4 input bytes under a 16-byte block become 16 output bytes.
                    encryptedStream.Write(memoryInputStream.ToArray(), 0, (int)memoryInputStream.Length);
                    encryptedStream.FlushFinalBlock();
                    encryptedStream.Close();

                    // Reads the whole encrypted buffer. MemoryStream.ToArray still works after
                    // closing the crypto stream has closed the underlying stream.
                    return encryptedMemoryStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Decrypts data (base64 encoded string) with the configured/created encryption algorithm.
        /// </summary>
        /// <param name="encrypted"></param>
        /// <param name="encryptionIV"></param>
        /// <returns></returns>
        public string DecryptStringData(byte[] encrypted, string encryptionIV)
        {
            // Expects the Base64 form produced by the string-IV EncryptStringData overload.
            // Invalid Base64 throws FormatException.
            cryptoServiceProvider.IV = Convert.FromBase64String(encryptionIV);
            return DecryptStringData(encrypted);
        }

        /// <summary>
        /// Decrypts data (byte[]) with the configured/created encryption algorithm.
        /// </summary>
        /// <param name="encrypted"></param>
        /// <param name="encryptionIV"></param>
        /// <returns></returns>
        public string DecryptStringData(byte[] encrypted, byte[] encryptionIV)
        {
            // Sets the IV on the shared provider, so it remains in effect for later calls on this
            // instance.
            cryptoServiceProvider.IV = encryptionIV;
            return DecryptStringData(encrypted);
        }

        /// <summary>
        /// Decrypts a string with the configured encryption algorithm and returns the unencrypted data.
        /// The provided password and salt is used to generate the key for the encryption with Rfc2898DeriveBytes.
        /// </summary>
        /// <param name="encrypted"></param>
        /// <param name="password">The password used to encrypt.</param>
        /// <param name="saltString">The salt to use for key and IV generation.</param>
        /// <returns></returns>
        public string DecryptStringData(byte[] encrypted, string password, string saltString)
        {
            byte[] salt = UnicodeEncoding.Unicode.GetBytes(saltString);
            Rfc2898DeriveBytes keyGen = new Rfc2898DeriveBytes(password, salt);

            // Must mirror the encrypt overload exactly: same salt encoding, IV first, then key.
            cryptoServiceProvider.IV = keyGen.GetBytes(cryptoServiceProvider.BlockSize / 8);
            cryptoServiceProvider.Key = keyGen.GetBytes(cryptoServiceProvider.LegalKeySizes[0].MaxSize / 8);
            return DecryptStringData(encrypted);
        }

        /// <summary>
        /// Decrypts a string with the already set IV and key (expects initialized CryptoServiceProvider).
        /// </summary>
        /// <param name="encrypted"></param>
        /// <returns></returns>
        public string DecryptStringData(byte[] encrypted)
        {
            // A wrong key, IV or padding usually surfaces as a CryptographicException while
            // reading, or otherwise as garbled text.
            var transform = cryptoServiceProvider.CreateDecryptor();

            using (var memoryInputStream = new MemoryStream(encrypted))
            using (var cryptoStream = new CryptoStream(memoryInputStream, transform, CryptoStreamMode.Read))
            {
                // Reads the plaintext in 64 KB chunks until Read returns 0.
                byte[] buffer = new byte[65536];
                MemoryStream uncompressedData = new MemoryStream();
                int readByteCount;
                while ((readByteCount = cryptoStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    uncompressedData.Write(buffer, 0, readByteCount);

                }
                if (compression != CompressionTypes.None)
                {
                    // The stream position was left at the end after writing, so it is rewound
                    // before inflating.
                    uncompressedData.Position = 0;
                    using (var compressedDataStream = CreateCompressionStream(uncompressedData, System.IO.Compression.CompressionMode.Decompress))
                    {
                        // The variable now points at a fresh stream, while the deflate stream
                        // keeps reading from the previous one.
                        uncompressedData = new MemoryStream();
                        while ((readByteCount = compressedDataStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            uncompressedData.Write(buffer, 0, readByteCount);
                        }
                        compressedDataStream.Close();
                    }
                }
                // Decodes the whole buffer as UTF-16, matching the encoding used by
                // EncryptStringData.
                return UnicodeEncoding.Unicode.GetString(uncompressedData.ToArray(), 0, (int)uncompressedData.Length);
            }
        }

        /// <summary>
        /// Gets the secret key (used for the encryption algorithm) as an xml string (the secret key and the IV (if included)).
        /// </summary>
        /// <returns></returns>
        public string GetSecretKeyAsXml()
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.Formatting = Formatting.None;
            // Writes the Base64 Key and IV under a SecretKey root without an XML declaration, in
            // the shape SetSecretKeyFromXml reads.
            xw.WriteStartElement("SecretKey");

            xw.WriteElementString("Key", Convert.ToBase64String(cryptoServiceProvider.Key));

            xw.WriteElementString("IV", Convert.ToBase64String(cryptoServiceProvider.IV));

            /* closing non nested elements */
            xw.WriteEndElement();

            xw.Close();

            return sb.ToString().Substring(sw.Encoding.GetPreamble().Length);
        }

        /// <summary>
        /// Requires both SecretKey/Key and SecretKey/IV. If either node is missing, its InnerText
        /// access fails. Sizes that the provider rejects also throw.
        /// </summary>
        public void SetSecretKeyFromXml(string secretKeyXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(secretKeyXml);

            XmlNode node = doc.SelectSingleNode("/SecretKey/Key");
            cryptoServiceProvider.Key = Convert.FromBase64String(node.InnerText);
            XmlNode iv = doc.SelectSingleNode("/SecretKey/IV");
            cryptoServiceProvider.IV = Convert.FromBase64String(iv.InnerText);
        }


        /// <summary>
        /// Creates an XML string with all the information needed to decrypt encrypted data.
        /// </summary>
        /// <param name="encryptionAlgorithm"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <param name="compression"></param>
        /// <returns></returns>
        public static string CreateSymmetricAlgorithmConfigurationXml(EncryptionAlgorithms encryptionAlgorithm, byte[] key, byte[] iv, CompressionTypes compression)
        {
            // Builds the same layout as GetSymmetricAlgorithmConfigurationXml(true), but from
            // arbitrary values and without an instance.
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("SymmetricAlgorithmConfiguration");

            // Algorithm and Compression are written as enum names because the reader converts them
            // back with Enum.Parse.
            xw.WriteElementString("Algorithm", encryptionAlgorithm.ToString());

            xw.WriteElementString("Key", Convert.ToBase64String(key));

            xw.WriteElementString("IV", Convert.ToBase64String(iv));

            xw.WriteElementString("Compression", compression.ToString());

            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();

            return sb.ToString();
        }

        /// <summary>
        /// Gets the symmetric algorithm configuration as an xml string. This XML needs to be on the remote end of decrypting.
        /// The key is included in this XML, so secure this string accordingly (if used, remove the key from the XML and transfer it separately).
        /// </summary>
        /// <returns></returns>
        public string GetSymmetricAlgorithmConfigurationXml()
        {
            // Leaves the IV out, so the receiver needs the IV separately, through a
            // DecryptStringData overload that takes it.
            return GetSymmetricAlgorithmConfigurationXml(false);
        }

        public string GetSymmetricAlgorithmConfigurationXml(bool includeIV)
        {
            StringBuilder sb = new StringBuilder();
            StringWriter sw = new StringWriter(sb);
            XmlTextWriter xw = new XmlTextWriter(sw);
            xw.Formatting = Formatting.Indented;
            xw.WriteStartDocument();
            xw.WriteStartElement("SymmetricAlgorithmConfiguration");

            xw.WriteElementString("Algorithm", this.encryptionAlgorithm.ToString());

            xw.WriteElementString("Key", Convert.ToBase64String(cryptoServiceProvider.Key));

            // When the IV is omitted, the reader keeps its provider's own IV unless one is
            // supplied later.
            if(includeIV)
                xw.WriteElementString("IV", Convert.ToBase64String(cryptoServiceProvider.IV));

            xw.WriteElementString("Compression", this.compression.ToString());

            xw.WriteEndElement();
            xw.WriteEndDocument();
            xw.Close();

            return sb.ToString();
        }

        private void InitFromSymmetricAlgorithmConfigurationXml(string symmetricAlgorithmConfigurationXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(symmetricAlgorithmConfigurationXml);
            
            // The algorithm is read first because InitCryptoServiceProvider creates a new
            // provider, which would discard a key set before it.
            XmlNode algorithmNode = doc.SelectSingleNode("/SymmetricAlgorithmConfiguration/Algorithm");
            // Enum.Parse matches the exact enum name here and throws for an unknown name. A
            // missing Algorithm node fails at InnerText.
            EncryptionAlgorithms encryptionAlgorithm = (EncryptionAlgorithms)Enum.Parse(typeof(EncryptionAlgorithms), algorithmNode.InnerText);
            InitCryptoServiceProvider(encryptionAlgorithm);
            
            XmlNode keyNode = doc.SelectSingleNode("/SymmetricAlgorithmConfiguration/Key");
            cryptoServiceProvider.Key = Convert.FromBase64String(keyNode.InnerText);

            XmlNode ivNode = doc.SelectSingleNode("/SymmetricAlgorithmConfiguration/IV");
            // The IV is optional. An empty or absent element leaves the new provider's own IV in
            // place.
            if (ivNode != null && ivNode.InnerText.Length > 0)
                cryptoServiceProvider.IV = Convert.FromBase64String(ivNode.InnerText);

            XmlNode compressionNode = doc.SelectSingleNode("/SymmetricAlgorithmConfiguration/Compression");
            if(compressionNode != null && compressionNode.InnerText.Length > 0)
            {
                try
                {
                    // Any parse failure other than running out of memory is turned into
                    // UnknownCompressionTypeException, with the unrecognised text in the message.
                    compression = (CompressionTypes) Enum.Parse(typeof (CompressionTypes), compressionNode.InnerText);
                }
                catch(OutOfMemoryException)
                {
                    /* do not catch if out of memory */
                    throw;
                }
                catch(Exception)
                {
                    /* seems like a new compression mechanism is used (newer product version) */
                    throw new UnknownCompressionTypeException("An unsupported compression type was specified. Type: " + compressionNode.InnerText);
                }
            }
        }
        
        /// <summary>
        /// Returns the stream itself for None or any unhandled value. For Deflate, the wrapper
        /// leaves the inner stream open when closed so callers can still read its buffer.
        /// </summary>
        private Stream CreateCompressionStream(Stream s, System.IO.Compression.CompressionMode mode)
        {
            switch (compression)
            {
                case CompressionTypes.None:
                    return s;
                case CompressionTypes.Deflate:
                    return new System.IO.Compression.DeflateStream(s, mode, true);
            }
            return s;
        }
    }

    /// <summary>
    /// Holds RSA public keys in the RSAKeyValue XML form, which StringSignatureHelper(string)
    /// recognises and loads.
    /// </summary>
    public static class Keys
    {
        /// <summary>
        /// Company public key.
        /// </summary>
        public static string CompanyPublicKey
        {
            get { return "<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"; }
        }

        /// <summary>
        /// Public key used for verifying devicepack info XML.
        /// Expected usage of private key that matches this public key is by 
        /// a designated, closely controlled server.
        /// </summary>
        public static string DevicePackInfoPublicKey
        {
            get { return "<RSAKeyValue><Modulus>xCx8buWGzDH60QHNzST0QmQVXtjJnIKva+Kq39S2vk1cTrduhIhFdJyRqOHrF1rsvlmunEPaQ1QtoimDrvXpb7wANr3Xlr9VbixuVBp8O+zTfMHElHh7QUAQVhFDoyDgbP3xCWfOu6xx9b/kby0zzIz4zw0gQPCzzUdsNgOFXHM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";}
        }
    }


    /// <summary>
    /// Signs and verifies strings by hashing their UTF-16 bytes with SHA1 and applying RSA PKCS#1
    /// or DSA signatures. The key comes either from random generation or from key XML.
    /// </summary>
    public sealed class StringSignatureHelper
    {
        private AsymmetricAlgorithm algorithmFactory;
        private AsymmetricAlgorithms algorithm;

        /// <summary>
        /// Initializes the asymmetric algorithm instance with a random key.
        /// </summary>
        /// <param name="algorithm"></param>
        public StringSignatureHelper(AsymmetricAlgorithms algorithm)
        {
            InitializeAlgorithmFactory(algorithm);
        }

        /// <summary>
        /// Initializes the asymmetric algorithm instance with the provided key xml.
        /// </summary>
        /// <param name="keyXml">The key to use for the configured encryption algoritm. The provided key's algorithm is automatically detected</param>
        public StringSignatureHelper(string keyXml)
        {
            // The algorithm is chosen by finding the root tag as a substring, with RSA checked
            // first. Any other XML throws before a key is loaded.
            if(keyXml.Contains("<RSAKeyValue>"))
            {
                InitializeAlgorithmFactory(AsymmetricAlgorithms.RSA);
            }
            else if (keyXml.Contains("<DSAKeyValue>"))
            {
                InitializeAlgorithmFactory(AsymmetricAlgorithms.DSA);
            }
            else
            {
                throw new System.NotSupportedException("The asymetric algorithm key xml is not supported.");
            }

            // Public-only XML is enough for VerifySignature. CreateSignatureString and
            // PrivateKeyXml need the private parameters.
            algorithmFactory.FromXmlString(keyXml);
        }

        private void InitializeAlgorithmFactory(AsymmetricAlgorithms algorithm)
        {
            switch(algorithm)
            {
                case AsymmetricAlgorithms.RSA:
                    algorithmFactory = AsymmetricAlgorithm.Create("RSA");
                    break;
                case AsymmetricAlgorithms.DSA:
                    algorithmFactory = AsymmetricAlgorithm.Create("DSA");
                    break;
                default:
                    throw new NotSupportedException("The specified algorithm is not supported");
            }

            // Recorded only after a provider was created. CreateFormatter and CreateDeformatter
            // switch on this value.
            this.algorithm = algorithm;
        }

        public string PrivateKeyXml
        {
            // Passing true includes the private parameters, so this throws when only a public key
            // was loaded.
            get { return algorithmFactory.ToXmlString(true); }
        }

        public string PublicKeyXml
        {
            get { return algorithmFactory.ToXmlString(false); }
        }

        private AsymmetricSignatureFormatter CreateFormatter()
        {
            switch (algorithm)
            {
                case AsymmetricAlgorithms.RSA:
                    return new RSAPKCS1SignatureFormatter(algorithmFactory);
                case AsymmetricAlgorithms.DSA:
                    return new DSASignatureFormatter(algorithmFactory);
            }            
            throw new NotSupportedException("The algorithm is not supported.");
        }

        private AsymmetricSignatureDeformatter CreateDeformatter()
        {
            switch (algorithm)
            {
                case AsymmetricAlgorithms.RSA:
                    return new RSAPKCS1SignatureDeformatter(algorithmFactory);
                case AsymmetricAlgorithms.DSA:
                    return new DSASignatureDeformatter(algorithmFactory);
            }
            throw new NotSupportedException("The algorithm is not supported.");
        }

        public string CreateSignatureString(string data)
        {
            //Create the signature
            var hash = CreateHash(data);
            var formatter = CreateFormatter();
            // The hash name must match CreateHash, which always produces a 20-byte SHA1 digest.
            formatter.SetHashAlgorithm("SHA1");
            byte[] signature = formatter.CreateSignature(hash);
            //Signature transmitted as a string of base64 encoded bytes
            return Convert.ToBase64String(signature);
        }

        public bool VerifySignature(string data, string signatureString)
        {
            var hash = CreateHash(data);
            // Invalid Base64 throws FormatException instead of returning false.
            byte[] signatureBytes = Convert.FromBase64String(signatureString);
            var deformatter = CreateDeformatter();
            deformatter.SetHashAlgorithm("SHA1");
            // Returns false when the signature does not match the hash under the loaded public
            // key.
            return deformatter.VerifySignature(hash, signatureBytes);
        }

        private byte[] CreateHash(string data)
        {
            using (var sha = new SHA1Managed())
            {
                // UTF-16 bytes are hashed, so signer and verifier must hash
                // character-for-character identical strings.
                byte[] dataBytes = UnicodeEncoding.Unicode.GetBytes(data);
                byte[] hash = sha.ComputeHash(dataBytes);
                return hash;
            }
        }
    }
}
