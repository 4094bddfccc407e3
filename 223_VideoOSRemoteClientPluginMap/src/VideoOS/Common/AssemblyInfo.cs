using System;
using System.Globalization;

namespace VideoOS.Common
{
	internal abstract class AssemblyInfo
	{
		// constants describing versioning information
		internal const string Major = "20";
		internal const string Minor = "3";
		internal const string Build = "206";
		internal const string Revision = "1";
		internal const string BuildDate = "5/26/2022 8:57:18 AM";
		internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
		internal const string FileVersion = Version;
		internal static string RevisionLetter {
			get
			{
				return new string (Char.ConvertFromUtf32(Int32.Parse(Revision, CultureInfo.InvariantCulture) + 96)[0], 1);
			}
		}
	}
}
