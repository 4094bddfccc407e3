/*
 * Extends the clip options with raw output parameters (frame and audio sample rates, dimensions,
 * file name and split size, overlay image and position, scaling). They are plain properties that
 * raise no size-change event and are not written by the inherited WriteXml.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    class VideoClipFormatDataDRARIVEL : VideoClipFormatData
    {
        public int FrameRate { get; set; }
        public int AudioSampleRate { get; set; }
        public int AudioSampleDepth { get; set; }
        public int Channels { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string Filename { get; set; }
        public List<ExportSettings> AudioDevices { get; set; }
        public bool AutoSplitExportFile { get; set; }
        public int MaxFileSize { get; set; }
        public System.Drawing.Bitmap OverlayImage { get; set; }
        public int VerticalOverlayPosition { get; set; }
        public int HorizontalOverlayPosition { get; set; }
        public double ScaleFactor { get; set; }
        public bool IgnoreAspect { get; set; }
    }
}
