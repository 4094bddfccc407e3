namespace VideoOS.LPR.Plugin
{
    internal abstract class AssemblyInfo
    {
        internal const string Major = "2";
        internal const string Minor = "0";
        internal const string Build = "428";
        internal const string Revision = "1";
        internal const string BuildDate = "03-02-2015 08:18:36";
        internal const string Version = "2.0.428.1";
        internal const string FileVersion = "2.0.428.1";
        internal const string AssemblyVersion = "1.0.0.0";
        internal const string VersionYear = "2015";
        internal const string CompanyName = "";
        internal const string Copyright = "Copyright © Northwind Labs Ltd. All rights reserved";
        internal const string Trademark = "";
        internal const string ProductName = "VideoOS";
        internal const string Description = "Plug-in for license plate recognition";
        internal const string Comments = "";
        internal const string Configuration = "Release";
        internal const string FullDescription = "Plug-in for license plate recognition";

        internal static string DisplayVersion
        {
            get
            {
                string displayVersion = Major + "." + Minor;
                int revision;
                if (int.TryParse(Revision, out revision) && revision > 0 && revision <= 26)
                    displayVersion = displayVersion + (char)('a' + revision - 1);
                return displayVersion;
            }
        }

        protected AssemblyInfo()
        {
        }
    }
}
