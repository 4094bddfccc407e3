using System.Collections.Generic;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    /// <summary>
    /// Interface for camerera Capabilities
    /// </summary>
    public interface ICapabilities
    {
        /// <summary>
        /// Capabilities supported by the server
        /// </summary>
        Dictionary<string, string> Capabilities { get; }
    }
    

    /// <summary>
    /// Interface for cameraCapabilities
    /// </summary>
    public interface ICameraCapabilities
    {
        /// <summary>
        /// Indicates whether live streaming is enabled
        /// </summary>
        bool LiveEnabled { get; }

        /// <summary>
        /// Indicates whether playback is enabled
        /// </summary>
        bool PlaybackEnabled { get; }

        /// <summary>
        /// Indicates whether Ptz is enabled
        /// </summary>
        bool PtzEnabled { get; }

        /// <summary>
        /// Indicates whether capability of GetPresets is enabled
        /// </summary>
        bool GetPresetsEnabled { get; }

        /// <summary>
        /// Indicates whether capability of ExportAvi is enabled
        /// </summary>
        bool ExportAviEnabled { get; }

        /// <summary>
        /// Indicates whether capability of ExportDatabase is enabled
        /// </summary>
        bool ExportDatabaseEnabled { get; }

        /// <summary>
        /// Indicates whether capability of ExpotrtJpeg is enabled
        /// </summary>
        bool ExportJpegEnabled { get; }

        /// <summary>
        /// Indicates whether capability of GetSequences is enabled
        /// </summary>
        bool GetSequencesEnabled { get; }
    }
}
