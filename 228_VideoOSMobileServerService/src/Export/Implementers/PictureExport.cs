/*
 * Exports one still image. Process fetches the recorded JPEG frame nearest to the entry's start
 * time from the first camera. It writes a 128x128 aspect-kept thumbnail and, unless only the
 * thumbnail is wanted, the full image (optionally converted), then closes the video source. State
 * is Completed after a full export and -1 on a missing image or any error; otherwise it is
 * unchanged.
 */
namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using VideoOS.Mobile.Portable;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Platform.Data;

    /// <summary>
    /// Export of a single image.
    /// </summary>
    internal class PictureExport : IExportSubEntry
    {
        /// <summary>
        /// Optional transform applied to the full-size JPEG bytes before saving; the thumbnail
        /// never passes through it.
        /// </summary>
        public delegate byte[] Convertor(byte[] data);

        private int _state;
        private readonly IExportEntry _entry;
        private readonly Convertor _convertor;
        private readonly bool _thumbnailOnly;
        private JPEGVideoSource _jpegVideoSource;
        /// <summary>
        /// Serializes assignment and closing of _jpegVideoSource between Process and Close.
        /// </summary>
        private readonly object _videoSourceLocker = new object();

        public PictureExport(IExportEntry entry, Convertor convertor = null, bool thumbnailOnly = false)
        {
            _entry = entry;
            _convertor = convertor;
            _thumbnailOnly = thumbnailOnly;
        }

        public void Process(IEnumerable<CameraRelatedItems> camera, ISizeLimitation sizeLimitation, IExportOperations exportOperations)
        {
            try
            {
                lock (_videoSourceLocker)
                {
                    // Only the first camera is used; an empty sequence throws and ends with state
                    // -1.
                    _jpegVideoSource = new JPEGVideoSource(camera.First().Camera);
                }
                _jpegVideoSource.Compression = 100;
                _jpegVideoSource.Init();
                // The ticks are reused with the kind set to UTC and no conversion, so StartTime
                // must already hold UTC ticks.
                DateTime requestedTime = new DateTime(_entry.Params.StartTime.Ticks, DateTimeKind.Utc);

                var jpegData = _jpegVideoSource.GetNearest(requestedTime) as JPEGData;

                if (jpegData?.Bytes != null)
                {
                    // Update thumbnail
                    byte[] bytes =
                        VideoOS.Mobile.VideoSource.ImageUtils.Convert(
                            jpegData.Bytes, ImageFormat.Jpeg, ConvertThumnail);

                    WriteDataToFile(bytes, _entry.ThumbsName);

                    // In thumbnail-only mode the state is not set here, so it keeps its earlier
                    // value, which is 0 on a fresh instance.
                    if (!_thumbnailOnly)
                    {
                        // Store out snapshot data
                        byte[] data = jpegData.Bytes;
                        if (_convertor != null)
                        {
                            data = _convertor(jpegData.Bytes);
                        }

                        WriteDataToFile(data, _entry.Params.ExportName);
                        _state = (int)ServerState.Completed;
                    }
                }
                else
                {
                    _state = -1;
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "PictureExport.Process");
                _state = -1;
            }
            // Runs after both success and failure, so the video source is released on every path
            // through Process.
            Close();
        }

        public void Close()
        {
            try
            {
                lock (_videoSourceLocker)
                {
                    if (_jpegVideoSource != null)
                    {
                        _jpegVideoSource.Close();
                        _jpegVideoSource = null;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "PictureExport.Close");
            }
        }
        
        public int State => _state;

        public string ExportName => _entry.Params.ExportName;

        private Bitmap ConvertThumnail(Bitmap original)
        {
            return VideoOS.Mobile.VideoSource.ImageUtils.ResizeAspect(original, 128, 128);
        }

        private void WriteDataToFile(byte[] data, string fileName)
        {
            var destinationFile = _entry.FilePath + "\\" + fileName;
            WriteDataToFileExt(data, destinationFile);
        }
        
        /// <summary>
        /// FileMode.Create replaces an existing file of the same name instead of appending to it.
        /// </summary>
        public static void WriteDataToFileExt(byte[] data, string filePathName)
        {
            using (var bw = new BinaryWriter(File.Open(filePathName, FileMode.Create)))
            {
                bw.Write(data);
            }
        }
    }
}
