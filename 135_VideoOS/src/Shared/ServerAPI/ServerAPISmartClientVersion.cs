/*
 * Copies Smart Client version details from an ISmartClientVersion into settable properties. This
 * includes a separate UpgradeInfo object describing where an upgrade can be fetched. The
 * parameterless constructor leaves all values at their defaults, with UpgradeInfo null and Beta 0
 * rather than -1.
 */
using System.Xml.Serialization;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Information about the Smart Client
    /// </summary>
    public class ServerAPISmartClientVersion
    {
        #region Wrapped properties

        /// <summary>
        /// Beta part of version, -1 if not informed
        /// </summary>
        public int Beta { get; set; }

        /// <summary>
        /// Full version string (Major.Minor.Revision or Major.Minor.Revision.Beta)
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// If true the Smart Client should be upgraded (download files and restart)
        /// </summary>
        public bool ForceUpgrade { get; set; }

        /// <summary>
        /// Major part of version
        /// </summary>
        public int Major { get; set; }

        /// <summary>
        /// Minor part of version
        /// </summary>
        public int Minor { get; set; }

        /// <summary>
        /// Revision part of version
        /// </summary>
        public string Revision { get; set; }

        /// <summary>
        /// Info about upgraded version
        /// </summary>
        public UpgradeInfo UpgradeInfo { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="smartClientVersion">version object from Admin API</param>
        public ServerAPISmartClientVersion(ISmartClientVersion smartClientVersion)
        {
            // Values are copied once, so later changes to the source are not reflected here.
            Beta = smartClientVersion.Beta;
            DisplayName = smartClientVersion.DisplayName;
            ForceUpgrade = smartClientVersion.ForceUpgrade;
            Major = smartClientVersion.Major;
            Minor = smartClientVersion.Minor;
            Revision = smartClientVersion.Revision;
            // A new UpgradeInfo is always built from the source's UpgradeInfo, and that
            // constructor reads its members. The source must therefore carry a non-null
            // UpgradeInfo, or this constructor throws.
            UpgradeInfo = new UpgradeInfo(smartClientVersion.UpgradeInfo);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ServerAPISmartClientVersion()
        {
        }

        #endregion
    }
}
