/*
 * Converts stored license data for databases older than version 24.1. Each License row's Data blob
 * is decrypted with the master key. Rows whose plaintext is not UTF-8 XML are read as UTF-16 text,
 * unwrapped once if they are valid Base64, re-encoded as UTF-8, encrypted again and written back.
 * Reading finishes before a transaction is opened for the updates, so the reader is already closed
 * when the UPDATE commands run. IsXml decides which rows need conversion, and GetBytesFromStream
 * pulls each blob fully into memory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Server.Admin.Properties;
using VideoOS.Common.Crypto;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities.Cryptography;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.Validation;

namespace VideoOS.Server.Admin.Tasks
{
	/// <exclude/>
	public class ReEncryptLicenseDataTask
	{
		/// <exclude/>
		//ServerAdmin logging
		public IServerAdminLog LogComponent { get; }

		/// <exclude/>
		public ReEncryptLicenseDataTask(IServerAdminLog logComponent)
		{
			LogComponent = logComponent ?? throw new ArgumentNullException(nameof(logComponent));
		}

		private static Version UpdateBeforeVersion = new Version(24, 1);

		/// <exclude/>
		public void Update(IDatabaseConnectionInfo databaseConnectionInfoMs, Version currentDbVersion, string masterKey)
		{
			if (databaseConnectionInfoMs == null)
			{
				throw new ArgumentNullException(nameof(databaseConnectionInfoMs));
			}

			// A null version means the database version is unknown; the method logs and returns
			// without touching any data.
			if (currentDbVersion == null)
			{
				LogComponent.LogInfo(Resources.ReEncryptNoCurrentVersion);
				return;
			}
			// Version compares component by component: 23.2 is below 24.1 and gets processed,
			// while 24.1 and 24.1.0 are both skipped.
			if (currentDbVersion >= UpdateBeforeVersion)
			{
				LogComponent.LogInfo(Resources.ReEncryptVersionAlreadyUpgraded);
				return;
			}

			var m = new SqlConnectionManager(databaseConnectionInfoMs, LogComponent);

			ISymmetricEncryption symmetricEncryption = EncryptionFactory.CreateSymmetric(masterKey);

			SqlConnectionHelper sqlConnectionHelper = new SqlConnectionHelper(databaseConnectionInfoMs, LogComponent);
			List<ValueTuple<Guid,string>> rows = new List<(Guid, string)>();
			sqlConnectionHelper.SqlConnectionManager.ExecuteRetryable((databaseConnection) =>
			{
				using (var command = databaseConnection.CreateCommand())
				{
					command.CommandType = System.Data.CommandType.Text;
					command.CommandText = "SELECT [IDLicense], [Data] FROM [License]";

					using (var reader = command.ExecuteReader())
					{
						while (reader.Read())
						{
							var idGuid = reader.GetGuid(0);
							var data = GetBytesFromStream(reader, 1);
							// A zero-length blob is skipped instead of being decrypted.
							if (data.Length > 0)
							{
								var bytes = symmetricEncryption.DecryptSequence(data);

								// Rows whose plaintext already parses as UTF-8 XML are left alone
								// and not rewritten.
								if (!IsXml(bytes))
								{
									// When LicenseInformation was changed from the legacy pre-base64 format, the existing license could not
									// use this version, so no real need to handle that.
									var str = Encoding.Unicode.GetString(bytes);
									string plainString = "";
									// For example, UTF-16 text that is itself Base64 of UTF-16 XML
									// is decoded one more time, while plain UTF-16 XML is used as
									// it is.
									if (Base64StringValidator.IsValidBase64String(str))
									{
										var mcDecodedData = Convert.FromBase64String(str);
										plainString = Encoding.Unicode.GetString(mcDecodedData);
									}
									else
									{
										plainString = str;
									}

									rows.Add((idGuid, plainString));
								}
							}
						}
					}

					using (var trans = databaseConnection.BeginTransaction())
					{
						foreach (var row in rows)
						{
							// The row's string is now stored as UTF-8 bytes, which IsXml accepts
							// on later runs.
							var bytes = Encoding.UTF8.GetBytes(row.Item2);
							byte[] dataEncrypted = symmetricEncryption.EncryptSequence(bytes);

							using (var cmd = databaseConnection.CreateCommand())
							{
								cmd.CommandType = System.Data.CommandType.Text;
								cmd.CommandText = @"UPDATE [License] Set [Data] = @Data WHERE [IDLicense] = @IDLicense";
								cmd.AddParameter("@Data", System.Data.SqlDbType.VarBinary, 0, dataEncrypted);
								cmd.AddParameter("@IDLicense", System.Data.SqlDbType.UniqueIdentifier, row.Item1);
								cmd.ExecuteNonQuery();
							}
						}
						trans.Commit();
					}
				}
			});
		}

		internal static byte[] GetBytesFromStream(DatabaseDataReader reader, int ordinal)
		{
			using (var memoryStream = new MemoryStream())
			using (var blobStream = reader.GetStream(ordinal))
			{
				blobStream.CopyTo(memoryStream);
				return memoryStream.ToArray();
			}
		}

		internal static bool IsXml(byte[] bytes)
		{
			//Nice and quick way to determine if the result is UTF8 or not
			var encoding = new UTF8Encoding(false, true);
			string str;
			try
			{
				str = encoding.GetString(bytes);
			}
			catch (ArgumentException)
			{
				return false;
			}

			try
			{
				XmlDocument document = new XmlDocument();
				// With no resolver, external DTDs and entities are not fetched during parsing.
				document.XmlResolver = null;
				// Any well-formed document counts as XML; its content is not checked further.
				document.LoadXml(str);
				return true;
			}
			catch (XmlException)
			{
				return false;
			}
		}
	}
}
