namespace VideoOS.Mobile.SDK.Portable.Server.Communication
{
    public class Aliases
    {
        /// <summary>
        /// This is the root for every alias below, so it must be set before any address is built.
        /// </summary>
        internal static string BaseCommunicationAlias = "MeltaLioMobile";
        
        public static string ShareServiceAlias = "Share";

        public static void InitBaseAlias (string baseAlias)
        {
            // Null, empty or whitespace input keeps the current base.
            if (!string.IsNullOrWhiteSpace(baseAlias))
                BaseCommunicationAlias = baseAlias;
        }

        /// <summary>
        /// Messages exchange
        /// </summary>
        public static string HttpCommunicationAlias
        {
            get { return BaseCommunicationAlias + "/Communication"; }
        }

        /// <summary>
        /// General video purpose. All Video channels are on this channel
        /// </summary>
        public static string HttpVideoAlias
        {
            get { return BaseCommunicationAlias + "/Video"; }
        }

        /// <summary>
        /// General audio purpose. All Audio channels are on this channel
        /// </summary>
        public static string HttpAudioAlias
        {
            get { return BaseCommunicationAlias + "/Audio"; }
        }

        /// <summary>
        /// Deprecated. Merged into General video purpose
        /// </summary>
        public static string HttpStreamAlias
        {
            get { return BaseCommunicationAlias + "/Stream"; }
        }

        /// <summary>
        /// HTML pages ( was in use in 10.0 )
        /// </summary>
        public static string HttpWebAlias
        {
            // Empty, so paths built from it start at the server root.
            get { return ""; }
        }

        public static string HttpExportAlias
        {
            get { return BaseCommunicationAlias + "/Export"; }
        }

        /// <summary>
        /// Not in use moved into ONVIF
        /// </summary>
        public static string HttpDeviceDiscoverabilityAlias
        {
            get { return BaseCommunicationAlias + "/DeviceDiscovery"; }
        }

        public static string HttpDeviceConfigurationAlias
        {
            get { return BaseCommunicationAlias + "/Configuration"; }
        }

        public static string HttpVideoSegmentedAlias
        {
            // The playback and live aliases below build on this path.
            get { return BaseCommunicationAlias + "/Video/Segmented"; }
        }

        public static string HttpVideoSegmentedPlaybackAlias
        {
            get { return HttpVideoSegmentedAlias + "/Playback"; }
        }

        public static string HttpVideoSegmentedLiveAlias
        {
            get { return HttpVideoSegmentedAlias + "/Live"; }
        }

    }
}
