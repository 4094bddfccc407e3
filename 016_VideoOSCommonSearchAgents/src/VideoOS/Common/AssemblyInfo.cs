using System;

namespace VideoOS.Common
{
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    abstract class AssemblyInfo
    {
        public const string Major = "23";
        public const string Minor = "2";
        public const string Build = "14";
        public const string Revision = "1";
        public const string BuildDate = "5/25/2023 10:35:33 PM";
        public const string Version = "23.2.14.1";
        public const string FileVersion = "23.2.14.1";
    	
        public static string RevisionLetter
        {
            get
            {
                int i = Int32.Parse(Revision, System.Globalization.CultureInfo.InvariantCulture);
                return new string(Convert.ToChar(i + 96), 1);
            }
        }
    }
}
