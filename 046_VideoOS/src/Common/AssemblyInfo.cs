using System;
using System.Globalization;

namespace VideoOS.Common
{
	internal abstract class AssemblyInfo
	{
		internal const string Major = "13";
		internal const string Minor = "1";
		internal const string Build = "141";
		internal const string Revision = "1";

		internal const string BuildDate = "17-01-2019 14:09:45";

		private const string RevisionLetterAsNumber = Revision;
		private const int AsciiOffset = 96;

		internal static string RevisionLetter
		{
			get
			{
				return new String((Char)(int.Parse(RevisionLetterAsNumber, CultureInfo.InvariantCulture) + AsciiOffset), 1);
			}
		}

		internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
		internal const string FileVersion = Version;
	}
}
