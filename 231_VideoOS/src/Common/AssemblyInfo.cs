using System;
using System.Globalization;
using System.Resources;

namespace VideoOS.Common
{
    /// <summary>
    /// Do not reference any implementation in this assembly,
    /// since then this assembly would have to be private
    /// so that the information will not be shared with other assemblies.
    /// </summary>
    internal abstract class AssemblyInfo
    {
        // Information about this completeset is defined by the following
        // attributes.
        internal const string Major = "12";
        internal const string Minor = "3";
        internal const string Build = "12100";
        internal const string Revision = "1";
        internal const string BuildDate = "07-09-2018 08:28:15";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;

        internal static string RevisionLetter
        {
            get
            {
                int number = Convert.ToInt32(int.Parse(Revision, CultureInfo.InvariantCulture) + 96);
                return new String(Convert.ToChar(number), 1);
            }
        }
    }
}
