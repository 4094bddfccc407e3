namespace VideoOS.EventServer.Common.Domain.Items
{
    public enum ItemType
    {
        /// <summary>
        /// Unknown is 0 and so is the default value; Server, Camera and Input follow implicitly as
        /// 1, 2 and 3.
        /// </summary>
        Unknown,

        /// <summary>
        /// A complete server (Server)
        /// </summary>
        Server,

        /// <summary>
        /// A cam enabled in a server
        /// </summary>
        Camera,

        /// <summary>
        /// An input port in a server
        /// </summary>
        Input,

        /// <summary>
        /// Values are explicit from here, leaving 4 to 20 unassigned; existing numbers must not
        /// change, since the number is what a stored or sent value holds.
        /// </summary>
        PlugIn = 21,

        Output = 25, Microphone = 26,

        Speaker = 27,

        HardwareEvent = 28,

        Hardware = 29,

        /// <summary>
        /// Device event device (The device is defined in MS integration)
        /// </summary>
        DeviceEvent = 30,

        /// <summary>
        /// 31 is not assigned.
        /// </summary>
        MetadataDevice = 32,

        /// <summary>
        /// The names the common cache (264) gives: the management server's event types by source
        /// (server events as inputs, recorder and hardware events), outputs, and registered
        /// services (as servers).
        /// </summary>
        InputUnit = Input,

        OutputUnit = Output,

        CameraEventType = DeviceEvent,

        HardwareEventType = HardwareEvent,

        System = Server,

        /// <summary>
        /// The names the events domain (087) uses: an input (Input) and a recording server (Server).
        /// </summary>
        InputEvent = Input,

        Recorder = Server,

        /// <summary>
        /// Values the event server (026) uses: rules, GIS map items, event types, the event and
        /// alarm triggers of rules, and devices of an event server host.
        /// </summary>
        Rule = 40,

        Gis = 41,

        EventType = 42,

        EventTriggerEvent = 43,

        EventTriggerAlarm = 44,

        Device = 45,
    }

    /// <summary>
    /// Plain string constants, so matches elsewhere depend on exact spelling and case.
    /// </summary>
    public static class ItemStates
    {
        public const string Error = "Error";
        public const string ErrorNoConnection = "ErrorNoConnection";
        public const string ErrorNotLicensed = "ErrorNotLicensed";

        public const string Enabled = "Enabled";
        public const string Started = "Started";
        public const string Recording = "Recording";
        public const string DbMoveInProgress = "DbMoveInProgress";
        public const string DbRepairInProgress = "DbRepairInProgress";
        public const string ErrorOverflow = "ErrorOverflow";
        public const string ErrorWritingGop = "ErrorWritingGop";
        public const string Motion = "Motion";
        public const string IOState = "IOState";
    }
}
