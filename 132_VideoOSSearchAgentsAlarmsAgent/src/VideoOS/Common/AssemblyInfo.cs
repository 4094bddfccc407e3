using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace VideoOS.Common
{
    [ExcludeFromCodeCoverage]
    internal abstract class AssemblyInfo
    {
        /// <summary>
        /// This can be referenced (typically in the About Box) to show the semantic version number.
        /// </summary>
        internal const string Major = "20";
        internal const string Minor = "1";
        internal const string Build = "83";
        internal const string Revision = "1";

        internal const string BuildDate = "08-10-2020 09:47:48";

        internal const string Version = "20.1.83.1";
        internal const string FileVersion = "20.1.83.1";


        internal static string RevisionLetter => new string(Convert.ToChar(int.Parse(Revision, CultureInfo.InvariantCulture) + 'a' - 1), 1);


    }
}
