/*
 * Runs an external certificate issuer program that writes Certificate.xml into the current
 * directory, then reads that file back as XML text and deletes it. The text is encrypted with the
 * given symmetric key and stored as the MediaDBCertificate row of SystemSettings.
 * CreateCertificateFile builds the process arguments and passes the start info to
 * ExecuteCertificateIssuer. That method records the program's standard output in a field, which
 * CreateCertificateFile then logs. A nonzero exit code or a missing file ends the run with nothing
 * written, and failures to start the process are logged and rethrown.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Xml;
using VideoOS.Common.Crypto;
using VideoOS.Server.Admin.Utilities;
using VideoOS.Utilities.Cryptography;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.Admin.Tasks
{
	/// <exclude/>
	public class CreateMediaDatabaseCertificateTask
	{
		/// <exclude/>
		public IServerAdminLog LogComponent { get; internal set; }

		/// <exclude/>
		public CreateMediaDatabaseCertificateTask(IServerAdminLog logComponent)
		{
			LogComponent = logComponent;
		}

		/// <exclude/>
		public void Create(IDatabaseConnectionInfo connectionInfoMs, string certificateIssuerFilePath, string publicKeyPath, string symmetricKey)
		{
			// The bool returned here is dropped, so a nonzero issuer exit code shows up only in
			// the log.
			CreateMediDatabaseCertificate(connectionInfoMs, certificateIssuerFilePath, publicKeyPath, symmetricKey);
		}

		private bool CreateMediDatabaseCertificate(IDatabaseConnectionInfo connectionInfoMs, string certificateIssuerFilePath, string publicKeyPath, string symmetricKey)
		{
			// The issuer writes to this path and LoadCertificateFile deletes the same path, so
			// both rely on the current directory not changing in between.
			string certificateFileName = System.IO.Path.Combine(Environment.CurrentDirectory, "Certificate.xml");

			if (CreateCertificateFile(certificateIssuerFilePath, publicKeyPath, certificateFileName, ExecuteCertificateIssuer) != 0)
			{
				return false;
			}
		    
			string xmlCertificate = LoadCertificateFile(certificateFileName);
			if (xmlCertificate != null)
			{
				InsertCertificateInDatabase(connectionInfoMs, xmlCertificate, symmetricKey);
			}

			return true;
		}

		private string LoadCertificateFile(string certificateFileName)
		{
			if (System.IO.File.Exists(certificateFileName))
			{
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.Load(certificateFileName);
				string documentContent = document.OuterXml;
				System.IO.File.Delete(System.IO.Path.Combine(Environment.CurrentDirectory, "Certificate.xml"));
				// Single quotes are doubled, so the text that is encrypted and compared below is
				// the escaped form; for example, O'Neil becomes O''Neil.
				return documentContent.Replace("'", "''");
			}
			LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, CreateMediaDatabaseCertificateTask_Resources.Unable_to_find_the_certificate_file_File, certificateFileName));
			return null;
		}

		private void InsertCertificateInDatabase(IDatabaseConnectionInfo connectionInfoMs, string xmlCertificate, string symmetricKey)
		{
			var sqlConnectionHelper = new SqlConnectionHelper(connectionInfoMs, LogComponent);
			sqlConnectionHelper.SqlConnectionManager.ExecuteRetryable((sqlConnection) =>
				{
					bool exists = false;
					bool ok = false;
					using (var cmd = sqlConnection.CreateCommand("SELECT [setting] FROM [SystemSettings] WHERE [Name] = 'MediaDBCertificate'"))
					{
						// With no matching row, ExecuteScalar gives null, which the cast keeps as
						// null and which counts the same as an empty setting.
						var value = (string) cmd.ExecuteScalar();
						if (!string.IsNullOrEmpty(value))
						{
							exists = true;
							ok = value == xmlCertificate;
							LogComponent.WriteDebugLog(CreateMediaDatabaseCertificateTask_Resources.Media_database_certificate_allready_exists_in_database);
						}
					}

					if (!exists || ok)
					{
						using (var cmd = sqlConnection.CreateCommand())
						{
							cmd.CommandType = System.Data.CommandType.Text;
							cmd.CommandText = "INSERT INTO SystemSettings([LastModified], [Name], [Setting]) VALUES (GETUTCDATE(), 'MediaDBCertificate', @Setting)";
							cmd.AddParameter("@Setting", System.Data.SqlDbType.NVarChar, 0, EncryptionFactory.CreateSymmetric(symmetricKey).EncryptToBase64String(xmlCertificate));
							cmd.ExecuteNonQuery();

							LogComponent.WriteDebugLog(CreateMediaDatabaseCertificateTask_Resources.Inserted_new_certificate_into_database);
						}
					}
				}
			);
		}
		
		private int ExecuteCertificateIssuer(ProcessStartInfo processStartInfo)
		{
			int exitCode = 0;
			using (Process process = Process.Start(processStartInfo))
			{
				// Standard output is read to its end before WaitForExit, so a child that fills the
				// redirected pipe cannot stall while this process waits for it to exit.
				certificateIssuerOutput = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				exitCode = process.ExitCode;
			}
			return exitCode;
		}

		/// <summary>
		/// Set only by ExecuteCertificateIssuer; it stays null if a different executor is passed
		/// in.
		/// </summary>
		private string certificateIssuerOutput;
		private int CreateCertificateFile(string certificateIssuerFilePath, string publicKeyPath, string certificateFileName, Func<ProcessStartInfo,int> processExecutor)
		{
			// The resource format receives the certificate file name as argument 0 and the public
			// key path as argument 1.
			var arguments = string.Format(CultureInfo.InvariantCulture, CreateMediaDatabaseCertificateTask_Resources.privatekey_publickey, certificateFileName, publicKeyPath);
			
			ProcessStartInfo startInfo = new ProcessStartInfo
										{
											FileName = certificateIssuerFilePath,
											Arguments = arguments,
											UseShellExecute = false,
											RedirectStandardOutput = true,
											WindowStyle = ProcessWindowStyle.Hidden,
											CreateNoWindow = true
										};
			int exitCode = 0;
			try
			{
				// Because the executor is a parameter, the process launch can be replaced by any
				// function that takes the start info and returns an exit code.
				exitCode = processExecutor(startInfo); 
			}
			catch (Exception e)
			{
				LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, CreateMediaDatabaseCertificateTask_Resources.Exception_caught_in_CertificateIssuer, e));
				throw;
			}

			LogComponent.WriteDebugLog(string.Format(CultureInfo.InvariantCulture, CreateMediaDatabaseCertificateTask_Resources.CertificateIssuer_output, exitCode, certificateIssuerOutput));
			
			return exitCode;
		}
    }
}
