using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// The client version that the management server offers (its answer to the version check), which the login compares with
    /// this client's; the text that the server gives with it is shown as the upgrade message.
    /// </summary>
    public class ServerSmartClientVersionInfo
    {
        public ServerSmartClientVersionInfo(ServerAPISmartClientVersion smartClientVersion)
        {
            VersionMajor = smartClientVersion.Major;
            VersionMinor = smartClientVersion.Minor;
            VersionRevision = smartClientVersion.Revision;
            VersionBeta = smartClientVersion.Beta;
            ForceUpgrade = smartClientVersion.ForceUpgrade;
            UpgradeMessage = smartClientVersion.DisplayName;
        }

        public int VersionMajor { get; }

        public int VersionMinor { get; }

        public string VersionRevision { get; }

        public int VersionBeta { get; }

        public bool ForceUpgrade { get; }

        public string UpgradeMessage { get; }
    }
}
