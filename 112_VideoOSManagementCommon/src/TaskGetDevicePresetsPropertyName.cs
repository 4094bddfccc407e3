namespace VideoOS.Management.Common
{
    #region Class

    /// <summary>
    /// This class defines constants for property names for data assisting in running 
    /// the task for getting presets from a device.
    /// </summary>
    public static class TaskGetDevicePresetsPropertyName
    {
        /// <summary>
        /// Specified by the management server when calling GetDevicePresetsTask.
        /// The Id of the Recording Server where the Hardware Device is located.
        /// </summary>
        public const string IdRecorder = "idRecorder";

        /// <summary>
        /// Specified by the management server when calling GetDevicePresetsTask.
        /// The Id of the Device that we are retrieving the presets from.
        /// </summary>
        public const string IdDevice = "idDevice";

        /// <summary>
        /// Specified by the management server when calling GetDevicePresetsTask.
        /// The DB id of the temporary task placeholder that was created
        /// </summary>
        public const string IdSessionData = "sessionDataId";
    }

    #endregion
}
