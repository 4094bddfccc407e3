/*
 * Supplies the fixed names the central server utilities share: the HKLM registry subkey and the
 * value names under it, the Windows service names, the install command-line switches and the
 * database instance and catalog names. Util and DBConnectionManager read these members on every
 * access, so all of their registry reads and writes go under InstallRegistryLocation. The class is
 * abstract and its constructor is private, so it is only used through its static members.
 */
namespace VideoOS.Central.Util
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for Constants.
	/// </summary>
	public abstract class CentralConstants
	{
		//Common
		//
		public const string CentralAssemblyKeyFile = @"..\..\..\..\dotNet\Common\VideoOS.snk";

		public static string InstallRegistryLocation
		{
			get { return @"SOFTWARE\Fabrikam\Central";}
		}

		/// <summary>
		/// Its ASCII bytes serve as both the DES key and the IV wherever connection strings and
		/// parameters are saved or loaded, so changing it leaves values already stored in the
		/// registry unreadable by the load methods.
		/// </summary>
		public static string ConnectionEncryptionKey
		{
			get { return "CHANGEME"; }
		}

		public static string CentralServiceName
		{
			get { return "FabrikamCentralService"; }
		}

		public static string CentralServiceDisplayName
		{
			get { return "Fabrikam Central Service"; }
		}

		public static string CentralServiceDescription
		{
			get 
			{ 
				return "Collects alarms and events from Fabrikam products and provides a central point for Clients to get status information."; 
			}
		}

		// used in this component (Configuration tool) to store and find ConectionString from Registry
		public static string ConnectionStringKey	
		{
			get { return "ConnectionString"; }
		}
		
		public static string PlainConnectionStringKey	
		{
			get { return "PlainConnectionString"; }
		}
		
		public static string ServicePathKey
		{
			get { return "Central.Server.Path";  }
		}

		public static string ServerAdminPathKey
		{
			get { return "Central.Server.Admin.Path";  }
		}
		

		// used as installService parameter
		public static string RegisterSwitch	
		{
			get { return "/register"; }
		}
		
		// used as installService parameter
		public static string UnregisterSwitch
		{
			get { return "/unregister"; }
		}

		// Database
		// 
		public static string DbInstanceName
		{
			get { return "VideoOSCentral"; }
		}

		public static string DbDataBaseName
		{
			get { return "VideoOS_Central"; }
		}

		//Server 
		//
		public static string CentralAPIPrefix
		{
			get { return "fabrikam"; }
		}

		public static string IISVirtualDirectory
		{
			get { return "Central"; }
		}

		public static string ProductNameShort
		{
			get { return "Central"; }
		}

		public static string DbDataBaseUserId
		{
			get { return "sa"; }
		}

		/// <summary>
		/// This is built on each access from the machine name, a backslash and DbDataBaseName, so
		/// on a machine named SRV1 it yields SRV1\VideoOS_Central.
		/// </summary>
		public static string DbDataSourceName
		{
			get { return SystemInformation.ComputerName + @"\" + DbDataBaseName; }
		}

		//Services
		//

		public static string DbInstanceServiceName
		{
			// Upper-casing the instance name yields MSSQL$VIDEOOSCENTRAL.
			get { return "MSSQL$" + DbInstanceName.ToUpper(); }
		}

		public static string DbInstanceServiceName2
		{
			get { return "SQL Server (" + DbDataBaseName.ToUpper() + ")"; }
		}

		public static int eLic
		{
			get { return 7800; }
		}

		public static string sLic
		{
			get { return "637"; }
		}

		public static string ConfigFileName
		{
			get { return "XPconfig"; }
		}

		private CentralConstants()
		{
		}
	}
}
