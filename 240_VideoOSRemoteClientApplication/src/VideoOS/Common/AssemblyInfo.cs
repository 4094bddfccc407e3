using System;
using System.Globalization;

namespace VideoOS.Common
{
	/// <summary>
	/// Internal build information for this DLL and plugins built on it.
	/// </summary>
	abstract class AssemblyInfo
	{
		internal const string Major = "13";
		internal const string Minor = "3";
		internal const string Build = "267";
		internal const string Revision = "1";
		internal static string RevisionLetter
		{
			get
			{
				return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1);
			}
		}
		internal const string BuildDate = "17-03-2021 19:58:26";
		internal const string Version = "13.3.267.1";
		internal const string FileVersion = "13.3.267.1";
	}
}
