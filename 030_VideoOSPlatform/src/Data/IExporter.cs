using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Exports recorded data from cameras and audio devices.
    /// </summary>
    public interface IExporter
    {
        /// <summary>
        /// Initialize the exporter.
        /// </summary>
        void Init();

        /// <summary>
        /// Start the export of the given period.
        /// </summary>
        /// <param name="start">Start of the period.</param>
        /// <param name="end">End of the period.</param>
        /// <returns>True if the export started.</returns>
        bool StartExport(DateTime start, DateTime end);

        /// <summary>
        /// Close the exporter.
        /// </summary>
        void Close();

        /// <summary>
        /// Cancel the running export.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Cameras to export.
        /// </summary>
        List<Item> CameraList { get; set; }

        /// <summary>
        /// Audio devices to export.
        /// </summary>
        List<Item> AudioList { get; set; }

        /// <summary>
        /// Progress of the export.
        /// </summary>
        int Progress { get; }

        /// <summary>
        /// Last error.
        /// </summary>
        int LastError { get; }

        /// <summary>
        /// Last detailed error.
        /// </summary>
        int LastDetailedError { get; }

        /// <summary>
        /// Text of the last error.
        /// </summary>
        string LastErrorString { get; }

        /// <summary>
        /// Path to export to.
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// End the export.
        /// </summary>
        void EndExport();
    }
}
