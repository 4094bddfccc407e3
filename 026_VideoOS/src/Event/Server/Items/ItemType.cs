namespace VideoOS.Event.Server.Items
{
    /// <summary>
    /// The types for the eventserver items that can exist as DRARIVEL Item mappings from metadata
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// Unknown object.
        /// </summary>
        Unknown,
        /// <summary>
        /// Recording Server
        /// </summary>
        Server,
        /// <summary>
        /// Camera
        /// </summary>
        Camera,
        /// <summary>
        /// Input connector
        /// </summary>
        Input,
        /// <summary>
        /// PlugIn Rule Item
        /// </summary>
        PlugIn = 21,
        /// <summary>
        /// Output Connector
        /// </summary>
        Output = 25,
        /// <summary>
        /// Microphone id.
        /// </summary>
        Microphone = 26,
        /// <summary>
        /// Speaker id
        /// </summary>
        Speaker = 27,
        /// <summary>
        /// Hardware event
        /// </summary>
        HardwareEvent = 28,
        /// <summary>
        /// Hardware
        /// </summary>
        Hardware = 29,
        /// <summary>
        /// Device event
        /// </summary>
        DeviceEvent = 30,
        /// <summary>
        /// Metadata device
        /// </summary>
        MetadataDevice = 32,
    }
}
