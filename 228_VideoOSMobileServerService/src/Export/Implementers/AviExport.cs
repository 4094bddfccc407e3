/*
 * The AVI form of VideoExport. It configures an AVIExporter from the entry's parameters and the
 * export settings. After completion it zips the .avi files if there is more than one. On failure
 * it deletes them, and it refines the generic error code with the exporter's detailed error.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Export.Helpers;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    internal class AviExport : VideoExport
    {
        private VideoOS.Platform.Data.AVIExporter _aviExporter;

        public AviExport(IExportEntry entry) : base(entry)
        {
        }

        /// <summary>
        /// The exporter is kept in a field so CorrectLastError can read LastDetailedError later.
        /// The codec comes from the entry when its mask says so, otherwise from AviCodecList, which
        /// may be null if no preferred codec was found.
        /// </summary>
        public override IExporter CreateExporter(IExportEntry entry)
        {
            _aviExporter = new AVIExporter();
            if (entry.Params.CheckForMask(ExportParamsHelper.ParamMask.CodecName))
            {
                _aviExporter.Codec = entry.Params.CodecName;
            }
            else
            {
                _aviExporter.Codec = AviCodecList.Instance.PrefferedCodec;
            }
            
            _aviExporter.Timestamp = ExportManager.Instance.Settings.IncludeTimestamps;
            _aviExporter.Filename = ExportName;
            _aviExporter.FrameRate = ExportManager.Instance.Settings.AviExportFrameRate;
            _aviExporter.AudioSampleRate = ExportManager.Instance.Settings.AviExportBitrate;
            return _aviExporter;
        }

        protected override void OnCompleted()
        {
            base.OnCompleted();
            try
            {
                // Looks only at files directly in Entry.FilePath, matched by a case-sensitive
                // ".avi" suffix; a single file is left unzipped.
                var files = Directory.GetFiles(Entry.FilePath).Where(f => f.EndsWith(".avi"));
                if (files.Count() > 1)
                {
                    PutFilesToArchive(files, Entry.FilePath);
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "OnCompleted");
            }
        }

        protected override void OnError()
        {
            base.OnError();
            OnErrorDeleteFiles();
        }

        private void OnErrorDeleteFiles()
        {
            try
            {
                // Files are removed only when the entry's State is negative.
                if (Entry.State < 0)
                {
                    DeleteFiles(Entry.FilePath, ".avi");
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "OnErrorDeleteFiles");
            }
        }

        /// <summary>
        /// Only -107 (exporter LastError 7, see OnError) with a positive detailed error is
        /// remapped: a detailed error of 5 gives -200 - 5 = -205. Every other value passes through
        /// unchanged.
        /// </summary>
        protected override int CorrectLastError(int lastError)
        {
            var lastDetailedError = _aviExporter.LastDetailedError;
            if (lastError == -107 && lastDetailedError > 0)
                lastError = -200 - lastDetailedError;
            return lastError;
        }
    }
}
