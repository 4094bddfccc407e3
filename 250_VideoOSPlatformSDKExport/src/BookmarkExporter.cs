/*
 * Exports bookmarks for a set of devices within a UTC time window, writing one XML file per device
 * under a destination directory. DoExport groups the device FQIDs by server and fetches each
 * server's bookmarks page by page through RetrieveBookmarks. It then calls WriteDeviceBookmarkFile
 * for every device on that server, and WriteBookmarks filters the shared list down to that device.
 * Progress, cancellation and error text all pass through the BookmarkJob given to DoExport, with
 * failures carried as FailedException codes. Cancellation is checked before starting, between
 * servers, between devices and between result pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using static VideoOS.Platform.SDK.Export.DBExporterXpco;
using VideoOS.Platform.SDK.Export.Resources;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.SDK.Export
{
    internal class BookmarkExporter
    {
        public const string BookmarksDataFile = "Bookmarks.xml";
        /// <summary>
        /// Serves both as the page size for every bookmark search and as the final progress value
        /// that marks a finished export.
        /// </summary>
        private const int _maxChunkSize = 100;

        #region Private variables
        private IEnumerable<FQID> _cameraIds;
        private readonly DateTime _beginTime;
        private readonly DateTime _endTime;
        private readonly string _destinationDirectory;
        #endregion
        /// <summary>
        /// The device kinds passed to every search, so microphone and speaker bookmarks are found
        /// as well as camera ones.
        /// </summary>
        private readonly Guid[] _cameraDeviceType = new[] { Kind.Camera, Kind.Microphone, Kind.Speaker };

        public BookmarkExporter(IEnumerable<FQID> cameraIds, DateTime beginTimeUtc, DateTime endTimeUtc, string destinationDirectory)
        {
            // The sequence is stored as given and is enumerated only when DoExport groups it by
            // server.
            _cameraIds = cameraIds;
            _beginTime = beginTimeUtc;
            _endTime = endTimeUtc;
            _destinationDirectory = destinationDirectory;
        }

        private static string GetBookmarkFilePath(string basePath, Guid deviceId)
        {
            // For example, basePath "out" and a device Guid give out/<guid>/Bookmarks.xml, so each
            // device gets its own folder holding a file of the same name.
            return Path.Combine(Path.Combine(basePath, deviceId.ToString()), BookmarksDataFile);
        }

        /// <summary>
        /// Starts the export
        /// </summary>
        internal void DoExport(BookmarkJob job)
        {
            job.ExportInProgress = true;
            job.Progress = 0;

            try
            {
                // Cancelling before any work leaves Progress at 0 and writes nothing.
                if (job.IsCancelled)
                {
                    job.ExportInProgress = false;
                    return;
                }

                // Chunk the cameras into groups of servers
                Dictionary<ServerId, List<FQID>> serverChunks = new Dictionary<ServerId, List<FQID>>();
                // A device listed twice is added to its server's list twice, so its file is
                // written twice and the second write replaces the first.
                foreach(FQID camera in _cameraIds)
                {
                    if (!serverChunks.ContainsKey(camera.ServerId))
                    {
                        serverChunks.Add(camera.ServerId, new List<FQID>());
                    }

                    serverChunks[camera.ServerId].Add(camera);
                }

                // Integer division, so progress may stop short of 100: with 3 servers each step
                // adds 33 and reaches 99, and the final assignment after the loop sets 100. With
                // more than 100 servers the step is 0.
                int progressIncrement = (serverChunks.Count == 0) ? 0 : (_maxChunkSize / serverChunks.Count);

                foreach(var serverChunk in serverChunks)
                {
                    if (job.IsCancelled)
                    {
                        job.ExportInProgress = false;
                        job.Progress = 0;
                        return;
                    }

                    // Load only the bookmarks from 1 server at a time to avoid using too much memory
                    IEnumerable<Bookmark> bookmarks = RetrieveBookmarks(serverChunk.Key, serverChunk.Value, job);

                    // Save bookmarks individually for each camera on this server
                    foreach(FQID deviceId in serverChunk.Value)
                    {
                        if (job.IsCancelled)
                        {
                            job.ExportInProgress = false;
                            job.Progress = 0;
                            return;
                        }

                        try
                        {
                            // The whole server's bookmark list is passed for every device, and
                            // filtering by device happens inside WriteBookmarks. Any exception
                            // here, including a directory or file error, becomes FileWriteFailed.
                            WriteDeviceBookmarkFile(bookmarks, deviceId);
                        }
                        catch (Exception)
                        {
                            throw new FailedException(ExceptionCode.FileWriteFailed);
                        }
                    }

                    // Update progress for each server's chunk
                    job.Progress += progressIncrement;
                }

                // Set progress to end
                job.Progress = _maxChunkSize;
            }
            catch (FailedException ex)
            {
                // Turns the failure code into a user-facing message. Codes without their own case
                // fall to the unknown-error text.
                switch (ex.ErrorCode)
                {
                    case ExceptionCode.ServerCommunicationFailed:
                        job.LastErrorMessage = Strings.BookmarkExporterError_ServerCommunicationErrorDuringBookmarkExport;
                        break;
                    case ExceptionCode.FileWriteFailed:
                        job.LastErrorMessage = Strings.BookmarkExporterError_WriteErrorDuringBookmarkExport;
                        break;
                    default:
                        job.LastErrorMessage = Strings.BookmarkExporterError_UnknownErrorDuringBookmarkExport;
                        break;
                }
                // A progress of -1 marks a failed export, in place of 0–100.
                job.Progress = -1;
            }
            catch (Exception)
            {
                job.Progress = -1;
                job.LastErrorMessage = Strings.BookmarkExporterError_UnknownErrorDuringBookmarkExport;
            }

            // Reached after success or after a handled error. The cancellation paths return
            // earlier and clear the flag themselves.
            job.ExportInProgress = false;
        }

        private IEnumerable<Bookmark> RetrieveBookmarks(ServerId serverId, IEnumerable<FQID> cameraIds, BookmarkJob job)
        {
            List<Bookmark> bookmarks = new List<Bookmark>();

            try
            {
                BookmarkService bookmarkService = BookmarkService.Instance;

                TimeSpan duration = _endTime - _beginTime;
                // The span is passed in microseconds. For example, a one-hour window is 3,600,000
                // ms, and multiplying by 1000 gives 3,600,000,000. The cast applies to
                // TotalMilliseconds before the multiplication, so fractional milliseconds are
                // dropped.
                Bookmark[] response = bookmarkService.BookmarkSearchTime(
                    serverId,
                    _beginTime,
                    (long)duration.TotalMilliseconds * 1000,
                    _maxChunkSize,
                    _cameraDeviceType,
                    cameraIds.ToArray(),
                    null,
                    null);

                if (response.Length == 0)
                    return bookmarks;

                // Only first-page bookmarks that start before the end time are kept.
                bookmarks.AddRange(response.Where(b => b.TimeBegin < _endTime));

                Bookmark lastBookmark = response.Last();

                // Paging continues only while the previous page was full, meaning more results may
                // remain, and its last bookmark still starts before the end time. For example, 250
                // matches arrive as pages of 100, 100 and 50, and paging stops after the page of
                // 50.
                while (response.Length == _maxChunkSize && lastBookmark.TimeBegin < _endTime)
                {
                    if (job.IsCancelled)
                    {
                        job.ExportInProgress = false;
                        job.Progress = 0;
                        // Returns null instead of a list when the job is cancelled mid-paging.
                        return null;
                    }

                    // The remaining span runs from the start of the last bookmark to the end time.
                    duration = _endTime - lastBookmark.TimeBegin;
                    response = bookmarkService.BookmarkSearchFromBookmark(
                        lastBookmark.BookmarkFQID,
                        (long)duration.TotalMilliseconds * 1000,
                        _maxChunkSize,
                        _cameraDeviceType,
                        cameraIds.ToArray(),
                        null,
                        null);

                    // An empty page means the search is exhausted. This happens, for example, when
                    // the match count is an exact multiple of 100.
                    if (response.Length == 0)
                        break;

                    bookmarks.AddRange(response);
                    lastBookmark = response.Last();
                }
            }
            catch (Exception)
            {
                // Every failure during retrieval is reported only as ServerCommunicationFailed,
                // and the original exception is not attached.
                throw new FailedException(ExceptionCode.ServerCommunicationFailed);
            }

            return bookmarks;
        }

        /// <summary>
        /// Writes a file containing any bookmark from bookmarks that were created by deviceId
        /// </summary>
        /// <param name="bookmarks">A collection of bookmarks</param>
        /// <param name="deviceId">The camera id to filter bookmarks by</param>
        private void WriteDeviceBookmarkFile(IEnumerable<Bookmark> bookmarks, FQID deviceId)
        {
            string path = GetBookmarkFilePath(_destinationDirectory, deviceId.ObjectId);
            // Creates the per-device folder, which must exist before XmlWriter can create the file
            // inside it.
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            XmlWriterSettings xmslSaveSettings = new XmlWriterSettings();
            xmslSaveSettings.Indent = true;
            // XmlWriter.Create on a path creates the file, replacing any earlier export for this
            // device.
            XmlWriter writer = XmlWriter.Create(path, xmslSaveSettings);
            try
            {
                // Passing true writes standalone="yes" in the XML declaration.
                writer.WriteStartDocument(true);

                writer.WriteStartElement("BookmarkExport");
                writer.WriteAttributeString("version", "1.0");
                // The root element records the device and the requested UTC window, independent of
                // which bookmarks follow.
                writer.WriteAttributeString("deviceid", deviceId.ToString());
                writer.WriteAttributeString("begintime", XmlConvert.ToString(_beginTime, XmlDateTimeSerializationMode.Utc));
                writer.WriteAttributeString("endtime", XmlConvert.ToString(_endTime, XmlDateTimeSerializationMode.Utc));

                WriteBookmarks(writer, bookmarks, deviceId);

                writer.WriteEndElement();

                writer.WriteEndDocument();
            }
            finally
            {
                // The finally block flushes and closes the file even when writing throws, so an
                // interrupted write can leave a partial file behind.
                if (writer != null)
                {
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Writes any bookmarks from bookmarks that were created by deviceId
        /// </summary>
        /// <param name="writer">The writer to use</param>
        /// <param name="bookmarks">A collection of bookmarks</param>
        /// <param name="deviceId">The camera id to filter bookmarks by</param>
        private static void WriteBookmarks(XmlWriter writer, IEnumerable<Bookmark> bookmarks, FQID deviceId)
        {
            writer.WriteStartElement("Bookmarks");

            foreach (Bookmark bookmark in bookmarks)
            {
                // Skips bookmarks whose device item has a different object id, because the list
                // covers every requested device on the server.
                if (bookmark.GetDeviceItem().FQID.ObjectId != deviceId.ObjectId)
                    continue;

                writer.WriteStartElement("Bookmark");
                writer.WriteAttributeString("id", XmlConvert.ToString(bookmark.BookmarkFQID.ObjectId));
                writer.WriteAttributeString("deviceid", XmlConvert.ToString(deviceId.ObjectId));
                writer.WriteAttributeString("timebegin", XmlConvert.ToString(bookmark.TimeBegin, XmlDateTimeSerializationMode.Utc));
                writer.WriteAttributeString("timetrigged", XmlConvert.ToString(bookmark.TimeTrigged, XmlDateTimeSerializationMode.Utc));
                writer.WriteAttributeString("timeend", XmlConvert.ToString(bookmark.TimeEnd, XmlDateTimeSerializationMode.Utc));
                // Null text fields are written as empty elements, so every Bookmark element has
                // all four children.
                writer.WriteElementString("Reference", bookmark.Reference ?? "");
                writer.WriteElementString("Header", bookmark.Header ?? "");
                writer.WriteElementString("Description", bookmark.Description ?? "");
                writer.WriteElementString("User", bookmark.User ?? "");
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Exception carrying the reason a bookmark export failed
        /// </summary>
        [Serializable]
        public class FailedException : Exception
        {
            /// <summary>
            /// Set by the error-code constructor and read by DoExport's switch.
            /// </summary>
            public ExceptionCode ErrorCode { get; internal set; }

            public FailedException(ExceptionCode errorCode)
            {
                ErrorCode = errorCode;
            }
            /// <summary>
            /// This serialization constructor leaves ErrorCode at the enum default,
            /// ServerCommunicationFailed.
            /// </summary>
            public FailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
            {
            }
        }

        /// <summary>
        /// RetrieveBookmarks raises the first code and DoExport raises the second, around each
        /// device write.
        /// </summary>
        public enum ExceptionCode
        {
            ServerCommunicationFailed,
            FileWriteFailed
        }
    }
}
