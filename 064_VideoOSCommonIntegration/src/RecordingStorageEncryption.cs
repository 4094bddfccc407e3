/*
 * Encrypts and decrypts strings holding recording storage information for transfer, with
 * ciphertext carried as Base64 text. Every call builds a fresh EncryptionHelper from one embedded
 * XML configuration, so both directions use identical settings and no state is kept between calls.
 */
using System;
using VideoOS.Utilities.Cryptography;
using VideoOS.Common.Utilities.Cryptography;

namespace VideoOS.Common.Integration
{
	/// <summary>
	/// Provides support for encrypting and decrypting recording storage information for data transfer
	/// </summary>
	public static class RecordingStorageEncryption
	{
		/// <summary>
		/// Algorithm, key, IV and compression are fixed in this XML and read by both directions, so
		/// changing any value makes data encrypted under the old values undecryptable.
		/// </summary>
		static string encryptionConfiguration = @"<?xml version=""1.0"" encoding=""utf-16""?>
			<SymmetricAlgorithmConfiguration>
				<Algorithm>RC2</Algorithm>
				<Key>BASE64_KEY_PLACEHOLDER</Key>
				<IV>BASE64_IV_PLACEHOLDER</IV>
				<Compression>None</Compression>
			</SymmetricAlgorithmConfiguration>";

		/// <summary>
		/// Encrypts the data and returns it in Base64 form as a string.
		/// </summary>
		/// <param name="inputDataString">The data to encrypt</param>
		public static string EncryptStringDataToBase64String(string inputDataString)
		{
			EncryptionHelper helper = CreateEncryptionHelper();
			byte[] encryptedBytes = helper.EncryptStringData(inputDataString);
			return Convert.ToBase64String(encryptedBytes);
		}

		/// <summary>
		/// Decrypts the data encoded as Base64 string.
		/// </summary>
		/// <param name="encryptedAsBase64">The data to decrypt</param>
		public static string DecryptStringDataFromBase64String(string encryptedAsBase64)
		{
			// Null and empty input are returned as given instead of being decrypted.
			if (string.IsNullOrEmpty(encryptedAsBase64))
				return encryptedAsBase64;

			EncryptionHelper helper = CreateEncryptionHelper();
			// Malformed Base64 throws FormatException here, before any decryption is attempted.
			var encryptionBytes = Convert.FromBase64String(encryptedAsBase64);
			return helper.DecryptStringData(encryptionBytes);
		}

		private static EncryptionHelper CreateEncryptionHelper()
		{
			// Builds a new helper on every call; nothing is cached between calls.
			return new EncryptionHelper(encryptionConfiguration);
		}
	}
}
