using System;
using System.Globalization;
using System.Resources;
using System.Security;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common 
{
	[ExcludeFromCodeCoverage]
	internal abstract class AssemblyInfo
	{
		internal const string Major = "13";

		internal const string Minor = "1";

		internal const string Build = "72";

		internal const string Revision = "1";

		internal const string BuildDate = "17-01-2019 14:14:42";

		internal const string Version = "13.1.72.1";

		internal const string FileVersion = "13.1.72.1";

		internal static string RevisionLetter => new string(
                    Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture)
                                   + 96), 1);
	}
}
