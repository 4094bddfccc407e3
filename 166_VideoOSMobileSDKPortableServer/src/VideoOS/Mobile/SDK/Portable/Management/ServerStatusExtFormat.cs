/*
 * Turns a ServerVersion into display text, returning null for a null version and any non-blank
 * VersionString as is. Otherwise it builds the text from the numeric fields.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Version;

namespace VideoOS.Mobile.SDK.Portable.Management
{
    public static class ServerStatusExtFormat
    {
        public static string BuildServerVersion(ServerVersion version)
        {
            if (version == null)
            {
                return null;
            }
            if (!string.IsNullOrWhiteSpace(version.VersionString))
            {
                return version.VersionString;
            }
            // Build stays 0 if the conversion throws, which selects the second layout.
            var build = 0;
            try
            {
                build = System.Convert.ToInt32(version.Build);
            }
            catch
            {
                //swallow
            }
            // Above 26, build and revision keep their order with 1 as the last argument; otherwise
            // they swap and 0 is passed, so Major 3, Minor 1, Build 5, Revision 2 gives (3, 1, 2,
            // 5, 0).
            if (build > 26)
            {
                return Constants.GetVersionString(version.Major, version.Minor, version.Build, version.Revision, 1); //from developer to public
            }
            return Constants.GetVersionString(version.Major, version.Minor, version.Revision, version.Build, 0); //patch level is part of build and revision does not exist
        }
    }
}
