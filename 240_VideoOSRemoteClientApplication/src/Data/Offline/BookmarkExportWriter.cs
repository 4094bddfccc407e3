using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Offline.resources;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Platform.Util;
using System.Xml;
using VideoOS.RemoteClient.Application.DRARIVEL;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// Provides support for exporting bookmark
    /// </summary>
    internal class BookmarkExportWriter : IDataExporter
    {
        public const string BookmarksSubpath = "Mediadata";
        public const string BookmarksDataFile = "Bookmarks.xml";

        public enum ExceptionCode
        {
            ServerCommunicationFailed,
            FileWriteFailed
        }
        /// <summary>
        /// The exception that is thrown if the export operation is cancelled.
        /// </summary>
        public class CancelledException : Exception
        {
            /// <summary>
            /// Initializes a new instance of the CancelledException class.
            /// </summary>
            public CancelledException()
            { }
        }

        /// <summary>
        /// The exception thrown if the export operation fails.
        /// </summary>
        public class FailedException : Exception
        {

            public ExceptionCode ErrorCode { get; internal set; }
            /// <summary>
            /// Initializes a new instance of the FailedException class.
            /// </summary>
            public FailedException(ExceptionCode errorCode)
            {
                ErrorCode = errorCode;
            }
        }


        private readonly ManualResetEvent _resetEvent = new ManualResetEvent(false);
        private volatile bool _isCancelled;
        private volatile bool _isDone;
        /// <summary>
        /// This is a one-element device type filter passed to every search. Its single entry keeps
        /// the enum's default value.
        /// </summary>
        private readonly MediaDeviceType[] _cameraDeviceType = new MediaDeviceType[1];

        /// <summary>
        /// The progress of the export process, ranging from -1 (not started) to 100 (complete)
        /// </summary>
        private double _progress = -1.0;

        /// <summary>
        /// If the export failed, then this field contains the associated error message
        /// </summary>
        private string _lastErrorMessage = string.Empty;

        private readonly IExporterSettings _settings;

        public BookmarkExportWriter(IExporterSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Collects the cameras that are selected for the export
        /// </summary>
        /// <returns>An enumeration containing the unique cameras identifiers</returns>
        private IEnumerable<Guid> FindCameras()
        {
            var cameras = new List<Guid>();

            foreach (var settings in _settings.ExportSettings)
            {
                if (settings.ExportDeviceSetting == null)
                {
                    continue;
                }
                cameras.Add(settings.ExportDeviceSetting.DeviceId);
            }
            return cameras;
        }

        /// <summary>
        /// Invoked on a thread pool thread, this method retrieves the bookmarks of the selected camera(s) and saves them on disk.
        /// </summary>
        /// <param name="obj"></param>
        private void GetBookmarksThread(object obj)
        {
            try
            {
                // The UI culture is set from the selected language so that the Strings error
                // messages are localized.
                Thread.CurrentThread.Name = "BookmarkExportWriter.GetBookmarksThread";
                Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;
                CheckIfCancelled();
                _progress = 0;

                var cameras = FindCameras();

                // Cameras are grouped by server so that each server receives a single paged
                // bookmark search covering all of its cameras.
                var serverToCams = new Dictionary<Guid, List<Guid>>();
                foreach (var guid in cameras)
                {
                    var camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(guid);
                    // Cameras that are unknown to the configuration, or whose bookmarks this user
                    // cannot view, are skipped entirely and get no bookmark file.
                    if (camera != null && camera.CameraAccess.BookmarkView)
                    {
                        if (!serverToCams.ContainsKey(camera.ServerId))
                        {
                            serverToCams.Add(camera.ServerId, new List<Guid>());
                        }
                        serverToCams[camera.ServerId].Add(guid);
                    }
                }                

                // Progress advances once per server, not per camera. With 4 servers each step is
                // 25; with no servers the step is 0 and only the final assignment sets 100.
                var progressStep = serverToCams.Count > 0 ? 100.0 / serverToCams.Count : 0;
                foreach (var entry in serverToCams)
                {
                    CheckIfCancelled();
                    var bookmarks = RetrieveBookmarks(entry.Key, entry.Value);
                    foreach (var deviceId in entry.Value)
                    {
                        CheckIfCancelled();
                        try
                        {
                            // Every camera on the server receives the server's combined list, and
                            // WriteBookmarks keeps only the bookmarks that belong to that camera.
                            WriteDeviceBookmarkFile(bookmarks, deviceId);
                        }
                        catch (Exception)
                        {
                            // Any write error, such as a path or permission problem, is mapped to
                            // FileWriteFailed so the user sees the write-error message.
                            throw new FailedException(ExceptionCode.FileWriteFailed);
                        }
                    }
                    _progress += progressStep;
                }
                _isDone = true;
                _progress = 100.0;
            }
            catch (CancelledException)
            {
                // Cancellation resets progress to -1 and clears the message, so it is not reported
                // as an error.
                _progress = -1.0;
                _lastErrorMessage = string.Empty;
            }
            catch (FailedException exc)
            {
                _progress = -1.0;
                switch (exc.ErrorCode)
                {
                    case ExceptionCode.ServerCommunicationFailed:
                        _lastErrorMessage = Strings.BookmarkExportServerError;
                        break;
                    case ExceptionCode.FileWriteFailed:
                        _lastErrorMessage = Strings.BookmarkExportWriteError;
                        break;
                    default:
                        _lastErrorMessage = Strings.BookmarkExportGeneralError;
                        break;
                }
            }
            catch (Exception)
            {
                _progress = -1.0;
                _lastErrorMessage = Strings.BookmarkExportGeneralError;
            }
            finally
            {
                // This is set on every exit path, including cancellation and failure, so
                // ExportFailed, ExportCancelled and ExportComplete never block forever waiting on
                // the worker.
                _resetEvent.Set();
            }
        }

        /// <summary>
        /// Retrieves bookmarks for the specified camera list, filtered by the export time
        /// </summary>
        /// <param name="serverId">Unique id of the server that manages the device list</param>
        /// <param name="deviceIds">The device list</param>
        /// <returns></returns>
        private IEnumerable<Bookmark> RetrieveBookmarks(Guid serverId, List<Guid> deviceIds)
        {
            var bookmarks = new List<Bookmark>();
            try
            {
                var serverController = Application.ControllerManager.ServerCommandController;
                var devices = deviceIds.ToArray();
                var beginTime = _settings.BeginTime.ToUniversalTime();
                var endTime = _settings.EndTime.ToUniversalTime();
                var offset = endTime - beginTime;
                var events = serverController.BookmarkSearchTime(serverId, beginTime,
                    offset,
                    ClientApplicationConfiguration.BookmarkExportWriter_MaxChunkSize,
                    _cameraDeviceType, devices, new string[0], string.Empty, false);
                bookmarks.AddRange(events);

                // A full chunk means more bookmarks may follow, so paging continues from the last
                // one returned; a short or empty chunk ends the loop. When the total is an exact
                // multiple of the chunk size, one extra request returns an empty chunk.
                while (events.Length == ClientApplicationConfiguration.BookmarkExportWriter_MaxChunkSize)
                {
                    var last = events.Last();
                    // The next page's span runs from the start of the last bookmark to the export
                    // end, so it shrinks as paging advances.
                    offset = endTime - last.TimeBegin.ToUniversalTime();
                    CheckIfCancelled();
                    events = serverController.BookmarkSearchFromBookmark(serverId, last.Id, offset,
                        ClientApplicationConfiguration.BookmarkExportWriter_MaxChunkSize,
                        _cameraDeviceType, devices, new string[0], string.Empty, false);
                    bookmarks.AddRange(events);
                }

                // The server search works on bookmark time spans, so bookmarks whose trigger time
                // falls outside the export period are removed here. Both ends are inclusive.
                return bookmarks.Where(x => x.TimeTrigged >= beginTime && x.TimeTrigged <= endTime).ToList();
            }
            catch (CancelledException)
            {
                // This is rethrown unchanged so that cancellation is not turned into a server
                // communication failure by the handler below.
                throw;
            }
            catch (Exception)
            {
                throw new FailedException(ExceptionCode.ServerCommunicationFailed);
            }
        }


        public static string GetBookmarkFilePath(string basePath, Guid deviceId)
        {
            // This gives the layout basePath/Mediadata/{deviceId}/Bookmarks.xml, one file per
            // camera.
            var bookmarksMediadataPath = System.IO.Path.Combine(basePath, BookmarksSubpath, deviceId.ToString());
            return System.IO.Path.Combine(bookmarksMediadataPath, BookmarksDataFile);
        }

        /// <summary>
        /// Writes the bookmarks for the specified device to an xml file
        /// </summary>
        /// <param name="bookmarks">The bookmark list</param>
        /// <param name="deviceId">The target device</param>
        private void WriteDeviceBookmarkFile(IEnumerable<Bookmark> bookmarks, Guid deviceId)
        {
            var fileName = GetBookmarkFilePath(_settings.DestinationDirectory, deviceId);
            // The per-camera folder may not exist yet. CreateDirectory does nothing if it already
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            var settings = new XmlWriterSettings() { Indent = true };
            var w = XmlWriter.Create(fileName, settings);
            try
            {
                w.WriteStartDocument(true);
                w.WriteStartElement("BookmarkExport");
                w.WriteAttributeString("version", "1.0");
                w.WriteAttributeString("deviceid", deviceId.ToString());
                w.WriteAttributeString("begintime", XmlConvert.ToString(_settings.BeginTime, XmlDateTimeSerializationMode.Utc));
                w.WriteAttributeString("endtime", XmlConvert.ToString(_settings.EndTime, XmlDateTimeSerializationMode.Utc));

                WriteBookmarks(w, bookmarks, deviceId);

                w.WriteEndElement();
                w.WriteEndDocument();
            }
            finally
            {
                // Flushing and closing here runs even when writing throws, so the file handle is
                // released, although the file may be left incomplete.
                if (w != null)
                {
                    w.Flush();
                    w.Close();
                }
            }
        }

        private void WriteBookmarks(XmlWriter writer, IEnumerable<Bookmark> bookmarks, Guid deviceId)
        {
            writer.WriteStartElement("Bookmarks");
            foreach (var bookmark in bookmarks)
            {
                if (bookmark.DeviceId != deviceId)
                {
                    continue;
                }

                var inTimePeriod = false;
                // This uses the first setting for the device. Because FindCameras took this device
                // from a non-null setting, exportSetting is not null here.
                var exportSetting = _settings.ExportSettings.FirstOrDefault(e => e.ExportDeviceSetting != null && e.ExportDeviceSetting.DeviceId == deviceId);
                foreach (TimeInterval timeFilter in exportSetting.TimeIntervals)
                {
                    // A bookmark is kept when its trigger time falls inside any of the camera's
                    // intervals, with both ends inclusive.
                    if (bookmark.TimeTrigged >= timeFilter.StartTime
                        && bookmark.TimeTrigged <= timeFilter.EndTime)
                    {
                        inTimePeriod = true;
                        break;
                    }
                }

                // Bookmarks outside every interval are left out, even though they lie within the
                // overall export period.
                if (inTimePeriod == false)
                {
                    continue;
                }

                writer.WriteStartElement("Bookmark");
                writer.WriteAttributeString("id", XmlConvert.ToString(bookmark.Id));
                writer.WriteAttributeString("deviceid", XmlConvert.ToString(bookmark.DeviceId));
                writer.WriteAttributeString("timebegin", XmlConvert.ToString(bookmark.TimeBegin, XmlDateTimeSerializationMode.Utc));
                writer.WriteAttributeString("timetrigged", XmlConvert.ToString(bookmark.TimeTrigged, XmlDateTimeSerializationMode.Utc));
                writer.WriteAttributeString("timeend", XmlConvert.ToString(bookmark.TimeEnd, XmlDateTimeSerializationMode.Utc));
                // Null text fields are written as empty elements, so every Bookmark element always
                // has all four children.
                writer.WriteElementString("Reference", bookmark.Reference == null ? "" : bookmark.Reference);
                writer.WriteElementString("Header", bookmark.Header == null ? "" : bookmark.Header);
                writer.WriteElementString("Description", bookmark.Description == null ? "" : bookmark.Description);
                writer.WriteElementString("User", bookmark.User == null ? "" : bookmark.User);

                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Checks if the export process has been cancelled. If so, throws CancelledException.
        /// </summary>
        /// <exception cref="CancelledException"></exception>
        private void CheckIfCancelled()
        {
            if (_isCancelled)
            {
                throw new CancelledException();
            }
        }

        #region IDataExporter
        /// <summary>
        /// The progress of the export process, ranging from -1 (not begun), 0..99 (started), and 100 (complete)
        /// </summary>
        public int Progress
        {
            get
            {
                // Any negative value, from never starting, cancellation or failure, is reported as
                // -1, and this check comes before _isDone.
                if (_progress < 0.0)
                {
                    return -1;
                }
                else if (_isDone)
                {
                    return 100;
                }
                // The value is capped at 99 until the worker sets _isDone, so accumulated steps
                // such as 4 × 25 cannot report completion before the last file is written.
                // Example: 66.67 reports 66.
                return Math.Min(99, Convert.ToInt32(Math.Floor(_progress)));
            }
        }

        /// <summary>
        /// Called by the export manager when the export process begins.
        /// </summary>
        public void ExportStarting()
        {
            // The flags are reset before queuing the worker so that a reused instance does not
            // report a stale done or cancelled state.
            _isDone = false;
            _isCancelled = false;
            _lastErrorMessage = string.Empty;
            _progress = 0;
            _resetEvent.Reset();
            ThreadPool.QueueUserWorkItem(GetBookmarksThread);
        }

        /// <summary>
        /// Called by the export manager to notify that export failed.
        /// </summary>
        public void ExportFailed()
        {
            // The flag is only polled between servers, between devices and between pages, so this
            // wait can last until the current server request or file write returns.
            _isCancelled = true;
            _resetEvent.WaitOne();
        }

        /// <summary>
        /// Called by the export manager to notify that export was cancelled by the user.
        /// </summary>
        public void ExportCancelled()
        {
            _isCancelled = true;
            _resetEvent.WaitOne();
        }

        /// <summary>
        /// Called by the export manager to notify that export has been completed.
        /// </summary>
        /// <param name="result"></param>
        public void ExportComplete(int result)
        {
            // This blocks the caller until the worker thread has finished writing every bookmark
            // file.
            _resetEvent.WaitOne();
        }

        /// <summary>
        /// Gets the export properties; bookmarks export has none
        /// </summary>
        public List<ExportProperties> ExportProperties
        {
            get { return new List<ExportProperties>(); }
        }

        /// <summary>
        /// Specifies whether or not the bookmark data should be processed
        /// </summary>
        public Boolean IncludeInExport { get { return true; } }

        /// <summary>
        /// Gets the last error message
        /// </summary>
        public string LastErrorMessage
        {
            get { return _lastErrorMessage; }
        }

        /// <summary>
        /// Disposes of managed resources.
        /// </summary>
        public void Dispose()
        {
            _resetEvent.Dispose();
        }
        #endregion
    }
}
