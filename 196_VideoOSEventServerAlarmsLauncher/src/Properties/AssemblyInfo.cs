using System.Diagnostics;
using System.Reflection;

namespace VideoOS.EventServer.Alarms.Launcher.Properties
{
	abstract class AssemblyInfo
	{
		// Raw version information 
		private static readonly FileVersionInfo _version =
			FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

		// Component-based access to version 
		internal static int Major { get { return _version.FileMajorPart; } }
		internal static int Minor { get { return _version.FileMinorPart; } }
		internal static int Revision { get { return _version.FilePrivatePart; } }
		internal static string CompareVersion { get { return $"{Major}.{Minor}.0.{Revision}"; } }
	}
}
