/*
 * Exports an image embedded in this assembly. Process reads the named manifest resource and writes
 * the same bytes, without resizing, as the entry's thumbnail and, unless only the thumbnail is
 * wanted, as the export file. State becomes Completed after a full export and -1 when the resource
 * is absent or writing fails.
 */
namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Microsoft.Extensions.Logging;
    using VideoOS.Mobile.Portable;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

    /// <summary>
    /// Export of a single image resource.
    /// </summary>
    internal class ResourcePictureExport : IExportSubEntry
    {
        private int _state;
        private readonly IExportEntry _entry;
        private readonly bool _thumbnailOnly;
        private readonly string _resourceName;

        public ResourcePictureExport(IExportEntry entry, string resourceName, bool thumbnailOnly = false)
        {
            _entry = entry;
            _resourceName = resourceName;
            _thumbnailOnly = thumbnailOnly;
        }

        public void Process(IEnumerable<CameraRelatedItems> camera, ISizeLimitation sizeLimitation, IExportOperations exportOperations)
        {
            try
            {
                byte[] data = null;

                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(_resourceName))
                {
                    // A resource name that does not match gives a null stream, which leads to
                    // state -1 below.
                    if (stream != null)
                    {
                        data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                    }
                }

                if (data != null)
                {
                    // The thumbnail is the unscaled resource, unlike PictureExport, which resizes
                    // it to 128x128.
                    WriteDataToFile(data, _entry.ThumbsName);

                    // In thumbnail-only mode the state stays at its earlier value.
                    if (!_thumbnailOnly)
                    {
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
                Log.Instance.LogError(e, "ResourcePictureExport.Process");
                _state = -1;
            }
            Close();
        }

        public void Close()
        {
        }
        
        public int State => _state;

        public string ExportName => _entry.Params.ExportName;

        private void WriteDataToFile(byte[] data, string fileName)
        {
            var destinationFile = _entry.FilePath + "\\" + fileName;
            // Uses PictureExport's writer, so an existing file with the same name is overwritten.
            PictureExport.WriteDataToFileExt(data, destinationFile);
        }
    }
}
