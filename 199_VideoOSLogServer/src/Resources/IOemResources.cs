/*
 * Branding values that OemResources reads and that registry and folder paths are built from.
 */
namespace VideoOS.LogServer.Resources
{
	interface IOemResources
	{
		string CommonApplicationDataFolder { get; }
		string CompanyNameShort { get; }
		string DefaultInstallDirectory { get; }
		string LogServerDisplayName { get; }
	}
}
