namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Custom Event meta data names.
    /// These are intended to be inserted into Trigger Events put on the bus.
    /// </summary>
    public class EventMetadataNames
    {
        /// <summary>
        /// The targeted devices of this event.
        /// The string value is intended to be a list of the guids of the devices.
        /// </summary>
        public const string EventTargetDevices = "TargetDevices";
        /// <summary>
        /// Custom data to be added to general events.
        ///  The string value is intended to be a the data as xml, something along the lines of "<METADATA><DATA>DATASTRING</DATA></METADATA>"
        /// </summary>
        public const string CustomData = "CustomData";
    }
}
