namespace VideoOS.Management.Common
{
    /// <summary>
    /// Contains constants for the Property Name values for <see cref="TaskMoveDeviceConfiguration"/>.
    /// </summary>
    public static class TaskMoveDevicePropertyName
    {
        /// <summary>
        /// MoveData decides whether recorded data follows the device to the target storage or stays
        /// behind.
        /// </summary>
        public const string Target = "target";
        public const string StorageId = "idStorage";
        public const string DeviceId = "idDevice";
        public const string DeviceName = "deviceName";
        public const string TargetStorageId = "idStorageTarget";
        public const string PathStorage = "storagePath";
        public const string MoveData = "moveData";
    }
}
