using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// .AVI exporter used to export video to .AVI files, with or without export format.
    /// </summary>
    public class AVIExporter : IExporter
    {
        /// <summary>
        /// Constant for vertical position of overlay, top of image.
        /// </summary>
        public const int VerticalOverlayPositionTop = 0;

        /// <summary>
        /// Constant for vertical position of overlay, center of image.
        /// </summary>
        public const int VerticalOverlayPositionCentered = 1;

        /// <summary>
        /// Constant for vertical position of overlay, bottom of image.
        /// </summary>
        public const int VerticalOverlayPositionBottom = 2;

        /// <summary>
        /// Constant for horizontal position of overlay, left of width of image.
        /// </summary>
        public const int HorizontalOverlayPositionLeft = 0;

        /// <summary>
        /// Constant for horizontal position of overlay, center of width of image.
        /// </summary>
        public const int HorizontalOverlayPositionCentered = 1;

        /// <summary>
        /// Constant for horizontal position of overlay, right of width of image.
        /// </summary>
        public const int HorizontalOverlayPositionRight = 2;

        private IAVIExporter _aviExporter;

        /// <summary>
        /// Creates a new .AVI exporter
        /// </summary>
        public AVIExporter()
        {
            // All members of this class delegate to an exporter obtained from the platform's
            // command service. This class holds no export state of its own.
            _aviExporter = VideoOS.Platform.Util.InternalCommandService.Instance.CreateAVIExporter();
        }

        /// <summary>
        /// Initializes the export object
        /// </summary>
        public virtual void Init()
        {
            _aviExporter.Init();
        }
        /// <summary>
        /// Releases the export object resources.
        /// </summary>
        public virtual void Close()
        {
            _aviExporter.Close();
        }

        /// <summary>
        /// List of cameras to export video for.
        /// </summary>
        public virtual List<Item> CameraList
        {
            get => _aviExporter.CameraList;
            set => _aviExporter.CameraList = value;
        }

        /// <summary>
        /// List of audio to export
        /// </summary>
        public virtual List<Item> AudioList
        {
            get => _aviExporter.AudioList;
            set => _aviExporter.AudioList = value;
        }

        /// <summary>
        /// Gets or sets the path where the video are to be exported
        /// </summary>
        public virtual string Path
        {
            get => _aviExporter.Path;
            set => _aviExporter.Path = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exported video is saved to disk. Can be combined with ExportToMediaBurner.
        /// </summary>
        public virtual bool ExportToDisk
        {
            get => _aviExporter.ExportToDisk;
            set => _aviExporter.ExportToDisk = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exported video is written to media cd/dvd writer. Can be combined with ExportToDisk.
        /// </summary>
        public virtual bool ExportToMediaBurner
        {
            get => _aviExporter.ExportToMediaBurner;
            set => _aviExporter.ExportToMediaBurner = value;
        }

        /// <summary>
        /// Gets or sets DriverLetter for media cd/dvd writer to use for StartExport.
        /// </summary>
        public virtual char MediaBurnerDriverLetter
        {
            get => _aviExporter.MediaBurnerDriverLetter;
            set => _aviExporter.MediaBurnerDriverLetter = value;
        }

        /// <summary>
        /// Gets or sets name/title of the exported video
        /// </summary>
        public virtual string ExportName
        {
            get => _aviExporter.ExportName;
            set => _aviExporter.ExportName = value;
        }

        /// <summary>
        /// Gets or sets name of the exported file (plus path, if set)
        /// </summary>
        public virtual string Filename
        {
            get => _aviExporter.Filename;
            set => _aviExporter.Filename = value;
        }

        /// <summary>
        /// Gets or sets a value indicating if any timestamp should be burned in on the exported image
        /// </summary>
        public virtual bool Timestamp
        {
            get => _aviExporter.Timestamp;
            set => _aviExporter.Timestamp = value;
        }

        /// <summary>
        /// Gets or sets the codec of the exported image. Current servers supports DirectX codecs and MJPEG and Microsoft codecs and H264/MPEG-4 AVC And H265/HEVC codecs and MPEG-4 ASP codecs. Use 'Video compression' for DirectX codecs, 'Microsoft Video 1' for Microsoft, 'Unicode MJPEG' for MJPEG or 'Uncompressed' for no compression.
        /// </summary>
        public virtual string Codec
        {
            get => _aviExporter.Codec;
            set => _aviExporter.Codec = value;
        }

        /// <summary>
        /// Returns a list of codecs supported by .AVI exporter. Used for populating the UI with available codecs.
        /// </summary>
        public virtual string[] CodecList => _aviExporter.CodecList;

        /// <summary>
        /// Gets or sets the frame rate of the exported video. If this value is -1, all frames are exported.
        /// </summary>
        public virtual int FrameRate
        {
            get => _aviExporter.FrameRate;
            set => _aviExporter.FrameRate = value;
        }

        /// <summary>
        /// Gets or sets the width of the exported video. If this value is -1, all frames use the width they were originally stored in.
        /// </summary>
        public virtual int Width
        {
            get => _aviExporter.Width;
            set => _aviExporter.Width = value;
        }

        /// <summary>
        /// Gets or sets the height of the exported video. If this value is -1, all frames use the height they were originally stored in.
        /// </summary>
        public virtual int Height
        {
            get => _aviExporter.Height;
            set => _aviExporter.Height = value;
        }

        /// <summary>
        /// Gets or sets the number of audio channels in the exported file
        /// </summary>
        public virtual int Channels
        {
            get => _aviExporter.Channels;
            set => _aviExporter.Channels = value;
        }

        /// <summary>
        /// Gets or sets sample rate of the audio in the exported file.
        /// </summary>
        public virtual int AudioSampleRate
        {
            get => _aviExporter.AudioSampleRate;
            set => _aviExporter.AudioSampleRate = value;
        }

        /// <summary>
        /// Gets or sets sample depth of the audio in the exported file
        /// </summary>
        public virtual int AudioSampleDepth
        {
            get => _aviExporter.AudioSampleDepth;
            set => _aviExporter.AudioSampleDepth = value;
        }

        /// <summary>
        /// Gets or sets the x size and y size of a window to export video into. If unset, the exporter tries to guess a ratio based on the Width and Height settings.
        /// </summary>
        public virtual Rectangle Window
        {
            get => _aviExporter.Window;
            set => _aviExporter.Window = value;
        }

        /// <summary>
        /// Gets or sets a value indicating if the export should automatically split the export file.
        /// </summary>
        public virtual bool AutoSplitExportFile
        {
            get => _aviExporter.AutoSplitExportFile;
            set => _aviExporter.AutoSplitExportFile = value;
        }

        /// <summary>
        /// Gets or sets max export file size in MB to export to. When this size has been exceeded, the export automatically creates a new file. Only used if AutoSplitExportFile is set to true.
        /// </summary>
        public virtual int MaxAVIFileSize
        {
            get => _aviExporter.MaxAVIFileSize;
            set => _aviExporter.MaxAVIFileSize = value;
        }

        /// <summary>
        /// Sets an image that should be overlaid on top of the export. The image can be positioned and scaled with this call.
        /// </summary>
        /// <param name="overlayBitmap">bitmap to use for overlay (null to remove overlay).</param>
        /// <param name="verticalOverlayPosition">position (VerticalOverlayPositionTop, VerticalOverlayPositionCentered or VerticalOverlayPositionBottom).</param>
        /// <param name="horizontalOverlayPosition">position (HorizontalOverlayPositionRight, HorizontalOverlayPositionCentered or HorizontalOverlayPositionLeft).</param>
        /// <param name="scaleFactor">Scale factor for image</param>
        /// <param name="ignoreAspect">If true, ignore the aspect ratio of the overlay image.</param>
        /// <returns>true if the image was set</returns>
        public virtual bool SetOverlayImage(Bitmap overlayBitmap, int verticalOverlayPosition, int horizontalOverlayPosition, double scaleFactor, bool ignoreAspect)
        {
            // The position arguments take the integer constants declared above. Vertical and
            // horizontal values share the range 0 to 2 but have different meanings.
            return _aviExporter.SetOverlayImage(overlayBitmap, verticalOverlayPosition, horizontalOverlayPosition, scaleFactor, ignoreAspect);
        }

        /// <summary>
        /// Triggers export
        /// </summary>
        /// <param name="start">Export start time</param>
        /// <param name="end">Export end time</param>
        /// <returns>true if export started successfully</returns>
        public virtual bool StartExport(DateTime start, DateTime end)
        {
            // The result shows only whether the export was started. Poll Progress, then check
            // LastError, LastDetailedError and LastErrorString for the outcome.
            return _aviExporter.StartExport(start, end);
        }

        /// <summary>
        /// Triggers export.  Only for export to disk (export to media burner of several files at a time is not currently supported)
        /// </summary>
        /// <param name="sequences">Export contents and settings</param>
        /// <returns>true if export started successfully</returns>
        public virtual bool StartExport(System.Collections.Generic.IEnumerable<SequenceAviExportElement> sequences)
        {
            // Each sequence carries its own camera and time span. The CameraList, start and end
            // settings are given per sequence instead of once.
            return _aviExporter.StartExport(sequences);
        }

        /// <summary>
        /// Gets a value indicating the progress of the export (0 to 100).
        /// </summary>
        public virtual int Progress => _aviExporter.Progress;

        /// <summary>
        /// Cancels export.
        /// </summary>
        public virtual void Cancel()
        {
            // Cancel stops a running export. EndExport and Close are separate calls for finishing
            // the export and for releasing resources.
            _aviExporter.Cancel();
        }

        /// <summary>
        /// Gets last error code (0 if no error)
        /// </summary>
        public virtual int LastError => _aviExporter.LastError;

        /// <summary>
        /// Gets last detailed error code
        /// </summary>
        public virtual int LastDetailedError => _aviExporter.LastDetailedError;

        /// <summary>
        /// Gets last error string
        /// </summary>
        public virtual string LastErrorString => _aviExporter.LastErrorString;

        /// <summary>
        /// Ends export.
        /// </summary>
        public virtual void EndExport()
        {
            _aviExporter.EndExport();
        }

    }

    /// <summary>
    /// Export settings for a sequence to export
    /// </summary>
    public class SequenceAviExportElement{
        /// <summary>
        /// Start time for the sequence
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// End timestamp for the sequence
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// Camera. Must be a video device.
        /// </summary>
        public Item Camera { get; set; }
        /// <summary>
        /// Optional overlay title
        /// </summary>
        public string OverlayText { get; set; }
    }
}
