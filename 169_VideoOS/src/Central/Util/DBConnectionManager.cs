/*
 * Builds, stores and opens SQL Server connections from a connection string kept in the registry as
 * Base64 of DES ciphertext. ConnectionString caches that string in a static field and loads it
 * lazily through LoadAndDecryptConnectionString, which reads it through Util and decrypts it with
 * the key from CentralConstants. Each connection is created from the cached string. The save
 * methods write to the registry without touching the cache, so a process that must use the new
 * value also sets ConnectionString.
 */
namespace VideoOS.Central.Util
{
	using System;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Text;

	public class DBConnectionManager
	{
		public static readonly string FormatConnectionString = @"Data Source={0};initial catalog='{1}';user id='{2}';password='{3}'";
		public static readonly string FormatConnectionStringTrusted = @"Data Source={0};initial catalog='{1}';Trusted_Connection=Yes";

		private static string _connectionString = string.Empty;

		public static string ConfigRegLocation
		{
			get { return CentralConstants.InstallRegistryLocation; }
		}
	
		public static string ConnectionString
		{
			// A blank or whitespace cache triggers a registry load. A failed load leaves the cache
			// empty, so the next access tries again instead of keeping the failure.
			get 
			{
				if (_connectionString.Trim() == string.Empty)
				{
					try
					{
						_connectionString = LoadAndDecryptConnectionString();
					}
					catch (Exception exception) 
					{
						_connectionString = string.Empty;
					}
				}
				return _connectionString; 
			}
			set 
			{
				_connectionString = value;
			}
		}

		public static SqlConnection GetConnection()
		{
			return GetConnection(false);
		}
		 
		public static SqlConnection OpenConnection()
		{
			return GetConnection(true);
		}
		 
		/// <summary>
		/// Returns true only when the connection ends up open. A null connection or any exception
		/// from Open yields false instead of throwing.
		/// </summary>
		public static bool OpenConnection(SqlConnection con)
		{
			bool success = false;

			try
			{
				if(con != null)
				{
					if (con.State != System.Data.ConnectionState.Open)
					{
						con.Open();
					}
					if (con.State == System.Data.ConnectionState.Open)
					{
						success = true;
					}
				}
			}
			catch (Exception exception)
			{
				success = false;
			}

			return success;
		}

		public static void CloseConnection(SqlConnection con)
		{
			if(con != null)
			{
				if (con.State == System.Data.ConnectionState.Open)
				{
					con.Close();
				}
			}
		}

		public static void SaveAndEncryptConnectionString(string serverName, string databaseName, string userName, string password)	
		{
			string str = string.Format(FormatConnectionString, serverName, databaseName, userName, password);

			byte[] byteArray = Util.DesEncrypt(Encoding.ASCII.GetBytes(str), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey));
			string encodedString = Convert.ToBase64String(byteArray); 
			Util.WriteRegistryValue(CentralConstants.ConnectionStringKey, encodedString);
		}

		public static void SaveAndEncryptConnectionString(string str)	
		{
			byte[] byteArray = Util.DesEncrypt(Encoding.ASCII.GetBytes(str), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey));
			string encodedString = Convert.ToBase64String(byteArray); 
			Util.WriteRegistryValue(CentralConstants.ConnectionStringKey, encodedString);
		}

		public static string LoadAndDecryptConnectionString()
		{
			string encoded = Util.ReadRegistryValue(CentralConstants.ConnectionStringKey);
			
			if(encoded == null)
			{
				return string.Empty;
			}
			else 
			{
				// A value that starts with the plain "Data Source" prefix is returned as is.
				// Anything else is treated as Base64 of DES ciphertext.
				if(!IsConnectionStringEncripted(encoded))
				{
					return encoded;
				}
				try
				{
					byte[] decoded = Convert.FromBase64String(encoded); 
					byte[] byteArray = Util.DesDecrypt(decoded, Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey), Encoding.ASCII.GetBytes(CentralConstants.ConnectionEncryptionKey));
					return Encoding.ASCII.GetString(byteArray);
				}
				catch 
				{
					// SQLParm is not encrypted so assume clear text
					return encoded; 
				}	
			}
		}

		private static SqlConnection GetConnection(bool bToOpen)
		{
			SqlConnection connection = new SqlConnection(ConnectionString);
			
			if (bToOpen)
				OpenConnection(connection);

			return connection;
		}

		/// <summary>
		/// Compares the first 11 characters, ignoring case, with the format's "Data Source" prefix.
		/// For example, "data source=SRV1;…" gives 0 and counts as plain text, while a Base64
		/// string differs and counts as encrypted.
		/// </summary>
		private static bool IsConnectionStringEncripted(string constr)
		{
			int result = string.Compare(constr, 0, FormatConnectionString, 0, 11, true);

			return result != 0 ? true : false;
		}
	}
}
