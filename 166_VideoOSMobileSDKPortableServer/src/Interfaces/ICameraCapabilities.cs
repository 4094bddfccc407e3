namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Camera capabilities from server capabilities request
    /// </summary>
    public interface ICameraCapabilities : IStreamingDeviceCapabilities
    {
        /// <summary>
        /// PTZ request enabled
        /// </summary>
        bool PtzEnabled { get; }

        /// <summary>
        /// Request for presets is enabled
        /// </summary>
        bool GetPresetsEnabled { get; }

        /// <summary>
        /// Request to export AVI is enabled
        /// </summary>
        bool ExportAviEnabled { get; }

        /// <summary>
        /// Request to export database is enabled
        /// </summary>
        bool ExportDatabaseEnabled { get; }

        /// <summary>
        /// Request to export JPEG is enabled
        /// </summary>
        bool ExportJpegEnabled { get; }

        /// <summary>
        /// Request for sequences is enabled
        /// </summary>
        bool GetSequencesEnabled { get; }
    }
}
