using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// .MKV exporter used to export video to Matroska files.
    /// </summary>
    public class MKVExporter : IExporter
    {
        private IMKVExporter _mkvExporter;

        /// <summary>
        /// Creates a new .MKV exporter
        /// </summary>
        public MKVExporter()
        {
            _mkvExporter = VideoOS.Platform.Util.InternalCommandService.Instance.CreateMKVExporter();
        }

        /// <summary>
        /// Initializes the export object
        /// </summary>
        public virtual void Init()
        {
            _mkvExporter.Init();
        }

        /// <summary>
        /// Releases the export object resources.
        /// </summary>
        public virtual void Close()
        {
            _mkvExporter.Close();
        }

        /// <summary>
        /// List of cameras to export video for.
        /// </summary>
        public virtual List<Item> CameraList
        {
            get => _mkvExporter.CameraList;
            set => _mkvExporter.CameraList = value;
        }

        /// <summary>
        /// List of audio to export
        /// </summary>
        public virtual List<Item> AudioList
        {
            get => _mkvExporter.AudioList;
            set => _mkvExporter.AudioList = value;
        }

        /// <summary>
        /// Gets or sets the path where the video are to be exported
        /// </summary>
        public virtual string Path
        {
            get => _mkvExporter.Path;
            set => _mkvExporter.Path = value;
        }

        /// <summary>
        /// Gets or sets name of the exported file
        /// </summary>
        public virtual string Filename
        {
            get => _mkvExporter.Filename;
            set => _mkvExporter.Filename = value;
        }

        /// <summary>
        /// Triggers export
        /// </summary>
        /// <param name="start">Export start time</param>
        /// <param name="end">Export end time</param>
        /// <returns>true if export started successfully</returns>
        public virtual bool StartExport(DateTime start, DateTime end)
        {
            return _mkvExporter.StartExport(start, end);
        }

        /// <summary>
        /// Gets a value indicating the progress of the export (0 to 100).
        /// </summary>
        public virtual int Progress => _mkvExporter.Progress;

        /// <summary>
        /// Cancels export.
        /// </summary>
        public virtual void Cancel()
        {
            _mkvExporter.Cancel();
        }

        /// <summary>
        /// Gets last error code (0 if no error)
        /// </summary>
        public virtual int LastError => _mkvExporter.LastError;

        /// <summary>
        /// Gets last detailed error code; the .MKV export has none beside LastError.
        /// </summary>
        public virtual int LastDetailedError => 0;

        /// <summary>
        /// Gets last error string
        /// </summary>
        public virtual string LastErrorString => _mkvExporter.LastErrorString;

        /// <summary>
        /// Ends export.
        /// </summary>
        public virtual void EndExport()
        {
            _mkvExporter.EndExport();
        }
    }
}
