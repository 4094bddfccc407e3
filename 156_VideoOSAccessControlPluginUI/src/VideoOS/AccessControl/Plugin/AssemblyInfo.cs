namespace VideoOS.AccessControl.Plugin
{
    /// <summary>
    /// The version of the access control plug-in, the same build as the access control libraries
    /// it ships with (VideoOS.Platform.AccessControl.Internal).
    /// </summary>
    internal abstract class AssemblyInfo
    {
        internal const string Major = "22";
        internal const string Minor = "1";
        internal const string Build = "1107";
        internal const string Revision = "1";

        internal const string FileVersion = Major + "." + Minor + "." + Revision + "." + Build;

        /// <summary>
        /// Major.Minor with the revision as a letter (revision 1 is "a").
        /// </summary>
        internal static string DisplayVersion
        {
            get
            {
                string displayVersion = Major + "." + Minor;
                if (int.TryParse(Revision, out int revision) && revision > 0 && revision <= 26)
                {
                    displayVersion += (char)('a' + revision - 1);
                }
                return displayVersion;
            }
        }
    }
}
