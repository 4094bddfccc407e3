using System;
using System.Globalization;
namespace VideoOS.Common
{
	abstract class AssemblyInfo
	{
		internal const string Major = "12";
		internal const string Minor = "3";
		internal const string Build = "12100";
		internal const string Revision = "1";
		internal const string BuildDate = "07-09-2018 08:28:15";
		internal const string Version = "12.3.12100.1";
		internal const string FileVersion = "12.3.12100.1";
		internal static string RevisionLetter
		{
			get
			{
				return new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture)+96),1);
			}
		}
	}
}
