/*
 * Defines the URL path aliases used to reach server endpoints, each built by joining the base
 * alias with a path extension, plus a service type identifier and two service names.
 */
using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public static class Constants
    {

        public const string BaseCommunicationAlias = "MeltaLioMobile";

        /// <summary>
        /// Extensions are kept apart from the full aliases so ConnectionManager can append them to
        /// a custom alias, for example the alias followed by "/Communication".
        /// </summary>
        public const string CommunicationAliasExtension = "/Communication";
        public const string HttpCommunicationAlias = BaseCommunicationAlias + CommunicationAliasExtension;

        public const string VideoAliasExtension = "/Video";
        public const string HttpVideoAlias = BaseCommunicationAlias + VideoAliasExtension;

        public const string AudioAliasExtension = "/Audio";
        public const string HttpAudioAlias = BaseCommunicationAlias + AudioAliasExtension;

        public const string StreamAliasExtension = "/Stream";
        public const string HttpStreamAlias = BaseCommunicationAlias + StreamAliasExtension;

        /// <summary>
        /// The web alias adds no path segment at all.
        /// </summary>
        public const string HttpWebAlias = "";

        public const string ExportAliasExtension = "/Export";
        public const string HttpExportAlias = BaseCommunicationAlias + ExportAliasExtension;

        public const string DeviceDiscoverabilityAliasExtension = "/DeviceDiscovery";
        public const string HttpDeviceDiscoverabilityAlias = BaseCommunicationAlias + DeviceDiscoverabilityAliasExtension;

        public const string DeviceConfigurationAliasExtension = "/Configuration";
        public const string HttpDeviceConfigurationAlias = BaseCommunicationAlias + DeviceConfigurationAliasExtension;

        /// <summary>
        /// Both parts already contain "/Video", so HttpVideoSegmentedAlias is
        /// "MeltaLioMobile/Video/Video/Segmented".
        /// </summary>
        public const string VideoSegmentedAliasExtension = VideoAliasExtension + "/Segmented";
        public const string HttpVideoSegmentedAlias = HttpVideoAlias + VideoSegmentedAliasExtension;

        public const string VideoSegmentedPlaybackAliasExtension = "/Playback";
        /// <summary>
        /// The playback and live aliases extend the segmented video alias, so they inherit its
        /// whole prefix.
        /// </summary>
        public const string HttpVideoSegmentedPlaybackAlias = HttpVideoSegmentedAlias + VideoSegmentedPlaybackAliasExtension;

        public const string VideoSegmentedLiveAliasExtension = "/Live";
        public const string HttpVideoSegmentedLiveAlias = HttpVideoSegmentedAlias + VideoSegmentedLiveAliasExtension;

        /// <summary>
        /// This path starts at the server root and is not prefixed with the base alias.
        /// </summary>
        public const string ChangePasswordRelativePathExtension = "/idp/Identity/Account/Manage/ChangePassword";

        /// <summary>
        /// A static readonly field rather than a const, because a Guid value cannot be a C#
        /// constant.
        /// </summary>
        public static readonly Guid MobileServiceType = new Guid("{7510BBAE-DBA5-4C2E-B037-74A0222484C6}");
        public const string ShareServiceAlias = "Share";
        public const string WcfTrayServiceAlias = "TrayIconService";
    }
}
