/*
 * Generates an RSA key for licensing, encrypts it with a symmetric cipher built from the master
 * key, and stores the Base64 result as the LicenseRsaKey row of SystemSettings. Both Create
 * overloads end in InsertKeyInDatabase. That method writes only when no such row is present, so an
 * existing key is kept and the newly generated one is discarded.
 */
using System;
using VideoOS.Common.Crypto;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities.Cryptography;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.Admin.Tasks
{
	/// <exclude/>
	public class CreateLicenseAsymmetricKeyTask
	{
		/// <exclude/>
		public IServerAdminLog LogComponent { get; internal set; }

		/// <exclude/>
		public CreateLicenseAsymmetricKeyTask(IServerAdminLog logComponent)
		{
			LogComponent = logComponent;
		}
		
		/// <exclude/>
		public void Create(IDatabaseConnectionInfo connectionInfoMs, string masterKey)
		{
			var rsaKey = GenerateRSAKey();
			
			// If the generator returns an empty key, nothing is written and no error is raised.
			if (!string.IsNullOrEmpty(rsaKey))
			{
				Create(connectionInfoMs, masterKey, rsaKey);
			}
		}
		
		/// <exclude/>
		public void Create(IDatabaseConnectionInfo connectionInfoMs, string masterKey, string rsaKey)
		{
			// Null and empty both raise ArgumentNullException here, before any connection is
			// opened.
			if (string.IsNullOrEmpty(rsaKey))
			{
				throw new ArgumentNullException(nameof(rsaKey));
			}

			InsertKeyInDatabase(connectionInfoMs, masterKey, rsaKey);
		}

		private void InsertKeyInDatabase(IDatabaseConnectionInfo connectionInfoMs, string masterKey, string rsaKey)
		{
			var sqlConnectionHelper = new SqlConnectionHelper(connectionInfoMs, LogComponent);
			try
			{
				sqlConnectionHelper.SqlConnectionManager.ExecuteRetryable((sqlConnection) =>
					{
						var exists = false;
						// Only the presence of a row matters; the stored value is never read or
						// compared.
						using (var cmd = sqlConnection.CreateCommand("SELECT 1 FROM [SystemSettings] WHERE [Name] = 'LicenseRsaKey'"))
						{
							using (var reader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleResult))
							{
								if (reader.HasRows)
								{
									exists = true;
									LogComponent.WriteDebugLog(CreateLicenseAsymmetricKeyTask_Resources.KeyAlreadyExists);
								}
							}
						}

						if (!exists)
						{
							using (var cmd = sqlConnection.CreateCommand())
							{
								cmd.CommandType = System.Data.CommandType.Text;
								cmd.CommandText = "INSERT INTO SystemSettings([LastModified], [Name], [Setting]) VALUES (GETUTCDATE(), 'LicenseRsaKey', @Setting)";
								cmd.AddParameter("@Setting", System.Data.SqlDbType.NVarChar, 0, EncryptionFactory.CreateSymmetric(masterKey).EncryptToBase64String(rsaKey));
								cmd.ExecuteNonQuery();

								LogComponent.WriteDebugLog(CreateLicenseAsymmetricKeyTask_Resources.NewKeyInserted);
							}
						}
					}
				);
			}
			catch (Exception)
			{
				// Any exception from the retryable block stops here: it is logged and the method
				// returns normally, so callers cannot tell a failed insert from a skipped one.
				LogComponent.WriteDebugLog(CreateLicenseAsymmetricKeyTask_Resources.FailedToInsertKey);
			}
		}

		private static string GenerateRSAKey()
		{
			// The asymmetric object is disposed once its key text is taken; only the Base64 string
			// survives.
			using (IAsymmetricEncryption asymmetric = EncryptionFactory.CreateAsymmetricForLicense())
			{
				return asymmetric.KeyInformationAsBase64;
			}
		}
	}
}
