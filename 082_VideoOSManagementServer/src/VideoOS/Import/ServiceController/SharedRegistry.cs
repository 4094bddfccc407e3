/*
 * Names the registry key and value that hold a recorder installation's server URI.
 */
using Microsoft.Win32;

namespace VideoOS.Import.ServiceController
{
	internal static class SharedRegistry
	{
		public const string RecorderInstallationKey = "SOFTWARE\\VideoOS\\Recorder\\Installation";
		public const string RecorderURIValueName = "ServerURI";
	}
}
