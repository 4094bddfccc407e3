using System.Diagnostics.CodeAnalysis;
using System.Globalization;

// ReSharper disable CheckNamespace

namespace VideoOS.Common
{
    [ExcludeFromCodeCoverage]
    abstract class AssemblyInfo
    {
        internal const string Major = "13";
        internal const string Minor = "1";
        internal const string Build = "72";
        internal const string Revision = "1";

        internal static string RevisionLetter => GetRevisionLetter(Revision);

        internal const string BuildDate = "17-01-2019 14:14:42";
        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Version;

        private static string GetRevisionLetter(string revision)
        {
            int revision1 = int.Parse(revision, CultureInfo.InvariantCulture);
            return new string((char)(revision1 + (int)'`'), 1);
        }
    }
}
