using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Abstract class for MKV export. Notice that it is an abstract class, and for all Exporters, only a few
    /// virtual methods exists. All required methods are abstract.
    /// 
    /// Not meant to be implemented by a 3rd Party, but Last error error code needed for advanced exceptions need to be known by programmers.
    /// </summary>
	public abstract class IMKVExporter
    {
        /// <summary>
        /// Initialize exporter
        /// Set default settings
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Release exporter
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// List of cameras to export from
        ///
        /// Note that items of different type may be mixed in the list in the future - but check
        /// Item.FQID.Kind == Kind.Camera before including in Cameralist.
        /// </summary>
        public abstract List<Item> CameraList { get; set; }

        /// <summary>
        /// List of microphone to export from
        /// Audio will be combined in the way same microphone positions as microphones is ordered in list
        ///
        /// Note that items of different type may be mixed in the list in the future - but check
        /// Item.FQID.Kind == Kind.Microfon before including in AudioList.
        /// </summary>
        public abstract List<Item> AudioList { get; set; }

        /// <summary>
        /// Path to export folder
        /// Filename will be added at export time if needed
        /// </summary>
        public abstract String Path { get; set; }

        /// <summary>
        /// Name of single export file
        /// Path will not be included.
        /// </summary>
        public abstract String Filename { get; set; }

        /// <summary>
        /// Check all settings and start export
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <returns>True if all settings can be accepted</returns>
        public abstract bool StartExport(DateTime start, DateTime end);

        /// <summary>
        /// 0-100% progress
        /// 
        /// </summary>
        public abstract int Progress { get; }

        /// <summary>
        /// Cancel MKV export
        /// </summary>
        public abstract void Cancel();

        /// <summary>
        /// Get advanced error code from last operation - available after Close().
        /// 
        /// </summary>
        public abstract int LastError { get; }

        /// <summary>
        /// Text description of Last error
        /// </summary>
        public abstract String LastErrorString { get; }

        /// <summary>
        /// Notification by SDK that this export is finished
        /// </summary>
        public abstract void EndExport();


        /// <summary>
        /// Default is true. If true, export writes to disk in location described by other parameters.
        /// If false, result is pumped to Selected recording server - which may cause video format conversion.
        /// One example is to use false to export to on-disk to MeltaLio Mobile Server, which can then be downloaded to Smart Phone.
        /// </summary>
        public virtual bool ExportToDisk { get; set; }

        /// <summary>
        /// Find first compatible media burner driver and export to that.
        /// Only supported now when ExportToDisk=true
        /// 
        /// Default value is false
        /// </summary>
        public virtual bool ExportToMediaBurner { get; set; }

        /// <summary>
        /// Selected driver letter of CD/DVD drive to load with game
        /// </summary>
        public virtual char MediaBurnerDriverLetter { get; set; }

        /// <summary>
        /// Property to be used by application calling MKV Export.
        /// When exporting to server, server will add this name, to be used for web download.
        /// </summary>
        public virtual String ExportName { get; set; }
    }
}
