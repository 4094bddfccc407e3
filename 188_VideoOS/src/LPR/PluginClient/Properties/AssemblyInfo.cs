using System.Reflection;

namespace VideoOS.LPR.PluginClient.Properties
{
    internal abstract class AssemblyInfo
    {

        private static readonly System.Version _version = Assembly.GetExecutingAssembly().GetName().Version;

        internal static string Major { get { return string.Format("{0}", _version.Major); } }
        internal static string Minor { get { return string.Format("{0}", _version.Minor); } }
        internal static string Build { get { return string.Format("{0}", _version.Build); } }
        internal static string Revision { get { return string.Format("{0}", _version.Revision); } }

        internal static string Version
        {
            get
            {
                return Major + "." + Minor + "." + Build + "." + Revision;
            }
        }

        internal static string DisplayVersion
        {
            get
            {
                string displayVersion = Major + "." + Minor;
                if (int.TryParse(Revision, out int revision) && revision > 0 && revision <= 26)
                {
                    char revisionLetter = (char)('a' + revision - 1);
                    displayVersion += revisionLetter;
                }
                return displayVersion;
            }
        }
    }
}
