/*
 * Encrypts a string to bytes and back with one .NET symmetric provider, optionally
 * Deflate-compressing the UTF-16 text before encryption and inflating it after decryption. The
 * provider, its key and IV, the algorithm value and the compression setting are shared instance
 * state. The encrypt overloads that return an IV replace the provider's IV, and the decrypt
 * overloads that take one overwrite it, so later calls without an IV use whatever was set last.
 * The provider is built from an enum or from configuration XML. The Create and Get methods write
 * that XML and InitFromSymmetricAlgorithmConfigurationXml reads it; keys can also move through a
 * separate SecretKey XML.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Security.Cryptography;
using VideoOS.Common.Crypto;

namespace VideoOS.Common.XPEUtilities.Cryptography
{
	public sealed class EncryptionHelper
	{
		/// <summary>
		/// Set together with cryptoServiceProvider by InitCryptoServiceProvider. The public setter
		/// changes only this field, not the provider, and this value is what the configuration XML
		/// records.
		/// </summary>
		private EncryptionAlgorithms encryptionAlgorithm;
		private SymmetricAlgorithm cryptoServiceProvider;
		/// <summary>
		/// None unless configuration XML or the Compression setter changes it; the encrypting and
		/// decrypting instances must agree on it.
		/// </summary>
		private CompressionTypes compression = CompressionTypes.None;

		public EncryptionHelper(EncryptionAlgorithms encryptionAlgorithm)
		{
			InitCryptoServiceProvider(encryptionAlgorithm);
		}

		public EncryptionHelper(string symmetricAlgorithmConfigurationXml)
		{
			InitFromSymmetricAlgorithmConfigurationXml(symmetricAlgorithmConfigurationXml);
		}

		/// <summary>
		/// Replaces the provider with a new instance of the chosen algorithm; that instance brings
		/// its own random key and IV, which the XML-based setup then overwrites. Values outside the
		/// four cases, such as (EncryptionAlgorithms)0, throw NotSupportedException.
		/// </summary>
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
					cryptoServiceProvider = new TripleDESCryptoServiceProvider();
					break;
				default:
					throw new NotSupportedException("The specified encryption algorithm is not supported");
			}
		}


		public EncryptionAlgorithms EncryptionAlgorithm
		{
			[DebuggerStepThrough]
			get { return encryptionAlgorithm; }
			[DebuggerStepThrough]
			set { encryptionAlgorithm = value; }
		}

		public SymmetricAlgorithm CryptoServiceProvider
		{
			[DebuggerStepThrough]
			get { return cryptoServiceProvider; }
			[DebuggerStepThrough]
			set { cryptoServiceProvider = value; }
		}

		public CompressionTypes Compression
		{
			[DebuggerStepThrough]
			get { return compression; }
			[DebuggerStepThrough]
			set { compression = value; }
		}

		/// <summary>
		/// Same as the byte[] overload, with the new IV returned as Base64 so it can be stored
		/// beside the ciphertext.
		/// </summary>
		public byte[] EncryptStringData(string inputDataString, out string encryptionIV)
		{
			byte[] iv;
			byte[] encrypted = EncryptStringData(inputDataString, out iv);
			encryptionIV = Convert.ToBase64String(iv);
			return encrypted;
		}

		public byte[] EncryptStringData(string inputDataString, out byte[] encryptionIV)
		{
			// Create a new IV
			cryptoServiceProvider.GenerateIV();
			// GenerateIV replaced the provider's IV, so this IV also applies to later calls that
			// take none.
			encryptionIV = cryptoServiceProvider.IV;

			return EncryptStringData(inputDataString);
		}

		/// <summary>
		/// Text is encoded as UTF-16 (two bytes per char), optionally deflated, then encrypted with
		/// the provider's current key and IV. The cipher pads the last block: with RC2's 8-byte
		/// blocks, an uncompressed 3-char string (6 bytes) gives 8 bytes of ciphertext and a 4-char
		/// string (8 bytes) gives 16.
		/// </summary>
		public byte[] EncryptStringData(string inputDataString)
		{
			// Create Encryptor
			ICryptoTransform encrypter = cryptoServiceProvider.CreateEncryptor();

			// Create stream from input data
			MemoryStream compressedDataStream;
			if (compression == CompressionTypes.None)
			{
				byte[] inputData = Encoding.Unicode.GetBytes(inputDataString);
				compressedDataStream = new MemoryStream(inputData);
			}
			else
			{
				compressedDataStream = new MemoryStream();
				byte[] inputData = Encoding.Unicode.GetBytes(inputDataString);
				// The deflate stream leaves compressedDataStream open. Closing the deflate stream
				// is what writes the final compressed block, so it must happen before the data is
				// read below.
				Stream compressor = CreateCompressionStream(compressedDataStream, System.IO.Compression.CompressionMode.Compress);
				compressor.Write(inputData, 0, inputData.Length);
				compressor.Flush();
				compressor.Close();
			}

			using (MemoryStream resultStream = new MemoryStream())
			{
				using (CryptoStream csEncrypted = new CryptoStream(resultStream, encrypter, CryptoStreamMode.Write))
				{
					csEncrypted.Write(compressedDataStream.ToArray(), 0, (int)compressedDataStream.Length);
					// FlushFinalBlock emits the padded last block; without it the trailing bytes
					// would be missing from resultStream.
					csEncrypted.FlushFinalBlock();
					csEncrypted.Close();
					// ToArray still works after the CryptoStream has closed the underlying
					// MemoryStream.
					return resultStream.ToArray();
				}
			}
		}

		/// <summary>
		/// Inverse of the Base64 EncryptStringData overload; the given IV stays on the provider
		/// after the call.
		/// </summary>
		public string DecryptStringData(byte[] encrypted, string encryptionIV)
		{
			cryptoServiceProvider.IV = Convert.FromBase64String(encryptionIV);
			return DecryptStringData(encrypted);
		}

		public string DecryptStringData(byte[] encrypted, byte[] encryptionIV)
		{
			cryptoServiceProvider.IV = encryptionIV;
			return DecryptStringData(encrypted);
		}

		/// <summary>
		/// Decrypts with the provider's current key and IV, reading in 64 KiB chunks until the
		/// CryptoStream reports the end. It then inflates the data if compression is set and
		/// decodes it as UTF-16. The IV and compression setting must match those used to encrypt.
		/// </summary>
		public string DecryptStringData(byte[] encrypted)
		{
			// Create Decryptor
			ICryptoTransform decrypter = cryptoServiceProvider.CreateDecryptor();
			using (MemoryStream msDecrypted = new MemoryStream(encrypted))
			{
				using (CryptoStream csDecrypted = new CryptoStream(msDecrypted, decrypter, CryptoStreamMode.Read))
				{
					byte[] buffer = new byte[65536];
					MemoryStream ms;
					int n;

					ms = new MemoryStream();
					while ((n = csDecrypted.Read(buffer, 0, buffer.Length)) > 0)
					{
						ms.Write(buffer, 0, n);
					}

					if (compression != CompressionTypes.None)
					{
						ms.Position = 0;
						// The decompressor keeps its reference to the decrypted stream, so ms can
						// be rebound to a fresh buffer for the inflated output.
						using (Stream decompressor = CreateCompressionStream(ms, System.IO.Compression.CompressionMode.Decompress))
						{
							ms = new MemoryStream();
							while ((n = decompressor.Read(buffer, 0, buffer.Length)) > 0)
							{
								ms.Write(buffer, 0, n);
							}
							decompressor.Close();
						}
					}
					return Encoding.Unicode.GetString(ms.ToArray(), 0, (int)ms.Length);
				}
			}
		}

		/// <summary>
		/// Writes the current Key and IV as Base64 under a SecretKey root with no XML declaration;
		/// SetSecretKeyFromXml reads the same shape.
		/// </summary>
		public string GetSecretKeyAsXml()
		{
			StringWriter resultWriter = new StringWriter();
			XmlTextWriter xmlWriter = new XmlTextWriter(resultWriter);
			xmlWriter.Formatting = Formatting.None;
			xmlWriter.WriteStartElement("SecretKey");
			xmlWriter.WriteElementString("Key", Convert.ToBase64String(cryptoServiceProvider.Key));
			xmlWriter.WriteElementString("IV", Convert.ToBase64String(cryptoServiceProvider.IV));
			xmlWriter.WriteEndElement();
			xmlWriter.Close();
			return resultWriter.ToString().Substring(resultWriter.Encoding.GetPreamble().Length);
		}

		/// <summary>
		/// Both Key and IV elements must exist, or a NullReferenceException follows. A key length
		/// the algorithm does not accept makes the provider throw.
		/// </summary>
		public void SetSecretKeyFromXml(string secretKeyXml)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(secretKeyXml);
			XmlNode keyNode = xmlDoc.SelectSingleNode("/SecretKey/Key");
			cryptoServiceProvider.Key = Convert.FromBase64String(keyNode.InnerText);
			XmlNode ivNode = xmlDoc.SelectSingleNode("/SecretKey/IV");
			cryptoServiceProvider.IV = Convert.FromBase64String(ivNode.InnerText);
		}

		/// <summary>
		/// Static form of GetSymmetricAlgorithmConfigurationXml(true) for a key and IV the caller
		/// supplies. Enum values are written by name so that
		/// InitFromSymmetricAlgorithmConfigurationXml can parse them back.
		/// </summary>
		public static string CreateSymmetricAlgorithmConfigurationXml(EncryptionAlgorithms encryptionAlgorithm, byte[] key, byte[] iv,
																	  CompressionTypes compression)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter xw = new XmlTextWriter(new StringWriter(sb));
			xw.Formatting = Formatting.Indented;
			xw.WriteStartDocument();
			xw.WriteStartElement("SymmetricAlgorithmConfiguration");
			xw.WriteElementString("Algorithm", encryptionAlgorithm.ToString());
			xw.WriteElementString("Key", Convert.ToBase64String(key));
			xw.WriteElementString("IV", Convert.ToBase64String(iv));
			xw.WriteElementString("Compression", compression.ToString());
			xw.WriteEndElement();
			xw.WriteEndDocument();
			xw.Close();
			return sb.ToString();
		}

		public string GetSymmetricAlgorithmConfigurationXml()
		{
			// The IV is left out by default, so an instance built from this XML keeps its own
			// random IV and decryption needs the IV passed explicitly.
			return GetSymmetricAlgorithmConfigurationXml(false);
		}

		public string GetSymmetricAlgorithmConfigurationXml(bool includeIV)
		{
			StringBuilder sb = new StringBuilder();
			XmlTextWriter xw = new XmlTextWriter(new StringWriter(sb));
			xw.Formatting = Formatting.Indented;
			xw.WriteStartDocument();
			xw.WriteStartElement("SymmetricAlgorithmConfiguration");
			xw.WriteElementString("Algorithm", encryptionAlgorithm.ToString());
			xw.WriteElementString("Key", Convert.ToBase64String(cryptoServiceProvider.Key));
			if (includeIV)
			{
				xw.WriteElementString("IV", Convert.ToBase64String(cryptoServiceProvider.IV));
			}
			xw.WriteElementString("Compression", compression.ToString());
			xw.WriteEndElement();
			xw.WriteEndDocument();
			xw.Close();
			return sb.ToString();
		}

		/// <summary>
		/// The provider must be created before Key and IV are assigned, because they are set on
		/// that instance. Algorithm and Key are required; IV and Compression may be absent or
		/// empty. Enum.Parse also accepts numbers: Algorithm '2' selects RC2, while '9' parses and
		/// then fails in InitCryptoServiceProvider with NotSupportedException.
		/// </summary>
		private void InitFromSymmetricAlgorithmConfigurationXml(string symmetricAlgorithmConfigurationXml)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(symmetricAlgorithmConfigurationXml);
			XmlNode algorithmNode = xmlDoc.SelectSingleNode("/SymmetricAlgorithmConfiguration/Algorithm");
			EncryptionAlgorithms encryptionAlgorithm = (EncryptionAlgorithms)Enum.Parse(typeof(EncryptionAlgorithms), algorithmNode.InnerText);
			InitCryptoServiceProvider(encryptionAlgorithm);
			XmlNode keyNode = xmlDoc.SelectSingleNode("/SymmetricAlgorithmConfiguration/Key");
			cryptoServiceProvider.Key = Convert.FromBase64String(keyNode.InnerText);
			XmlNode ivNode = xmlDoc.SelectSingleNode("/SymmetricAlgorithmConfiguration/IV");
			if (ivNode != null && ivNode.InnerText.Length > 0)
			{
				cryptoServiceProvider.IV = Convert.FromBase64String(ivNode.InnerText);
			}
			XmlNode compressionNode = xmlDoc.SelectSingleNode("/SymmetricAlgorithmConfiguration/Compression");
			if (compressionNode != null && compressionNode.InnerText.Length > 0)
			{
				try
				{
					// A name that matches no CompressionTypes value makes Enum.Parse throw, and
					// that exception is rethrown as UnknownCompressionTypeException with the
					// offending text.
					compression = (CompressionTypes)Enum.Parse(typeof(CompressionTypes), compressionNode.InnerText);
				}
				catch (Exception)
				{
					throw new UnknownCompressionTypeException("An unsupported compression type was specified. Type: " + compressionNode.InnerText);
				}
			}
		}

		/// <summary>
		/// DeflateStream is opened with leaveOpen true, so closing it leaves the wrapped
		/// MemoryStream usable. None and any unlisted value return the given stream itself.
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
}
