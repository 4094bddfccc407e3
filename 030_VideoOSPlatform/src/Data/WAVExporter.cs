using System;
using System.Collections.Generic;
using System.Security.Permissions;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Class providing audio data management using the native MeltaLio Common Data Access (CDA) functionality.
    /// </summary>
    public class WAVExporter
    {
        /// <summary>
        /// Every member of this class forwards to this instance; it is created once in the
        /// constructor and never replaced.
        /// </summary>
        private IWAVExporter _wavExporter;

        /// <summary>
        /// Initialize the WAVExporter with default values
        /// </summary>
        public WAVExporter()
        {
            // Defaults are applied here, before Init: 1 channel, 8000 Hz, 16-bit, i.e. 8000 × 16 ×
            // 1 = 128000 bits, 16000 bytes per second of uncompressed audio.
            _wavExporter = InternalCommandService.Instance.CreateWAVExporter();
            _wavExporter.Channels = 1;
            _wavExporter.AudioSampleRate = 8000;
            _wavExporter.AudioSampleDepth = 16;
        }

        /// <summary>
        /// Initialize the WAVExporter
        /// Use it to set up objects and threads within a WAVExporter object.
        /// Avoid initializing objects in the constructor.  By using Init you can defer intensive operations to non-UI threads.
        /// </summary>
        public virtual void Init()
        {
            // Init is separate from the constructor so heavier setup can run off the UI thread;
            // Close followed by Init reopens the exporter.
            _wavExporter.Init();
        }


        /// <summary>
        /// Close all the internal resources used by the Exporter class.
        /// </summary>
        /// <remarks>
        /// Re-open the communication with the Init method.
        /// Recommended to call Close before disposing the WAVExporter object.
        /// </remarks>
        public virtual void Close()
        {
            _wavExporter.Close();
        }

        /// <summary>
        /// The list of audio items to include in the export.
        /// </summary>
        public virtual List<Item> AudioList
        {
            // The LinkDemand requires callers to have unmanaged code permission at link time,
            // because the value is handed straight to the inner exporter.
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                return _wavExporter.AudioList;
            }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            set
            {
                _wavExporter.AudioList = value;
            }
        }

        /// <summary>
        /// Set the path where the exported files will be saved.
        /// </summary>
        public virtual string Path
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            set
            {
                _wavExporter.Path = value;
            }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get { return _wavExporter.Path; }
        }

        /// <summary>
        /// Indicates whether to export files to disk.
        /// </summary>
        /// <returns>true when the files are exported.</returns>
        public virtual bool ExportToDisk
        {
            // Unlike most properties here, the disk and media-burner flags carry no LinkDemand.
            get
            {
                return _wavExporter.ExportToDisk;
            }
            set
            {
                _wavExporter.ExportToDisk = value;
            }
        }

        /// <summary>
        /// Indicates whether to save the files to a CD or a DVD on an Archive Storage Explorer
        /// compliant drive.
        /// </summary>
        /// <returns>true when the files are exported.</returns>
        public virtual bool ExportToMediaBurner
        {
            get
            {
                return _wavExporter.ExportToMediaBurner;
            }
            set
            {
                _wavExporter.ExportToMediaBurner = value;
            }
        }

        /// <summary>
        /// When exporting to media this property is used to specify the CD drive.
        /// </summary>
        public virtual char MediaBurnerDriverLetter
        {
            get
            {
                return _wavExporter.MediaBurnerDriverLetter;
            }
            set
            {
                _wavExporter.MediaBurnerDriverLetter = value;
            }
        }

        /// <summary>
        /// Set the name of the directory where the exported files will be saved.
        /// </summary>
        public virtual string ExportName
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            set
            {
                _wavExporter.ExportName = value;
            }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                return _wavExporter.ExportName;
            }
        }

        /// <summary>
        /// Sets the name of the exported file. Only valid when exporting to disk, and only one item is in the audio list.
        /// </summary>
        public virtual string FileName
        {
            // The setter has no LinkDemand while the getter does, so callers may set FileName
            // without the permission they need to read it.
            set
            {
                _wavExporter.FileName = value;
            }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                return _wavExporter.FileName;
            }
        }

        /// <summary>
        /// The codec used when encoding audio.
        /// </summary>
        public virtual string Codec
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            set
            {
                _wavExporter.Codec = value;
            }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                return _wavExporter.Codec;
            }
        }


        /// <summary>
        /// An alphabetically sorted list of all the avaialble Codecs on the current workstation or media server.
        /// </summary>
        public virtual string[] CodecList
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get { return _wavExporter.CodecList; }
        }

        /// <summary>
        /// Number of audio channels in the to be exported file.
        /// </summary>
        public virtual int Channels
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get { return _wavExporter.Channels; }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            set { _wavExporter.Channels = value; }
        }


        /// <summary>
        /// Audio sample rate in the to be exported file.
        /// </summary>
        public virtual int AudioSampleRate
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get { return _wavExporter.AudioSampleRate; }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            set { _wavExporter.AudioSampleRate = value; }
        }


        /// <summary>
        /// Audio sample depth in the to be exported file 
        /// Default is 16.
        /// </summary>
        public virtual int AudioSampleDepth
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get { return _wavExporter.AudioSampleDepth; }
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            set { _wavExporter.AudioSampleDepth = value; }
        }


        /// <summary>
        /// Start exporting data
        /// Use LastError and LastErrorString to get extended error information.
        /// </summary>
        /// <remarks>
        /// This method will perform the export from start to finish in the current thread.
        /// This method will return when that export has been completed.
        /// </remarks>
        /// <param name="start">DateTime denoting the start of the export</param>
        /// <param name="end">DateTime denoting the end of the export</param>
        /// <returns>true when the export succeeded. Use LastError and LastErrorString to get extended error information.</returns>
        public virtual bool StartExport(DateTime start, DateTime end)
        {
            // Runs synchronously on the calling thread and returns only when the export ends, so
            // Cancel has to come from another thread.
            return _wavExporter.StartExport(start, end);
        }


        /// <summary>
        /// Get the progress of the current export (or last export) as a percent
        /// </summary>
        /// <returns>int the precent progress where 0-100 represents 0-100%</returns>
        public virtual int Progress
        {
            // Covers the current or the most recent export, so it can read as complete before a
            // new export starts.
            get { return _wavExporter.Progress; }
        }

        /// <summary>
        /// Must be called in a different thread than StartExport - will block otherwise.
        /// Cancels an ongoing export.
        /// </summary>
        public virtual void Cancel()
        {
            // Calling this on the thread running StartExport blocks, because that thread is busy
            // until the export returns.
            _wavExporter.Cancel();
        }


        /// <summary>
        /// Get the LastError for the WAVExporter. These values are not officially documented, but refer to the old MIPEX lasterror returned.
        /// Successfully complete exports will not reset this value - please check the progress method and file names for completion notification.
        /// A return value of 0 indicates that no errors have occured.
        /// </summary>
        public virtual int LastError
        {
            // A successful export does not reset this, so a non-zero value may belong to an
            // earlier export; use Progress to judge completion.
            get { return _wavExporter.LastError; }
        }


        /// <summary>
        /// Get the last detailed error code for the WAVExporter.
        /// </summary>
        public virtual int LastDetailedError
        {
            get { return _wavExporter.LastDetailedError; }
        }

        /// <summary>
        /// Get a text error description for the last error returned by the WAVExporter
        /// </summary>
        public virtual string LastErrorString
        {
            get { return _wavExporter.LastErrorString; }
        }

        /// <summary>
        /// Free Resources used by the WAVExporter instance.  
        /// </summary>
        public virtual void EndExport()
        {
            // Separate from Close: this releases what the export used, while Close releases the
            // exporter's internal resources.
            _wavExporter.EndExport();
        }
    }
}
