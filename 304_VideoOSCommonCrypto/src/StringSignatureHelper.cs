/*
 * Signs strings and verifies their signatures with one RSA or DSA key, either generated fresh or
 * loaded from key XML. Signing and verifying both hash the UTF-16 bytes of the string with SHA-1.
 * The hash then goes to a PKCS#1 formatter for RSA or to the DSA formatter, chosen from the
 * algorithm field set at construction. Signatures are passed in and out as Base64 strings.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Common.Crypto
{
    /// <summary>
    /// This class provides methods to generate and verify string signatures.
    /// </summary>
    public sealed class StringSignatureHelper
    {
        /// <summary>
        /// Holds the key: the RSA or DSA object from Create, which the string constructor then
        /// loads from XML.
        /// </summary>
        private AsymmetricAlgorithm algorithmFactory;
        /// <summary>
        /// Always RSA or DSA after construction, because InitializeAlgorithmFactory throws on any
        /// other value before setting it.
        /// </summary>
        private AsymmetricAlgorithms algorithm;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringSignatureHelper"/> class that generates a new private/public key and can create/verify signatures.
        /// </summary>
        /// <param name="algorithm">The algorithm of the created asymmetric key.</param>
        public StringSignatureHelper(AsymmetricAlgorithms algorithm)
        {
            InitializeAlgorithmFactory(algorithm);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringSignatureHelper"/> class that can be used to create/verify signatures based on the key xml.
        /// </summary>
        /// <param name="keyXml">The key in xml format.</param>
        /// <exception cref="System.NotSupportedException">Thrown if the key is not RSA or DSA format.</exception>
        /// <exception cref="System.ArgumentException">Thrown if the public key is sent and tries to create a signature or otherwise
        /// if the private key is not sent and tries to verify the signature.
        /// </exception>
        public StringSignatureHelper(string keyXml)
        {
            // The key type is chosen by substring, with RSA checked first, so XML containing both
            // root names is treated as RSA; a null keyXml throws NullReferenceException here.
            if (keyXml.Contains("<RSAKeyValue>"))
            {
                InitializeAlgorithmFactory(AsymmetricAlgorithms.RSA);
            }
            else if (keyXml.Contains("<DSAKeyValue>"))
            {
                InitializeAlgorithmFactory(AsymmetricAlgorithms.DSA);
            }
            else
            {
                throw new NotSupportedException("The asymmetric algorithm key xml is not supported.");
            }

            // Replaces the generated key with the XML key, which may hold only public parameters;
            // those suffice for verifying but not for signing.
            this.algorithmFactory.FromXmlString(keyXml);
        }

        private void InitializeAlgorithmFactory(AsymmetricAlgorithms algorithm)
        {
            switch (algorithm)
            {
                case AsymmetricAlgorithms.RSA:
                    this.algorithmFactory = RSA.Create();
                    break;
                case AsymmetricAlgorithms.DSA:
                    this.algorithmFactory = DSA.Create();
                    break;
                default:
                    throw new NotSupportedException("The specified algorithm is not supported");
            }
            // Set only after the factory was created, so a failed call leaves both fields
            // unchanged.
            this.algorithm = algorithm;
        }

        /// <summary>
        /// Gets the private key xml string.
        /// </summary>
        public string PrivateKeyXml
        {
            get
            {
                // Passing true includes the private parameters, so this fails when the key was
                // loaded from public-only XML.
                return this.algorithmFactory.ToXmlString(true);
            }
        }

        /// <summary>
        /// Gets the public key xml string.
        /// </summary>
        public string PublicKeyXml
        {
            get
            {
                return this.algorithmFactory.ToXmlString(false);
            }
        }

        private AsymmetricSignatureFormatter CreateFormatter()
        {
            switch (this.algorithm)
            {
                case AsymmetricAlgorithms.RSA:
                    return new RSAPKCS1SignatureFormatter(this.algorithmFactory);
                case AsymmetricAlgorithms.DSA:
                    return new DSASignatureFormatter(this.algorithmFactory);
                default:
                    throw new NotSupportedException("The algorithm is not supported.");
            }
        }

        private AsymmetricSignatureDeformatter CreateDeformatter()
        {
            switch (this.algorithm)
            {
                case AsymmetricAlgorithms.RSA:
                    return new RSAPKCS1SignatureDeformatter(this.algorithmFactory);
                case AsymmetricAlgorithms.DSA:
                    return new DSASignatureDeformatter(this.algorithmFactory);
                default:
                    throw new NotSupportedException("The algorithm is not supported.");
            }
        }

        /// <summary>
        /// Creates a signature based on the input data and returns the signature as a Base64 string.
        /// </summary>
        /// <param name="data">The input string that should be signed.</param>
        /// <returns>The signature of the sent data.</returns>
        public string CreateSignatureString(string data)
        {
            byte[] hashBytes = CreateHash(data);

            AsymmetricSignatureFormatter formatter = CreateFormatter();
            // The name has to agree with the SHA-1 hash that CreateHash produces and with the name
            // VerifySignature sets.
            formatter.SetHashAlgorithm("SHA1");

            byte[] signature = formatter.CreateSignature(hashBytes);

            // For example, a 1024-bit RSA key gives a 128-byte signature, which Base64 encodes as
            // 172 characters.
            return Convert.ToBase64String(signature);
        }

        /// <summary>
        /// Verify the signature of the input data which is included in the input string as a base64 string.
        /// </summary>
        /// <param name="data">The input data that is signed and should be verified.</param>
        /// <param name="signatureString">The base64 encoded signature string.</param>
        /// <returns>A value indicating whether the signature is verified.</returns>
        public bool VerifySignature(string data, string signatureString)
        {
            byte[] hashBytes = CreateHash(data);
            // Invalid Base64 throws FormatException instead of returning false.
            byte[] signature = Convert.FromBase64String(signatureString);

            AsymmetricSignatureDeformatter deformatter = CreateDeformatter();
            deformatter.SetHashAlgorithm("SHA1");

            // Returns false when the signature does not match; only the hash is compared, so any
            // string with the same UTF-16 bytes verifies.
            return deformatter.VerifySignature(hashBytes, signature);
        }

        private byte[] CreateHash(string data)
        {
            SHA1 sha1 = SHA1.Create();
            // Encoding.Unicode is UTF-16 little-endian, so "ab" becomes 4 bytes (61 00 62 00), and
            // SHA-1 always gives a 20-byte hash.
            byte[] dataBytes = Encoding.Unicode.GetBytes(data);
            return sha1.ComputeHash(dataBytes);
        }
    }
}
