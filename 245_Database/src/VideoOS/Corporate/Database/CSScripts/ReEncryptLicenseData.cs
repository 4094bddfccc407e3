/*
 * Rewrites each encrypted License.Data blob so its decrypted content is UTF-8 XML, keeping the
 * same symmetric key from keyReader. The method first reads every row and decrypts it. Blobs that
 * are empty, or that already decrypt to valid UTF-8 XML, are skipped. The rest are decoded as
 * UTF-16, with a Base64 layer unwrapped when present. After the reader is closed, each collected
 * XML string is encoded as UTF-8, re-encrypted and written back to its row by IDLicense.
 */
namespace VideoOS.Corporate.Database.CSScripts
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
    using System.Text;
    using System.Xml;
    using Microsoft.Extensions.Logging;
	using VideoOS.Common.Crypto;
	using VideoOS.Utilities.Database;
	using VideoOS.Utilities.Database.KeyManagement;
	using VideoOS.Utilities.Validation;

	public static class ReEncryptLicenseData
	{
		public static void Update(DatabaseConnection connection, ILogger logger, IEncryptionKeyReader keyReader)
		{
			// Copies the entire blob column into memory through a stream, so the result is the
			// full byte content of that column for the current row.
			byte[] ReadBytes(DatabaseDataReader reader, int ordinal)
			{
				using (var ms = new MemoryStream())
				{
					using (var blob = reader.GetStream(ordinal))
					{
						blob.CopyTo(ms);
						return ms.ToArray();
					}
				}
			}

			bool IsValidUTF8XmlByteArray(byte[] bytes)
			{
				// The second argument makes invalid byte sequences throw instead of being
				// replaced, so bad UTF-8 reaches the ArgumentException catch and returns false.
				var encoding = new UTF8Encoding(false, true);
				string result;
				try
				{
					result = encoding.GetString(bytes);
				}
				catch (ArgumentException)
				{
					return false;
				}

				try
				{
					// to avoid an XmlException being automatically logged by SQL Server, exceptions are to be handled here
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(result);
					return true;
				}
				catch (XmlException)
				{
					return false;
				}
			}

			// The same cipher instance both decrypts the old data and encrypts the new data, so
			// only the plaintext encoding changes, never the key.
			var encryptionOld = EncryptionFactory.CreateSymmetric(keyReader.GetUnencryptedKey());
			// Updates are buffered here so they run only after the reader over the same connection
			// has been disposed.
			var dataToUpdate = new List<(Guid licenseId, string decryptedXmlString)>();

			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = @"SELECT [IDLicense], [Data] FROM [License]";
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						var licenseId = reader.GetGuid(0);
						logger.LogInformation("Processing license with ID: {LicenseId}", licenseId);
						var encrypted = ReadBytes(reader, 1);

						// Empty blobs are left untouched and never reach decryption.
						if (encrypted.Length == 0)
						{
							continue;
						}

						var unencryptedData = encryptionOld.DecryptSequence(encrypted);

						// if already UTF-8 encoded xml do nothing
						if (IsValidUTF8XmlByteArray(unencryptedData))
						{
							continue;
						}

						// Fallback to UTF-16 encoded encrypted data
						// Convert byte array to string
						var decodedData = System.Text.Encoding.Unicode.GetString(unencryptedData);

						// If the decodedData is Base64, convert to xml string
						// otherwise it should be xml data of type UTF-16
						var decryptedXmlString = string.Empty;
						// When the UTF-16 text is itself Base64, the decoded bytes are read once
						// more as UTF-16. That inner text becomes the XML string.
						if (Base64StringValidator.IsValidBase64String(decodedData))
						{
							var bytes = Convert.FromBase64String(decodedData);
							decryptedXmlString = System.Text.Encoding.Unicode.GetString(bytes);
						}
						else
						{
							decryptedXmlString = decodedData;
						}

						dataToUpdate.Add((licenseId, decryptedXmlString));
					}
				}

				foreach (var (licenseId, decryptedXmlString) in dataToUpdate)
				{
					// The stored plaintext becomes UTF-8, which the IsValidUTF8XmlByteArray check
					// accepts on a later run, so rewritten rows are skipped then.
					var newUnencrypted = System.Text.Encoding.UTF8.GetBytes(decryptedXmlString);
					var newEncrypted = encryptionOld.EncryptSequence(newUnencrypted);

					using (var cmdUpdate = connection.CreateCommand())
					{
						logger.LogInformation("Updating license with ID: {LicenseId}", licenseId);
						cmdUpdate.CommandType = CommandType.Text;
						cmdUpdate.CommandText = @"UPDATE [License] Set [Data] = @Data WHERE [IDLicense] = @IDLicense";
						cmdUpdate.AddParameter("@Data", SqlDbType.VarBinary, 0, newEncrypted);
						cmdUpdate.AddParameter("@IDLicense", SqlDbType.UniqueIdentifier, licenseId);
						cmdUpdate.ExecuteNonQuery();
					}
				}
			}
		}
	}
}
