namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel
{
    /// <summary>
    /// The values start at 100 so they stay clear of CameraPropertiesFrameRate values; the numbers
    /// may be persisted, so keep them unchanged.
    /// </summary>
    public enum CameraPropertiesImageQuality
    {
        /// <summary>
        /// The images will not be compressed
        /// </summary>
        Full = 100,

        /// <summary>
        /// The images will be compressed to good quality
        /// </summary>
        SuperHigh = 101,

        /// <summary>
        /// The images will be compressed to a high quality
        /// </summary>
        High = 102,

        /// <summary>
        /// The images will be compressed to medium quality
        /// </summary>
        Medium = 103,

        /// <summary>
        /// The images will be compressed to low quality
        /// </summary>
        Low = 104,
    }

    /// <summary>
    /// Zero means no frame rate cap, and larger values mean lower caps.
    /// </summary>
    public enum CameraPropertiesFrameRate
    {
        /// <summary>
        /// All captured images will be sent
        /// </summary>
        Unlimited = 0,

        /// <summary>
        /// Captured images will be sent up to 15 fps (10 fps due to iOS videodisplay)
        /// </summary>
        Medium = 1,

        /// <summary>
        /// Captured images will be sent up to 10 fps
        /// </summary>
        Low = 2
    }
}
