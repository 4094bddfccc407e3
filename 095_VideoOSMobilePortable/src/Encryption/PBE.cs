using System;
using System.Security.Cryptography;
using System.Text;

namespace VideoOS.Mobile.Portable.Encryption
{
	/// <summary>
	/// Encrypts and decrypts text with AES-256 (CBC, PKCS7), taking the IV from the first 16 and
	/// the key from the next 32 of the given key bytes. The AES itself comes from the platform
	/// through AesCrypterFactory.
	/// </summary>
	public class PBE
	{
		private const int KeySize = 32;
		private const int IvSize = 16;

		/// <summary>
		/// Number of key bytes the constructor needs: IV and key.
		/// </summary>
		public const int KeyBytesSize = KeySize + IvSize;

		/// <summary>
		/// Set by the platform before any value is encrypted or decrypted.
		/// </summary>
		public static IAesCrypterFactory AesCrypterFactory { get; set; }

		private readonly byte[] _iv = new byte[IvSize];
		private readonly byte[] _key = new byte[KeySize];

		public PBE(byte[] keyBytes)
		{
			if (keyBytes.Length < KeyBytesSize)
				throw new CryptographicException("Invalid keyBytes size!");
			Array.Copy(keyBytes, 0, _iv, 0, IvSize);
			Array.Copy(keyBytes, IvSize, _key, 0, KeySize);
		}

		/// <summary>
		/// Returns the Base64 text of the encrypted UTF-8 bytes.
		/// </summary>
		public string GetEncryptedValue(string inputValue)
		{
			var crypter = AesCrypterFactory.CreateCrypter(_key, _iv);
			return Convert.ToBase64String(crypter.Encrypt(Encoding.UTF8.GetBytes(inputValue)));
		}

		/// <summary>
		/// Takes the Base64 text GetEncryptedValue gives and returns the original text.
		/// </summary>
		public string GetDecryptedValue(string inputValue)
		{
			var crypter = AesCrypterFactory.CreateCrypter(_key, _iv);
			return Encoding.UTF8.GetString(crypter.Decrypt(Convert.FromBase64String(inputValue)));
		}
	}
}
