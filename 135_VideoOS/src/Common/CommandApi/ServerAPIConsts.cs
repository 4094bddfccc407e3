namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Special consts
    /// </summary>
    public static class ServerAPIConsts
    {
        /// <summary>
        /// Special key for setting up global hotkey mapping
        /// </summary>
        public static readonly string GlobalConstant = "_Global_"; // key for global hotkeys

        /// <summary>
        /// Special key for setting up camera specific hotkey mapping
        /// </summary>
        public static readonly string CamerasConstant = "_Cameras_"; // key for camera specific hotkeys

        /// <summary>
        /// Special key for setting up microphone specific hotkey mapping
        /// </summary>
        public static readonly string MicrophonesConstant = "_Microphones_"; // key for microphone specific hotkeys

        /// <summary>
        /// Special key for setting up speaker specific hotkey mapping
        /// </summary>
        public static readonly string SpeakersConstant = "_Speakers_"; // key for speaker specific hotkeys

        /// <summary>
        /// Special key for setting up metadata device specific hotkey mapping
        /// </summary>
        public static readonly string MetadataConstant = "_MetadataDevices_"; // key for metadata specific hotkeys

        /// <summary>
        /// The protocol version (major, minor and revision digits, as ServerVersion.GetProtocolVersion
        /// forms it: 21.1 is 2110) of the first server with FIPS mode, 20.3, which also answers the
        /// newer client profile call.
        /// </summary>
        public const int FIPS_ENABLED_SERVER_VERSION = 2030;
    }
}
