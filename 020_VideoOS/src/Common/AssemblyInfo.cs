using System;
using System.Globalization;

namespace VideoOS.Common
{
	/// <summary>
	/// Base class for project-specific AssemblyInfo class
	/// </summary>
	abstract class AssemblyInfo
	{
		internal const string Major = "12";
		internal const string Minor = "3";
		internal const string Build = "12100";
		internal const string Revision = "1";
		internal const string BuildDate = "07-09-2018 08:28:15";

		/// <summary>
		/// Both concatenations happen at compile time, giving "12.3.12100.1".
		/// </summary>
		internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
		
		internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;

		/// <summary>
		/// Converts the revision number to a revision number as used in the file name.   
		/// </summary>
		internal static string RevisionLetter
		{
			get
			{
				// Adds 96 so revision 1 maps to 'a', 2 to 'b', up to 26 to 'z'. Revision must
				// parse as an integer, or this throws.
				return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 96), 1);
			}
		}
	}
}
