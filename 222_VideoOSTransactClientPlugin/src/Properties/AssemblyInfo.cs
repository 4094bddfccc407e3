using System.Reflection;

namespace VideoOS.Transact.ClientPlugin.Properties
{
    internal abstract class AssemblyInfo
    {
        private static readonly System.Version _version = Assembly.GetExecutingAssembly().GetName().Version;

        internal static string Major => $@"{_version.Major}";
        internal static string Minor => $@"{_version.Minor}";
        internal static string Build => $@"{_version.Build}";
        internal static string Revision => $@"{_version.Revision}";
        internal static string Version => Major + "." + Minor + "." + Build + "." + Revision;

        internal static string DisplayVersion
        {
            get
            {
                var displayVersion = Major + "." + Minor;
                if (int.TryParse(Revision, out var rev) && rev > 0 && rev <= 26) displayVersion += (char)('a' + rev - 1);
                return displayVersion;
            }
        }
    }
}
