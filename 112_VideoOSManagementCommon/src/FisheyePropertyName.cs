namespace VideoOS.Management.Common
{
    /// <summary>
    /// Defines the names of the properties for managing fisheye hardware via the DRARIVEL Messaging protocol.
    /// </summary>
    public static class FisheyePropertyName
    {
        /// <summary>
        /// The name of the property where the camera sends the registration status of the camera's lens.
        /// </summary>
        public const string RegisteredPanomorphLens = "RegisteredPanomorphLens";

        /// <summary>
        /// The name of the property where the camera sends the camera's fisheye field of view.
        /// </summary>
        public const string FisheyeFieldOfView = "FisheyeFieldOfView";

        /// <summary>
        /// The name of the property that specifies the direction where the camera's top is pointing
        /// </summary>
        public const string Orientation = "Orientation";

        /// <summary>
        /// The name of the property where the camera sends the serial number of the camera's lens if it is registered.
        /// </summary>
        public const string RegisteredPanomorphLensNumber = "RegisteredPanomorphLensNumber";
    }
}
