using System;
using System.Reflection;
using VideoOS.Common.UIThemes;

namespace VideoOS.Common
{
    abstract class AssemblyInfo
    {
        internal const string Major = "12";
        internal const string Minor = "3";
        internal const string Build = "12100";
        internal const string Revision = "1";

        internal static string RevisionLetter
        {
            get
            {
                return new string(Convert.ToChar((int.Parse(Revision, System.Globalization.CultureInfo.InvariantCulture)) + 96), 1);
            }
        }

        internal const string BuildDate = "07-09-2018 08:28:15";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
    }
}
namespace VideoOS.Common.UIThemes
{
	abstract class AssemblyInfo
	{
		internal const string AssemblyVersion = "1.0.0.0";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Client Component";
		internal const string Comments = "";
		internal const string FullDescription = "Client Component";
	}
}
