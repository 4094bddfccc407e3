namespace VideoOS.Common
{
	using System;

	/// <summary>
	/// Build-wide version constants; Version and FileVersion must be kept equal to
	/// Major.Minor.Build.Revision by hand.
	/// </summary>
	internal abstract class AssemblyInfo
	{
		internal const string Major				= "13";
		internal const string Minor				= "1";
		internal const string Build				= "141";
		internal const string Revision			= "1";
		/// <summary>
		/// BuildDate is a day-first string, not a parsed DateTime.
		/// </summary>
		internal const string BuildDate			= "17-01-2019 14:09:45";
		internal const string Version			= "13.1.141.1";
		internal const string FileVersion		= "13.1.141.1";
		// The revision letter is a lowercase character starting with 'a' and counting up.
		internal static string RevisionLetter	{ get { return new string(System.Convert.ToChar(int.Parse(Revision, System.Globalization.CultureInfo.InvariantCulture) + 96), 1); } }
	}
}
