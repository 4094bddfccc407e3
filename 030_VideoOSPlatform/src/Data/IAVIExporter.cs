using System;
using System.Collections.Generic;
using System.Drawing;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Abstract class for AVI export. Notice that it is an abstract class, and for all Expoters, only a few
    /// virtual methods exists. All required methods are abstract.
    /// 
    /// Not meant to be implemented by a 3rd Party, but Last error error code needed for advanced exceptiosn need to be known by programmers.
    /// </summary>
    public abstract class IAVIExporter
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
        /// Video will be combined horizontally the way they are ordered in list
        ///
        /// Note that items of different type may be mixed in the list in the future - but check
        /// Item.FQID.Kind == Kind.Camera before including in Cameralist.
        /// </summary>
        public abstract List<Item> CameraList { get; set; }
        /// <summary>
        /// List of microphone to export from
        /// Audio will be combined in the way same camera positions as cameras is ordered in list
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
        /// Setting to include timestamps when exported
        /// </summary>
        public abstract bool Timestamp { get; set; }
        /// <summary>
        /// Name of codec to use for video export. First match is selected if codec not found.
        /// </summary>
        public abstract String Codec { get; set; }
        /// <summary>
        /// Frame rate of time exported - not necessarily the same as actually image taken. The relation to the image taken
        /// depends on the start end time set in StartExport
        /// </summary>
        public abstract int FrameRate { get; set; }

        /// <summary>
        /// Width of exported video
        /// </summary>
        public abstract int Width { get; set; }

        /// <summary>
        /// Height of exported video
        /// </summary>
        public abstract int Height { get; set; }

        /// <summary>
        /// Number of audio channels in audio - not actually used though will always be 2 as handled by MeltaLio
        /// </summary>
        public abstract int Channels { get; set; }

        /// <summary>
        /// Export sample rate of audio - not actually used though will always be 8000 as handled by MeltaLio
        /// </summary>
        public abstract int AudioSampleRate { get; set; }


        /// <summary>
        /// Sample depth - not actually used though will always be 16 as handled by MeltaLio
        /// </summary>
        public abstract int AudioSampleDepth { get; set; }

        /// <summary>
        /// Define the user-interface area (on a client image) that should be used for this export.
        /// Only pixels inside this window will be returned in generated AVI files.
        /// Use Window = Rectangle(0,0,0,0) to return full user interface.
        /// </summary>
        public abstract Rectangle Window { get; set; }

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
        /// Cancel AVI export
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
        /// Notification by SDK that this export is finished so ressources can be released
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
        /// Property to be used by application calling AVI Export.
        /// When exporting to server, server will add this name, to be used for web download.
        /// </summary>
        public virtual String ExportName { get; set; }

        /// <summary>
        /// Return a list of codec names. Cannot be called until some export settings have been defined, as option depends of these settings.
        /// Name depends on specific server.  Not recommended to be set unless you know the codec name
        /// available for connected recording server.
        /// 
        /// Example: "XPFFV" is the MeltaLio codec.
        /// </summary>
        public virtual String[] CodecList { get { return new String[] { }; } }

        /// <summary>
        /// Define image to be overlayed upon all exported frames.
        /// Use scaling to zoom/shrink the bitmap, and define (x,y) overlay position to be relative to the final scaled bitmap size.
        /// Data is only read when StartExport method has been called, so data is not copied in Bitmap object until then.
        /// </summary>
        /// <param name="overlayBitmap">source Bitmap</param>
        /// <param name="verticalOverlayPosition">Horizontal position of overlay , relative to client in-window pixels after scaling</param>
        /// <param name="horizontalOverlayPosition">vertical position of overlay , relative to client in-window pixels after scaling</param>
        /// <param name="scaleFactor">Zoom factor of overlay bitmap</param>
        /// <param name="ignoreAspect">Ignore aspect ratio when zooming overlay bitmap</param>
        /// <returns>true if supported</returns>
        public virtual bool SetOverlayImage(Bitmap overlayBitmap, int verticalOverlayPosition, int horizontalOverlayPosition, double scaleFactor, bool ignoreAspect)
        {
            // Subclasses that support overlays must override; the base always throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Extended AVI Export uses array of objects to describe scenes to export.
        /// Each element defines a start and endtime and a list of cameras to be exported in a single AVI file.
        ///
        /// As an example; if you beed five different AVI exports with a set of cameras, you only need regular export for the first set.
        /// For the subsequent sets, you need SequenceAviExportElement arrays only. In such arrays, elements can be added as wanted to
        /// create subsequent AVI files, which will be exported to the same filename (and path) injecting a sequence number at the end of
        /// the standard AVI filename, for example "Video-0.avi", "Video-1.avi", "Video-2.avi".
        /// </summary>
        /// <param name="sequences"></param>
        /// <returns></returns>
        public virtual bool StartExport(IEnumerable<SequenceAviExportElement> sequences)
        {
            // Sequence export is unsupported unless overridden.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Split AVI files when they are too large, and add sequence number to names.
        /// True is default EXPORT behavior.
        /// False means Export module will cancel export with error.
        /// </summary>
        public virtual bool AutoSplitExportFile {get;set;}

        /// <summary>
        /// Recommended AVI file size limit used to decide when a AVI file is too large, and auto-split is needed.
        /// Default value is 1,000,000 bytes.
        /// To match the 2Gbytes limit of AVI files, you can use the value 1,728,000,000;      
        /// </summary>
        public virtual int MaxAVIFileSize { get; set; }


        /// <summary>
        /// Get more detailed version of LastError.  Generally used to help triage a final error,
        /// and give more information about why the problem happened.
        /// </summary>
        public virtual int LastDetailedError { get { return 0; }  }
    }
}
