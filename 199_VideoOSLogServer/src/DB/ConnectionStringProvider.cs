/*
 * Supplies the database connection string from the ConnectionString value under
 * HKLM\SOFTWARE\<company short name>\<install directory>, reading it on first use and keeping it
 * afterwards.
 */
using System;
using System.IO;
using Microsoft.Win32;
using VideoOS.LogServer.Resources;

namespace VideoOS.LogServer.DB
{
	class ConnectionStringProvider : IConnectionStringProvider
	{
		readonly IOemResources _oemResources;
		string _connectionString;

		public ConnectionStringProvider(IOemResources oemResources)
		{
			if (oemResources == null)
			{
				throw new ArgumentNullException(nameof(oemResources));
			}
			_oemResources = oemResources;
		}

		public string ConnectionString
		{
			get
			{
				// A missing key or value yields null, which is not kept, so the next access reads
				// the registry again.
				if (_connectionString == null)
				{
					_connectionString = ReadConnectionStringFromRegistry();
				}
				return _connectionString;
			}
		}

		private string ReadConnectionStringFromRegistry()
		{
			string registryPath = Path.Combine(@"SOFTWARE", _oemResources.CompanyNameShort, _oemResources.DefaultInstallDirectory);
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(registryPath))
			{
				return key?.GetValue("ConnectionString") as string;
			}
		}
	}
}
