namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines the names of the properties. Use these constants to specify the properties
    /// with the Functions.Value parameter.
    /// </summary>
    public static class FunctionMoveHardwarePropertyName
    {
        /// <summary>
        /// The name of the property that specifies whether moving of the hardware devices should be allowed, if the RecordingServer that the operation
        /// wants to move from is not functional.
        /// </summary>
        public const string IgnoreSourceRecordingServer = "ignoreSourceRecordingServer";
        
        /// <summary>
        /// The name of the property that specifies the RecordingServer that the hardware devices will be moved to. 
        /// </summary>
        public const string DestinationRecordingServer = "DestinationRecordingServer";

        /// <summary>
        /// The name of the property that specifies the storage that the recordings related to the move will be moved to. 
        /// </summary>
        public const string DestinationStorage = "DestinationStorage";
    }
}
