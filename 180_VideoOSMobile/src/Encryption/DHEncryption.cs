/*
 * Performs a Diffie-Hellman key agreement and uses the shared secret for AES string encryption.
 * DHEncryption either creates a key pair through DHKeyGenerator or restores one, and exchanges
 * public keys as Base64 of BigInteger bytes. GenerateSecretKey combines the peer's public key with
 * the local private key and stretches the result to 48 bytes for PBE. PBE splits those bytes into
 * a 16-byte IV and a 32-byte key and runs CBC/PKCS7 AES, carrying ciphertext as Base64.
 * GenerateSecretKey must run before Encrypt or Decrypt, because _pbe stays null until then.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using System.Numerics;

namespace VideoOS.Mobile.Encryption
{
	public class DHEncryption
	{
		readonly DHKeyGenerator _keygen = new DHKeyGenerator();
		readonly DHKeyPair _keypair;
		private PBE _pbe;

		public DHEncryption()
		{
			_keygen.Initialize();
			_keypair = _keygen.GenerateKeyPair();
		}

		public DHEncryption(string publicKey, string privateKey)
		{
			_keygen.Initialize();
			// The DHKeyPair constructor takes the private key first, so the two strings are passed
			// in the reverse order of this constructor's parameters.
			_keypair = new DHKeyPair(new BigInteger(Convert.FromBase64String(privateKey)), new BigInteger(Convert.FromBase64String(publicKey)));
		}

		public string GetPublicKey()
		{
			// ToByteArray gives little-endian two's complement bytes, which is the same layout the
			// BigInteger(byte[]) constructor reads when keys are restored.
			return Convert.ToBase64String(_keypair.GetPublicKey().ToByteArray());
		}

		public string GetPrivateKey()
		{
			return Convert.ToBase64String(_keypair.GetPrivateKey().ToByteArray());
		}

		public void GenerateSecretKey(string publicKey)
		{
			// The peer key is decoded with the same little-endian two's complement layout that
			// GetPublicKey produces.
			var message = new BigInteger(Convert.FromBase64String(publicKey));
			_pbe = new PBE(_keygen.GetSecretKeyBytes(PBE.KEYBYTES_SIZE, message, _keypair.GetPrivateKey()));
		}

		public string Encrypt(string text)
		{
			return _pbe.GetEncryptedValue(text);
		}

		public string Decrypt(string text)
		{
			return _pbe.GetDecryptedValue(text);
		}
	}

	internal class DHKeyGenerator
	{
		/// <summary>
		/// The bytes are little-endian two's complement, as BigInteger(byte[]) expects. The
		/// trailing zero byte keeps the value positive, because the byte before it has its high bit
		/// set.
		/// </summary>
		private static readonly byte[] Skip1024ModulusBytes =
		{
			0xC7, 0x78,
			0x2F, 0xE9, 0x55, 0xC3, 0x5E, 0xA2, 0xAB, 0xBA, 0x26, 0x19, 0x22, 0x4B, 0x89, 0xBD, 0x7C, 0x9C, 0x9F,
			0x41, 0x5D, 0xA4, 0x66, 0x3D, 0x8, 0xD3, 0x46, 0x2, 0x9B, 0x50, 0xA, 0xD0, 0xAB, 0x9F, 0x96, 0xD9, 0xC,
			0x95, 0xCA, 0x7A, 0x29, 0x7, 0xC8, 0x19, 0x3, 0xC4, 0x86, 0xD6, 0x72, 0xA, 0xA7, 0x84, 0x7C, 0x8D, 0x11,
			0x18, 0x40, 0x29, 0xB1, 0xE1, 0x3C, 0xFF, 0x2A, 0xB5, 0x2C, 0x21, 0x33, 0xDE, 0x6C, 0x18, 0x1D, 0xA3, 0x43,
			0x57, 0x17, 0x7C, 0xFD, 0x34, 0xD3, 0x38, 0x5D, 0xB8, 0x8C, 0x55, 0xBB, 0x8E, 0x8D, 0x18, 0x5B, 0xA5, 0xF0,
			0x43, 0xC0, 0x23, 0xC9, 0xF3, 0xF6, 0x8E, 0x2D, 0x5B, 0x7C, 0x1C, 0xB3, 0x88, 0x7C, 0xF, 0x1D, 0x45, 0xD,
			0x38, 0x6C, 0x33, 0x6B, 0x36, 0x7, 0x91, 0xE4, 0x9D, 0xB4, 0x20, 0xCD, 0xDB, 0x49, 0x4E, 0x58, 0xFD, 0x88,
			0xF4, 0x0
		};

		private static readonly BigInteger Skip1024Modulus = new BigInteger(Skip1024ModulusBytes);
		private static readonly BigInteger Skip1024Base = new BigInteger(2);

		private BigInteger P;
		private BigInteger G;

		public void Initialize()
		{
			P = Skip1024Modulus;
			G = Skip1024Base;
		}

		/// <summary>
		/// Replaces the modulus and base. p is read as little-endian two's complement bytes.
		/// </summary>
		public void Initialize(byte[] p, int g)
		{
			P = new BigInteger(p);
			G = new BigInteger(g);
		}

		// http://stackoverflow.com/questions/7061619/handling-negative-numbers-in-c-sharp-version-4-0
		// http://msdn.microsoft.com/en-us/library/system.numerics.biginteger%28v=vs.110%29.aspx
		public DHKeyPair GenerateKeyPair()
		{
			// The private exponent comes from 20 random bytes, about 160 bits. A negative value is
			// negated so that ModPow gets a non-negative exponent.
			var random = new RNGCryptoServiceProvider();
			var b = new byte[20];
			random.GetBytes(b); 
			var bigInteger = new BigInteger(b);
			if (bigInteger.Sign == -1)
				bigInteger = BigInteger.Negate(bigInteger);
			// The public key is G raised to the private exponent, mod P.
			var y = BigInteger.ModPow(G, bigInteger, P);
			return new DHKeyPair(bigInteger, y);
		}

		protected BigInteger GenerateSecretKey(BigInteger publicKey, BigInteger privateKey)
		{
			// Each side computes peerPublic^ownPrivate mod P. Both get the same value because
			// (G^a)^b equals (G^b)^a mod P.
			var result = BigInteger.ModPow(publicKey, privateKey, P);
			return result;
		}

		// http://stackoverflow.com/questions/4844967/biginteger-tobytearray-or-how-convert-biginteger-to-byte
		// http://msdn.microsoft.com/en-us/library/system.numerics.biginteger.tobytearray%28v=vs.110%29.aspx
		public byte[] GetSecretKeyBytes(int keysize, BigInteger publicKey, BigInteger privateKey)
		{
			var keybytes = GenerateSecretKey(publicKey, privateKey).ToByteArray();
			var keybytesSize = keybytes.Length;
			var returnBytes = new byte[keysize];
			int i;
			var n = 0;
			// The secret's bytes are repeated cyclically to fill keysize. For example, a 3-byte
			// secret {a,b,c} with keysize 5 gives {a,b,c,a,b}. A secret longer than keysize keeps
			// only its first keysize bytes.
			for (i = 0; i < keysize; i++)
			{
				returnBytes[i] = keybytes[n++];
				if (n >= keybytesSize)
					n = 0;
			}
			return returnBytes;
		}
	}

	internal class DHKeyPair
	{
		private readonly BigInteger _x;  // private key
		private readonly BigInteger _y;  // public key

		public DHKeyPair(BigInteger privateKey, BigInteger publicKey)
		{
			_x = privateKey;
			_y = publicKey;
		}

		public BigInteger GetPrivateKey()
		{
			return _x;
		}

		public BigInteger GetPublicKey()
		{
			return _y;
		}
	}

	public class PBE
	{
		private static readonly int KEY_SIZE = 32;
		private static readonly int IV_SIZE = 16;

		/// <summary>
		/// Evaluates to 48: 32 key bytes plus 16 IV bytes.
		/// </summary>
		public static readonly int KEYBYTES_SIZE = KEY_SIZE + IV_SIZE;

		private byte[] IV = new byte[IV_SIZE];
		private byte[] Key = new byte[KEY_SIZE];

		public PBE(byte[] keyBytes)
		{
			// Longer input is accepted, and any bytes past the first 48 are ignored.
			if (keyBytes.Length < KEYBYTES_SIZE)
				throw new CryptographicException("Invalid keyBytes size!");
			// The first 16 bytes become the IV and the next 32 become the key.
			Array.Copy(keyBytes, 0, IV, 0, IV_SIZE);
			Array.Copy(keyBytes, IV_SIZE, Key, 0, KEY_SIZE);
		}

		public string GetEncryptedValue(string inputValue)
		{
			var aesCryptoService = GetCryptoProvider();
			var stream2 = new MemoryStream();
			var cryptoStream = new CryptoStream(stream2, aesCryptoService.CreateEncryptor(), CryptoStreamMode.Write);
			// The text is UTF-8 encoded. FlushFinalBlock adds PKCS7 padding, so output rounds up
			// to whole 16-byte blocks: 5 bytes become 16, and 16 bytes become 32.
			var bytes = new UTF8Encoding().GetBytes(inputValue);
			cryptoStream.Write(bytes, 0, bytes.Length);
			cryptoStream.FlushFinalBlock();
			var array = stream2.ToArray();
			cryptoStream.Close();
			stream2.Close();
			return Convert.ToBase64String(array);
		}

		public string GetDecryptedValue(string inputValue)
		{
			var aesCryptoService = GetCryptoProvider();
			// The input must be Base64 of data encrypted with the same key and IV. FlushFinalBlock
			// removes the padding and throws CryptographicException when the padding is invalid.
			var bytes = Convert.FromBase64String(inputValue);
			var stream2 = new MemoryStream();
			var cryptoStream = new CryptoStream(stream2, aesCryptoService.CreateDecryptor(), CryptoStreamMode.Write);
			cryptoStream.Write(bytes, 0, bytes.Length);
			cryptoStream.FlushFinalBlock();
			cryptoStream.Close();
			return new UTF8Encoding().GetString(stream2.ToArray());
		}

		private AesCryptoServiceProvider GetCryptoProvider()
		{
			// A new provider is built on every call from the fixed key and IV, so every value one
			// instance encrypts uses the same IV.
			return new AesCryptoServiceProvider
			{
				Padding = PaddingMode.PKCS7,
				Mode = CipherMode.CBC,
				KeySize = 8 * KEY_SIZE,
				IV = IV,
				Key = Key
			};
		}
	}
}
