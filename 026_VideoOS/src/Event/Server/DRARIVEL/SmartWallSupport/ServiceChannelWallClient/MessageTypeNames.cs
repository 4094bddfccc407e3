using VideoOS.SCH.Clients.SmartClient;
namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    /// <summary>
    /// The names of the message types.
    /// </summary>
    public static class MessageTypeNames
    {
        /// <summary>
        /// A monitor was changed.
        /// </summary>
        public const string MonitorChangedTypeName = "MonitorChanged";

        /// <summary>
        /// The view of a monitor was changed.
        /// </summary>
        public const string MonitorViewChangedTypeName = "MonitorViewChanged";

        /// <summary>
        /// A video wall was changed.
        /// </summary>
        public const string VideoWallChangedTypeName = "VideoWallChanged";

        /// <summary>
        /// A recording server was activated.
        /// </summary>
        public const string RecordingServerActivatedTypeName = "RecordingServerActivated";
    }
}
