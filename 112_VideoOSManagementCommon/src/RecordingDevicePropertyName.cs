namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="RecordingDeviceConfiguration"/>.
    /// </summary>
    public static class RecordingDevicePropertyName
    {
        /// <summary>
        /// The "RecordingStorageId" property.
        /// </summary>
        /// <remarks>A <see cref="System.Guid"/>.</remarks>
        public const string RecordingStorageId = "RecordingStorageId";
        
        /// <summary>
        /// The "RecordingEnabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string RecordingEnabled = "RecordingEnabled";
        
        /// <summary>
        /// The "RecordingFramerate" property.
        /// </summary>
        /// <remarks>A <see cref="System.Double"/>.</remarks>
        public const string RecordingFramerate = "RecordingFramerate";
        
        /// <summary>
        /// The "PrebufferEnabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string PrebufferEnabled = "PrebufferEnabled";
        
        /// <summary>
        /// The "PrebufferInMemory" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string PrebufferInMemory = "PrebufferInMemory";
        
        /// <summary>
        /// The "PrebufferSeconds" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string PrebufferSeconds = "PrebufferSeconds";
        
        /// <summary>
        /// The "EdgeStorageEnabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string EdgeStorageEnabled = "EdgeStorageEnabled";
        
        /// <summary>
        /// The "EdgeStoragePlaybackEnabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string EdgeStoragePlaybackEnabled = "EdgeStoragePlaybackEnabled";
        
        /// <summary>
        /// The "RecordKeyframesOnly" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string RecordKeyframesOnly = "RecordKeyframesOnly";
        
        /// <summary>
        /// The "ManualRecordingTimeoutEnabled" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string ManualRecordingTimeoutEnabled = "ManualRecordingTimeoutEnabled";
        
        /// <summary>
        /// The "ManualRecordingTimeoutMinutes" property.
        /// </summary>
        /// <remarks>A <see cref="System.Int32"/>.</remarks>
        public const string ManualRecordingTimeoutMinutes = "ManualRecordingTimeoutMinutes";
        
        /// <summary>
        /// The "RecordOnRelatedDevices" property.
        /// </summary>
        /// <remarks>A <see cref="System.Boolean"/>.</remarks>
        public const string RecordOnRelatedDevices = "RecordOnRelatedDevices";
    }
}
