using System;
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.Encryption
{
	/// <summary>
	/// Diffie-Hellman key agreement over the 1024-bit SKIP group; the agreed secret keys a PBE
	/// that encrypts the command texts of a connection. The big-number arithmetic, random source
	/// and AES come from the platform (BigInteger.Factory, RandomGeneratorFactory,
	/// PBE.AesCrypterFactory).
	/// </summary>
	public class DHEncryption
	{
		private readonly DHKeyGenerator _keygen = new DHKeyGenerator();
		private readonly DHKeyPair _keypair;
		private PBE _pbe;

		public DHEncryption()
		{
			_keygen.Initialize();
			_keypair = _keygen.GenerateKeyPair();
		}

		/// <summary>
		/// A new key pair for the padding and prime length that the client announces in Connect.
		/// The key exchange knows the 1024-bit prime only, and the platform's AES crypter pads
		/// with PKCS7.
		/// </summary>
		public DHEncryption(VideoChannel.Params.EncodingPadding padding, VideoChannel.Params.PrimeLength primeLength)
			: this()
		{
			if (padding != VideoChannel.Params.EncodingPadding.Pkcs7 || primeLength != VideoChannel.Params.PrimeLength.Prime1024)
				throw new NotSupportedException("Only PKCS7 padding with a 1024-bit prime is supported.");
		}

		/// <summary>
		/// Own public key, Base64 of its little-endian bytes, to be sent to the other side.
		/// </summary>
		public string GetPublicKey()
		{
			return Convert.ToBase64String(_keypair.GetPublicKey().ToByteArray());
		}

		/// <summary>
		/// Agrees the secret with the other side's public key; Encrypt and Decrypt work after this.
		/// </summary>
		public void GenerateSecretKey(string publicKey)
		{
			var message = new BigInteger(Convert.FromBase64String(publicKey));
			_otherPublicKey = message;
			_pbe = new PBE(_keygen.GetSecretKeyBytes(PBE.KeyBytesSize, message, _keypair.GetPrivateKey()));
		}

		private BigInteger _otherPublicKey;

		/// <summary>
		/// The whole shared secret of the key exchange (GenerateSecretKey must have run), of which
		/// the AES key and IV use the first bytes.
		/// </summary>
		public byte[] GetSecretKeyFull()
		{
			return BigInteger.ModPow(_otherPublicKey, _keypair.GetPrivateKey(), _keygen.Modulus).ToByteArray();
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
		// The SKIP 1024-bit prime, little-endian with a trailing zero byte so that it reads positive.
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

		private BigInteger _p;
		private BigInteger _g;

		public BigInteger Modulus => _p;

		/// <summary>
		/// Built here rather than statically, because BigInteger needs the platform factory.
		/// </summary>
		public void Initialize()
		{
			_p = new BigInteger(Skip1024ModulusBytes);
			_g = new BigInteger(2);
		}

		public DHKeyPair GenerateKeyPair()
		{
			var b = new byte[20];
			RandomGeneratorFactory.Instance.CreateGenerator().GetBytes(b);
			var privateKey = new BigInteger(b);
			if (privateKey.Sign == -1)
				privateKey = BigInteger.Negate(privateKey);
			var publicKey = BigInteger.ModPow(_g, privateKey, _p);
			return new DHKeyPair(privateKey, publicKey);
		}

		/// <summary>
		/// The shared secret's bytes, repeated as needed to fill keysize bytes.
		/// </summary>
		public byte[] GetSecretKeyBytes(int keysize, BigInteger publicKey, BigInteger privateKey)
		{
			var keybytes = BigInteger.ModPow(publicKey, privateKey, _p).ToByteArray();
			var returnBytes = new byte[keysize];
			for (int i = 0, n = 0; i < keysize; i++)
			{
				returnBytes[i] = keybytes[n++];
				if (n >= keybytes.Length)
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
}
