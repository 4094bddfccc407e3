using System.Globalization;

namespace VideoOS.Common
{
	/// <summary>
	/// This class holds information about the version numbers and build date for the system.
	/// </summary>
	abstract class AssemblyInfo
	{
		// The build components
		internal const string Major = "13";
		internal const string Minor = "1";
		internal const string Build = "141";
		internal const string Revision = "1";
		internal const string BuildDate = "17-01-2019 14:09:45";

		// This is the combined build version number
		internal const string Version = Major + "."
										+ Minor + "."
										+ Build + "."
										+ Revision;

		internal const string FileVersion = Major + "."
											+ Minor + "."
											+ Build + "."
											+ Revision;

		internal static string RevisionLetter { get { return new string(System.Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1); } }
	}
}
