using VideoOS.Common;

namespace VideoOS.RemoteClient.Application
{
    /// <summary>
    /// The version of this client, from the build information of this assembly.
    /// </summary>
    public class SmartClientVersion : VersionEx
    {
        public SmartClientVersion()
            : base(new System.Version(AssemblyInfo.Version))
        {
        }
    }
}
