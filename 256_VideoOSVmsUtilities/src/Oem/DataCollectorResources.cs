using System;
using System.Globalization;
using System.IO;
using System.Resources;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Vms.Utilities.Oem
{
	/// <summary>
	/// OemResources for Data Collection Service.
	/// </summary>
	public class DataCollectorResources : ApplicationResources, IDataCollectorResources
	{
		/// <summary>
		/// Internal so instances are created only inside this assembly with a given resource
		/// package.
		/// </summary>
		internal DataCollectorResources(OemResourcePackage resourcePackage)
			: base(resourcePackage)
		{
		}

		#region IDataCollectorResources Members

		/// <summary>
		/// The name of the Data Collection Service Windows service.
		/// </summary>
		public string ServiceName
		{
			get
			{
				return GetResourceString("DataCollectorServiceName");
			}
		}

		/// <summary>
		/// The name of the data collection service configuration file
		/// </summary>
		public string ConfigFileName
		{
			// Fixed file name, not taken from the branding resources, so it stays the same across
			// rebranded builds and must match the service executable name plus ".exe.config".
			get { return "VideoOS.DataCollector.Service.exe.config"; }
		}

		/// <summary>
		/// Get the full path to the data collector service config file.
		/// </summary>
		public string ConfigFilePath
		{
			get
			{
				// GetFullPath normalizes the combined path; it throws if the company name or
				// install directory resource contains characters invalid in a path.
				return Path.GetFullPath(Path.Combine(ProgramFilesDataFolder, ConfigFileName));
			}
		}

		/// <summary>
		/// The full path to the data collection service folder under the common application data folder.
		/// </summary>
		public string CommonApplicationDataFolder
		{
			get
			{
				// The folder getters read company name and install directory through the global
				// OemResources.Instance rather than this object, so they follow whatever package
				// that singleton holds, not necessarily the one passed to this constructor.
				return Path.Combine(
					Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
						OemResources.Instance.App.CompanyName),
					OemResources.Instance.DataCollector.DefaultInstallDirectory);
			}
		}

		/// <summary>
		/// The full path to the folder into which the data collection service is installed.
		/// </summary>
		public string ProgramFilesDataFolder
		{
			get
			{
				// Path.Combine drops the earlier parts if a later part is rooted, so an absolute
				// install directory resource would replace the Program Files base entirely.
				return Path.Combine(
					Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
						OemResources.Instance.App.CompanyName),
					OemResources.Instance.DataCollector.DefaultInstallDirectory);
			}
		}

		/// <summary>
		/// The full path to the data collection service folder under the local application data folder.
		/// </summary>
		public string LocalApplicationDataFolder
		{
			get
			{
				return Path.Combine(
					Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
						OemResources.Instance.App.CompanyName),
					OemResources.Instance.DataCollector.DefaultInstallDirectory);
			}
		}

		/// <summary>
		/// The Add/RemoveProgram comment for data collector.
		/// </summary>
		public string AddRemoveProgramComment
		{
			get
			{
				return GetResourceString("DataCollectorServiceAddRemoveProgramComment");
			}
		}

		/// <summary>
		/// The default install directory for the data collection service.
		/// </summary>
		public string DefaultInstallDirectory
		{
			get
			{
				return GetResourceString("DataCollectorServiceInstallDir");
			}
		}

		/// <summary>
		/// The full name of the data collector service.
		/// </summary>
		public string FullName
		{
			get
			{
				// Every occurrence of the literal token "VERSION" in the resource text is replaced
				// with the Version value; the match is case-sensitive, so a translation that
				// spells the token differently keeps it verbatim.
				return GetResourceString("DataCollectorServiceFullName").Replace("VERSION", Version);
			}
		}

		/// <summary>
		/// The full name of the data collector service installer.
		/// </summary>
		public string FullNameInstaller
		{
			get
			{
				// Same "VERSION" substitution as FullName; both texts change whenever Version
				// changes, so they are built on each read rather than cached.
				return GetResourceString("DataCollectorInstallerFullName").Replace("VERSION", Version);
			}
		}

		/// <summary>
		/// The simple name of the data collector service.
		/// </summary>
		public string ApplicationNameSimple
		{
			get
			{
				return GetResourceString("DataCollectorServiceNameSimple");
			}
		}

		/// <summary>
		/// Gets the registry key name for current user registry settings
		/// </summary>
		public string CurrentUserApplicationRegistryKeyName
		{
			get
			{
				// Invariant culture keeps the key text independent of the current UI culture; the
				// result is a full "HKEY_CURRENT_USER\Software\Company\App" path string, not an
				// opened key.
				return String.Format(CultureInfo.InvariantCulture, @"HKEY_CURRENT_USER\Software\{0}\{1}",
													 OemResources.Instance.App.CompanyName,
													 OemResources.Instance.DataCollector.ApplicationNameSimple);
			}
		}
		#endregion
	}

	/// <summary>
	/// Interface for accessing OemResources for the DataCollector.
	/// </summary>
	public interface IDataCollectorResources
	{
		/// <summary>
		/// The Add/RemoveProgram comment for data collector.
		/// </summary>
		string AddRemoveProgramComment { get; }

		/// <summary>
		/// The simple name of the data collector service.
		/// </summary>
		string ApplicationNameSimple { get; }

		/// <summary>
		/// The full path to the data collection service folder under the common application data folder.
		/// </summary>
		string CommonApplicationDataFolder { get; }

		/// <summary>
		/// The full path to the folder into which the data collection service is installed.
		/// </summary>
		string ProgramFilesDataFolder { get; }

		/// <summary>
		/// The name of the data collector config file
		/// Not translated since it of a technical nature
		/// </summary>
		string ConfigFileName { get; }

		/// <summary>
		/// The full path to the data collector config file
		/// </summary>
		string ConfigFilePath { get; }

		/// <summary>
		/// The default install directory for the data collection service.
		/// </summary>
		string DefaultInstallDirectory { get; }

		/// <summary>
		/// The full name of the data collector service.
		/// </summary>
		string FullName { get; }

		/// <summary>
		/// The full name of the data collector service installer.
		/// </summary>
		string FullNameInstaller { get; }

		/// <summary>
		/// The full path to the data collection service folder under the local application data folder.
		/// </summary>
		string LocalApplicationDataFolder { get; }

		/// <summary>
		/// The name of the Data Collection Service Windows service.
		/// </summary>
		string ServiceName { get; }

		/// <summary>
		/// Gets the registry key name for current user registry settings
		/// </summary>
		string CurrentUserApplicationRegistryKeyName { get; }
	}
}
