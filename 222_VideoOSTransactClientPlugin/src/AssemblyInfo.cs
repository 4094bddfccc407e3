namespace VideoOS.Transact.ClientPlugin
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "13";
        internal const string Minor = "3";
        internal const string Build = "143";
        internal const string Revision = "1";
        internal const string BuildDate = "11-03-2021 15:52:45";

        internal const string Version = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string FileVersion = Major + "." + Minor + "." + Build + "." + Revision;
        internal const string AssemblyVersion = "1.0.0.0";

        internal static string DisplayVersion
        {
            get
            {
                string value = Major + "." + Minor;
                int count;
                if (int.TryParse(Revision, out count))
                {
                    if (count > 0 && count <= 26)
                    {
                        value += (char)('a' + count - 1);
                    }
                }
                return value;
            }
        }

        internal const string VersionYear = "2016";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Contoso Ltd. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "";
    }
}
