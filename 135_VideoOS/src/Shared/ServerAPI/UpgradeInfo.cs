/*
 * Describes where a newer Smart Client can be downloaded, as host, port and path, together with an
 * administrator message. Values are copied from an IUpgradeInfo or set after the parameterless
 * constructor.
 */
using System.Xml.Serialization;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Information about where to get an upgrade version of the Smart Client
    /// </summary>
    public class UpgradeInfo
    {
        #region Wrapped properties

        /// <summary>
        /// Hostname of server where new Smart Client version is available
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Port on server where new Smart Client version is available
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Path on server where new Smart Client version is available
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Message with info to user from administrator
        /// </summary>
        public string Message { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="upgradeInfo">upgrade info from admin API</param>
        public UpgradeInfo(IUpgradeInfo upgradeInfo)
        {
            // The source spells the member Hostname, and it is copied into HostName here. A null
            // argument throws on this first read.
            HostName = upgradeInfo.Hostname;
            // Copied as is, with no range check.
            Port = upgradeInfo.Port;
            Path = upgradeInfo.Path;
            Message = upgradeInfo.Message;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UpgradeInfo()

        {
        }

        #endregion
    }
}
