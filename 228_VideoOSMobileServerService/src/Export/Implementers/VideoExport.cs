/*
 * Runs one export synchronously in Process. A subclass creates the exporter; Process fills in the
 * camera and audio lists, starts the export for a UTC interval, and polls progress every 100 ms
 * while checking the folder's size. Afterwards it calls OnError, which acts only if the exporter
 * reports an error, and then OnCompleted unless Close has run. Close may be called from another
 * thread: it sets _closeRequired, cancels and releases the exporter under _exportLocker, and waits
 * up to 10 seconds for Process to finish. Process also calls Close itself at the end. The static
 * PutFilesToArchive stores files uncompressed in a zip and appends ".zip" to the export name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Server.Service.Export.Helpers;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Utilities.Zip;
using VideoOS.Platform;
using VideoOS.Platform.Data;

using Path = System.IO.Path;

namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
        /// <summary>
        /// Base for one export run: subclasses supply the DRARIVEL exporter and may react on completion
        /// or error. State carries progress 0..100, or a negative code after failure or cancel.
        /// </summary>
        internal abstract class VideoExport : IExportSubEntry
    {
        protected readonly IExportEntry Entry;
        private IExporter _exporter;
        /// <summary>
        /// Backs State. Values 0..100 are progress; negative codes are -1 general failure, -10 size
        /// limit, -12 closed, -13 no video, -14 not authorised, -101 communication, -100-n exporter
        /// error n, and (for AVI) -200-n detailed error n.
        /// </summary>
        private int _percentage = 0;
        /// <summary>
        /// Set for the whole of Process, so Close can wait for it to finish.
        /// </summary>
        private bool _processing;
        /// <summary>
        /// Set first thing in Close; it tells Process that the exporter may already have been
        /// released.
        /// </summary>
        private bool _closeRequired;
        private readonly object _exportLocker = new object();

        public abstract IExporter CreateExporter(IExportEntry entry);

        protected VideoExport(IExportEntry entry)
        {
            Entry = entry;
            ExportName = Entry.FileName;
            ExportSubPath = "";
        }

        public string ExportName { get; protected set; }
        public string ExportSubPath { get; protected set; }

        /// <summary>
        /// With FilePath "C:\exp" and ExportSubPath "Video" this gives "C:\exp\Video"; an empty
        /// subpath gives FilePath itself.
        /// </summary>
        public string FullExportPath
        {
            get { return Path.Combine(Entry.FilePath, ExportSubPath); }
        }

        public void Process(IEnumerable<CameraRelatedItems> cameras, ISizeLimitation sizeLimitation, IExportOperations exportOperations)
        {
            _processing = true;
            try
            {
                // Creating the exporter under the lock means a concurrent Close sees either null
                // or the finished exporter.
                lock (_exportLocker)
                {
                    _exporter = CreateExporter(Entry);
                }
                _exporter.Init();
                _exporter.Path = FullExportPath;
                _exporter.CameraList = cameras.Select(cam => cam.Camera).ToList();
                _exporter.AudioList = new List<Item>();
                // A camera's microphone is added only when outgoing audio is enabled, and its
                // speaker only when incoming audio is enabled.
                foreach (var cam in cameras)
                {
                    if (DrarivelConfiguration.Instance.OutgoingAudioEnabled && cam.RelatedMicrohpone != null)
                        _exporter.AudioList.Add(cam.RelatedMicrohpone);
                    if (DrarivelConfiguration.Instance.IncomingAudioEnabled && cam.RelatedSpeaker != null)
                        _exporter.AudioList.Add(cam.RelatedSpeaker);
                }

                // The ticks are reused as UTC without any conversion, so the parameters must
                // already be in UTC.
                DateTime from = new DateTime(Entry.Params.StartTime.Ticks, DateTimeKind.Utc);
                DateTime to = new DateTime(Entry.Params.EndTime.Ticks, DateTimeKind.Utc);
                string cams = string.Join(", ", _exporter.CameraList.Select((Item cam) => cam?.FQID?.ToString() ?? "<null>"));
                Log.Instance.LogInformation("VideoExport.Process" +
                    $", Export {Entry.Params.ExportId} ({Entry.Params.Type}) requesting {from:O} - {to:O}, " +
                    $"ReExportFromId {Entry.Params.ReExportFromId}, audio sources {_exporter.AudioList.Count}, cameras [{cams}]");

                // Watches FullExportPath against the remaining allowance, with a 2-second
                // TimeSpan.
                var sizeChecker = new SizeChecker(FullExportPath, sizeLimitation, new TimeSpan(0, 0, 2));

                // If StartExport returns false, only OnError runs and OnCompleted is skipped.
                if (_exporter.StartExport(from, to))
                {
                    do
                    {
                        Thread.Sleep(100);
                        lock (_exportLocker)
                        {
                            _percentage = _exporter.Progress;
                        }
                        if (sizeChecker.IsSizeExceeded())
                        {
                            Log.Instance.LogError("VideoExport.Process" +
                                $", Export {Entry.Params.ExportId} ({Entry.Params.Type}) " +
                                $"stopped at {_percentage}%: '{FullExportPath}' " +
                                $"grew to {sizeChecker.LastFolderSizeBytes} bytes, " +
                                $"exceeding the remaining export folder allowance of {sizeChecker.SizeLimitation.MaxSizeBytes} bytes");

                            // -10 is negative, so the OnError call below leaves it unchanged.
                            _percentage = -10; // cancel signal
                            lock (_exportLocker)
                            {
                                if (_exporter != null)
                                    _exporter.EndExport();
                            }
                            break;
                        }
                    } while (_percentage < 100);

                    // Called on every path that leaves the loop; it changes State only if the
                    // exporter reports an error and State isn't negative yet.
                    OnError();

                    // When Close has run, _exporter is already null and must not be touched.
                    if (_closeRequired == false)
                    {
                        _exporter.EndExport();
                        OnCompleted();
                    }
                }
                else
                {
                    OnError();
                }
            }
            catch (NoVideoInTimeSpanDRARIVELException drarivelEx)
            {
                // These typed exceptions map to fixed codes: no video -13, communication -101, not
                // authorised -14.
                _percentage = -13;
                Log.Instance.LogError(drarivelEx, "Process");
            }
            catch (CommunicationDRARIVELException drarivelEx)
            {
                _percentage = -101;
                Log.Instance.LogError(drarivelEx, "Process");
            }
            catch (NotAuthorizedDRARIVELException drarivelEx)
            {
                _percentage = -14;
                Log.Instance.LogError(drarivelEx, "Process");
            }
            catch (DRARIVELException drarivelEx)
            {
                Log.Instance.LogError(drarivelEx, "Process");
                // Some no-video failures arrive as a plain DRARIVELException and are recognised by
                // message text or HResult; they map to the same -13 as the specific exception.
                if (drarivelEx.Message == "No video in selected time period" || drarivelEx.HResult == -2146233088)
                    _percentage = -13;
                else
                    _percentage = -1;
                Log.Instance.LogError(drarivelEx, "VideoExport.Process");
            }
            catch (Exception ex)
            {
                _percentage = -1;
                Log.Instance.LogError(ex, "VideoExport.Process");
            }

            // A close overrides every other outcome, including success at 100.
            if (_closeRequired)
                _percentage = -12;

            _processing = false;
            // Releases the exporter after every run. _closeRequired is set only after the check
            // above, so the state just chosen stays as it is.
            Close();
        }

        /// <summary>
        /// Example: LastError 7 gives -107, which is then passed to CorrectLastError; a negative
        /// LastError gives -1. An earlier negative state such as -10 is kept.
        /// </summary>
        protected virtual void OnError()
        {
            int error = _exporter.LastError;

            if (error != 0 && _percentage >= 0)
            {
                if(error > 0)
                    _percentage = -100 - error;
                else
                    _percentage = -1;

                _percentage = CorrectLastError(_percentage);

                string cameras = String.Join(",", _exporter.CameraList.Select(c => c.Name));
                Log.Instance.LogError(
                    "VideoExport.OnError, Export failed for cameras: {Cameras}. LastError={LastError}. LastErrorString={LastErrorString}",
                    cameras, _exporter.LastError, _exporter.LastErrorString);
            }
        }

        protected virtual int CorrectLastError(int lastError)
        {
            return lastError;
        }

        /// <summary>
        /// Searches only the top-level folder, with a case-sensitive suffix match. Each failed
        /// delete is logged and the rest are still tried; a failure to list the folder propagates
        /// to the caller.
        /// </summary>
        protected void DeleteFiles(string fullpath, string fileExtension)
        {
            var filesToDelete = Directory.GetFiles(fullpath)
                .Where(f => f.EndsWith(fileExtension)).ToList();
            foreach (var file in filesToDelete)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception e)
                {
                    Log.Instance.LogError(e, "DeleteFiles");
                }
            }
        }

        protected virtual void OnCompleted()
        {
        }

        public int State
        {
            get { return _percentage; }
        }

        /// <summary>
        /// The flag is set before taking the lock so a running Process can see it. Nulling
        /// _exporter under the lock makes a repeated Close skip the exporter calls. Any exception
        /// is logged, not thrown.
        /// </summary>
        public void Close()
        {
            try
            {
                _closeRequired = true;
                lock (_exportLocker)
                {
                    if (_exporter != null)
                    {
                        _exporter.Cancel();
                        _exporter.EndExport();
                        _exporter.Close();
                        _exporter = null;
                    }
                }

                WaitForProcessingCompletion(new TimeSpan(0, 0, 10));
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, "VideoExport.Close");
            }
        }

        /// <summary>
        /// Polls every 100 ms and gives up after the timeout even if Process is still running. When
        /// Close is called from Process itself, _processing is already false, so it returns at
        /// once.
        /// </summary>
        private void WaitForProcessingCompletion(TimeSpan maxTimeout)
        {
            DateTime waitSince = DateTime.UtcNow;
            while (_processing)
            {
                if (DateTime.UtcNow - waitSince > maxTimeout)
                    break;
                Thread.Sleep(100);
            };
        }

        /// <summary>
        /// Updates ExportName to the archive name when any files were given.
        /// </summary>
        protected void PutFilesToArchive(IEnumerable<string> files, string filesDir)
        {
            ExportName = PutFilesToArchive(files, filesDir, Entry.FilePath, ExportName, Entry.Params.KeepOriginals);
        }

        /// <summary>
        /// Example: exportName "clip" and archiveFilePath "D:\out" write "D:\out/clip.zip". With
        /// file "D:\out\Video\Data\a.bin" and filesDir "D:\out\Video", the path in the zip is
        /// "\Data". Blank file names are left out of the zip. An empty file list writes nothing and
        /// returns the name unchanged. Originals are deleted after zipping unless keepOriginals is
        /// set.
        /// </summary>
        public static string PutFilesToArchive(IEnumerable<string> files, string filesDir, string archiveFilePath, string exportName, bool keepOriginals, string password = null)
        {
            if (files.Any())
            {
                exportName += ".zip";
                var fullArchiveFilePath = archiveFilePath + "/" + exportName;
                var sharpZipFilesList = files.Where(file => !string.IsNullOrWhiteSpace(file)).Select(file =>
                    new SharpZipFiles()
                    {
                        CompressionMethod = ICSharpCode.SharpZipLib.Zip.CompressionMethod.Stored,
                        FilePathName = file,
                        FilePathInZip = !string.IsNullOrWhiteSpace(filesDir) ? Path.GetDirectoryName(file).Replace(filesDir, "") : ""
                    }).ToList();

                SharpZipWrapper.AddFilesToZipPackage(fullArchiveFilePath, sharpZipFilesList, password);

                if (!keepOriginals)
                    foreach (var file in files)
                        File.Delete(file);
            }
            return exportName;
        }
    }
}
