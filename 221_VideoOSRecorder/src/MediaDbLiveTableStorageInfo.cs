/*
 * Keeps an in-memory map from live table id to the storage id that holds it, and mirrors that map
 * to an XML cache file. Register and remove calls change the map under a lock on the dictionary.
 * When something actually changed, they set a pending flag and push a one-shot timer forward, so a
 * burst of changes is saved once after a quiet period. The timer callback copies the map and
 * writes the copy to a temp file, which is then moved over the real file. Start loads the file and
 * Stop flushes pending changes; loading, Stop's flush and scheduling saves are all skipped when
 * installed as a failover server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;

namespace VideoOS.Recorder
{
    internal class MediaDbLiveTableStorageInfo : ILiveTableStorageInfo, IDisposable
    {
        /// <summary>
        /// Written as the fileversion attribute and compared ordinally on load; a file with any
        /// other value is ignored as a whole.
        /// </summary>
        private const string _fileVersion = "1";

        /// <summary>
        /// Debounce delay in milliseconds: every change re-arms the timer, so changes at 0 s and 4
        /// s lead to a single save at about 14 s.
        /// </summary>
        private int _saveInterval = 10 * 1000; // 10 seconds
        /// <summary>
        /// Keyed by table id, so a table maps to at most one storage; the dictionary is also the
        /// lock object for map access and for setting and clearing the pending flag.
        /// </summary>
        private Dictionary<Guid, LiveTableStorage> _liveTableInStorage = new Dictionary<Guid, LiveTableStorage>();
        /// <summary>
        /// Set under the map lock when the map changes and cleared when a snapshot is taken;
        /// volatile so the timer callback can test it before taking any lock.
        /// </summary>
        private volatile bool _pendingChanges;
        /// <summary>
        /// Serializes whole save runs, so a timer callback and the direct call from Stop do not
        /// write the files at the same time.
        /// </summary>
        private object _saveLock = new object();
        /// <summary>
        /// Created without a due time, so it does not fire until a change calls Change; it is null
        /// after Stop or Dispose, and later changes then only set the pending flag.
        /// </summary>
        private Timer _saveTimer;

        [System.Diagnostics.DebuggerDisplay("Table: {TableId}, Storage: {StorageId}")]
        private class LiveTableStorage : ILiveTableStorage
        {
            public LiveTableStorage(Guid tableId, Guid storageId)
            {
                TableId = tableId;
                StorageId = storageId;
            }
            public Guid TableId { get; private set; }
            public Guid StorageId { get; set; }
        }

        private string _tempFileName;
        private string _realFileName;
        private bool _installedAsFailoverServer;
        private string _assemblyPath;

        private bool disposedValue = false;

        public MediaDbLiveTableStorageInfo(IFilesConfig filesConfig, bool installedAsFailoverServer)
        {
            _realFileName = filesConfig.TablesInStoragesCacheFile;
            // The temp file sits beside the real file with its extension replaced by .tmp, for
            // example dir/cache.xml gives dir/cache.tmp.
            _tempFileName = Path.GetDirectoryName(_realFileName) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_realFileName) + ".tmp";
            _installedAsFailoverServer = installedAsFailoverServer;
            // Stored in the file and compared on load, so a cache written by a program at another
            // path is not loaded.
            _assemblyPath = Assembly.GetEntryAssembly().Location;

            _saveTimer = new System.Threading.Timer(SaveTimerCallback);
        }

        internal MediaDbLiveTableStorageInfo()
        {
            // With the flag set, Start does not read a file, Stop does not flush and
            // StartOrAdjustSaveTimer does nothing, so the map lives only in memory.
            _installedAsFailoverServer = true;
        }

        /// <summary>
        /// Start the service. Will load the live table/storage information from file if not installed as failover server.
        /// </summary>
        public void Start()
        {
            if (!_installedAsFailoverServer)
            {
                // XML and IO failures while reading are swallowed, leaving the map as it was
                // instead of failing Start.
                ReadListFromFile();
            }
        }

        /// <summary>
        /// Stop the service. Will cause the content to be saved to file again if there is any new information.
        /// </summary>
        public void Stop()
        {
            // The timer is disposed first so no new callback starts after the final flush; a
            // callback already running is not waited for, but the save lock serializes it with the
            // flush.
            _saveTimer?.Dispose();
            _saveTimer = null;
            if (!_installedAsFailoverServer)
            {
                // Calls the callback directly to write any pending changes now instead of after
                // the interval.
                SaveTimerCallback(null);
            }
        }

        private const string assemblyTxt = "assembly";
        private const string fileVersionTxt = "fileversion";
        private const string storagesTxt = "storages";
        private const string storageTxt = "storage";
        private const string storageIdTxt = "Id";
        private const string tableTxt = "table";

        private void StartOrAdjustSaveTimer()
        {
            if (!_installedAsFailoverServer)
            {
                // Every caller holds the map lock here, so the flag is set together with the
                // change that caused it.
                _pendingChanges = true;
                // One-shot due time; calling Change again before it fires restarts the countdown,
                // so the save happens one interval after the last change.
                _saveTimer?.Change(_saveInterval, Timeout.Infinite);
            }
        }

        private void SaveTimerCallback(object state)
        {
            // Returns early without taking any lock when there is nothing to save.
            if (!_pendingChanges)
                return;
            lock (_saveLock)
            {
                // Checked again under the save lock because a concurrent run, such as the flush
                // from Stop, may have saved the changes while this one waited.
                if (!_pendingChanges)
                    return;
                // Fetch from live data while locked, then save afterwards.
                IEnumerable<ILiveTableStorage> liveTablesInAllStorages = null;
                // The map lock is held only while copying, so registrations are not blocked by the
                // file I/O that follows; clearing the flag together with the copy means later
                // changes set it again and get their own save.
                lock (_liveTableInStorage)
                {
                    if (_pendingChanges)
                    {
                        liveTablesInAllStorages = FindLiveTablesInAllStorages();
                        _pendingChanges = false;
                    }
                }
                if (liveTablesInAllStorages != null)
                {
                    try
                    {
                        WriteListToFile(liveTablesInAllStorages);
                    }
                    catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                    {
                        // Keep the changes pending and try again after the save interval.
                        lock (_liveTableInStorage)
                        {
                            // Sets the flag again and re-arms the timer so the data is retried one
                            // interval later; after Stop the timer is null, so only the flag is
                            // set. Only IOException and UnauthorizedAccessException are handled
                            // this way.
                            StartOrAdjustSaveTimer();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Store the live table/storage information inside a lock.
        /// </summary>
        /// <param name="tableIds">Live tables</param>
        /// <param name="storageId">The storage id</param>
        public void RegisterLiveTablesInStorage(IEnumerable<Guid> tableIds, Guid storageId)
        {
            lock (_liveTableInStorage)
            {
                var hasChanges = false;
                foreach (var tid in tableIds)
                {
                    // Plain |= evaluates the call for every id, even after an earlier one already
                    // reported a change; one save is scheduled for the whole batch.
                    hasChanges |= RegisterLiveTableInStorageInsideLock(tid, storageId);
                }
                if (hasChanges)
                    StartOrAdjustSaveTimer();
            }
        }
        /// <summary>
        /// Store the live table/storage information inside a lock.
        /// </summary>
        /// <param name="tableId">Live table</param>
        /// <param name="storageId">The storage id</param>
        public void RegisterLiveTableInStorage(Guid tableId, Guid storageId)
        {
            lock (_liveTableInStorage)
            {
                // Registering a table again in the storage it is already in is not a change and
                // schedules no save.
                if (RegisterLiveTableInStorageInsideLock(tableId, storageId))
                    StartOrAdjustSaveTimer();
            }
        }
        /// <summary>
        /// Returns true when the table is new or moved to another storage; for example, registering
        /// table T in storage A while the map has T in B updates the entry in place and returns
        /// true, and registering T in A again returns false. The caller must hold the map lock.
        /// </summary>
        private bool RegisterLiveTableInStorageInsideLock(Guid tableId, Guid storageId)
        {
            bool hasChanges = false;
            LiveTableStorage lts;
            if (_liveTableInStorage.TryGetValue(tableId, out lts))
            {
                if (lts.StorageId != storageId)
                {
                    lts.StorageId = storageId;
                    hasChanges = true;
                }
            }
            else
            {
                _liveTableInStorage.Add(tableId, new LiveTableStorage(tableId, storageId));
                hasChanges = true;
            }
            return hasChanges;
        }
        /// <summary>
        /// Remove the live table/storage information inside a lock.
        /// </summary>
        /// <param name="tableId">Live table</param>
        public void RemoveLiveTableRegistration(Guid tableId)
        {
            lock (_liveTableInStorage)
            {
                // Removing an unknown id returns false and schedules no save.
                if (_liveTableInStorage.Remove(tableId))
                    StartOrAdjustSaveTimer();
            }
        }
        /// <summary>
        /// Find live tables in a specific storage. Method used inside lock.
        /// </summary>
        /// <param name="storageId">Storage id</param>
        /// <returns>Enumerable list of live table id's for the storage</returns>
        public IEnumerable<Guid> FindLiveTablesInStorage(Guid storageId)
        {
            lock (_liveTableInStorage)
            {
                // The list is built inside the lock, so callers get a fixed copy instead of a lazy
                // query over the live dictionary; an unknown storage yields an empty list.
                return _liveTableInStorage.Values.Where(lts => lts.StorageId == storageId).Select(lst => lst.TableId).ToList();
            }
        }
        /// <summary>
        /// Find the live tables in all storages. Method used inside lock.
        /// </summary>
        /// <returns>Enumerable list of ILiveTableStorage instances with live table and storage id</returns>
        public IEnumerable<ILiveTableStorage> FindLiveTablesInAllStorages()
        {
            lock (_liveTableInStorage)
            {
                // Each entry is copied into a new object, so later StorageId updates in the map do
                // not change a snapshot that is being saved.
                return _liveTableInStorage.Values.Select(lst => new LiveTableStorage(lst.TableId, lst.StorageId)).ToList();
            }
        }
        /// <summary>
        /// Write the live table/storage relationship to file.
        /// </summary>
        /// <param name="liveTableStorage">List of live tables with the storage they are located in connected to them</param>
        public void WriteListToFile(IEnumerable<ILiveTableStorage> liveTableStorage)
        {
            // Removes a temp file left from an earlier run; File.Delete does not throw when the
            // file is absent.
            IOActionWithRetry(() => File.Delete(_tempFileName));
            WriteListToTempFile(liveTableStorage);
            // File.Move fails when the target exists, so the real file is deleted first; between
            // this delete and the move only the temp file holds the data, which is why loading
            // falls back to it.
            IOActionWithRetry(() => File.Delete(_realFileName));
            // A failure that remains after the retries propagates to the caller.
            IOActionWithRetry(() => File.Move(_tempFileName, _realFileName));
        }

        private void WriteListToTempFile(IEnumerable<ILiveTableStorage> liveTableStorage)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = true;
            // Data format
            // <storages fileversion="1" assembly="assembly_path">
            //    <storage Id="guid">
            //       <table>live table1 guid</table>
            //       <table>live table2 guid</table>
            //    </storage>
            // </storages>

            using (var sw = CreateStreamWriter(_tempFileName, Encoding.UTF8))
            using (XmlWriter writer = XmlWriter.Create(sw, settings))
            {
                writer.WriteStartDocument(true);

                writer.WriteStartElement(storagesTxt);
                writer.WriteAttributeString(fileVersionTxt, _fileVersion);
                writer.WriteAttributeString(assemblyTxt, _assemblyPath);

                // Writes one storage element per distinct storage id, in the order each id first
                // appears; an empty input writes a storages element with no children.
                var storageGroups = liveTableStorage.GroupBy(lts => lts.StorageId);
                foreach (var s in storageGroups)
                {
                    writer.WriteStartElement(storageTxt);
                    writer.WriteAttributeString(storageIdTxt, s.Key.ToString());

                    var liveTables = s;
                    foreach (var l in liveTables)
                    {
                        writer.WriteElementString(tableTxt, l.TableId.ToString());
                    }
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Loads entries only if the file passes every check: the root carries the current file
        /// version and this assembly path, each storage has a valid Id and each table holds a valid
        /// GUID. An empty file or one with no storages element leaves result false, so nothing
        /// loads.
        /// </summary>
        private void ReadListFromFile()
        {
            try
            {
                string fileName = string.Empty;
                // The real file wins; the temp file is read only when the real one is missing, as
                // happens between the delete and the move in WriteListToFile.
                if (File.Exists(_realFileName))
                {
                    fileName = _realFileName;
                }
                else if (File.Exists(_tempFileName))
                {
                    fileName = _tempFileName;
                }
                else
                {
                    return;
                }

                bool result = false;
                var liveTables = new List<LiveTableStorage>();

                using (var stringReader = CreateStreamReader(fileName, Encoding.UTF8))
                using (XmlTextReader reader = new XmlTextReader(stringReader))
                {
                    // Holds the Id of the most recent storage element, and each table is assigned
                    // to it; a table that comes before any storage element gets Guid.Empty.
                    Guid tagStorageId = Guid.Empty;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                case storagesTxt:
                                    // A version or path mismatch makes result false, which stops
                                    // reading at the check below and skips loading.
                                    result = string.Equals(_fileVersion, reader.GetAttribute(fileVersionTxt), StringComparison.Ordinal) &&
                                        string.Equals(_assemblyPath, reader.GetAttribute(assemblyTxt), StringComparison.Ordinal);
                                    break;
                                case storageTxt:
                                    result = Guid.TryParse(reader.GetAttribute(storageIdTxt), out tagStorageId);
                                    break;
                                case tableTxt:
                                    Guid tagLiveTableId;
                                    // ReadString returns the element's text content, and text that
                                    // does not parse as a GUID makes result false.
                                    result = Guid.TryParse(reader.ReadString(), out tagLiveTableId);
                                    if (result)
                                        liveTables.Add(new LiveTableStorage(tagLiveTableId, tagStorageId));
                                    break;
                                default:
                                    // Unknown elements skip the result check and are ignored.
                                    continue;
                            }
                            if (!result)
                            {
                                // Leaves the while loop, not only the switch, so reading stops at
                                // the first invalid element.
                                break;
                            }
                        }
                    }
                }

                // Entries are added only after the whole file passed, so a partial read adds none.
                if (!result)
                    return;
                foreach (var s in liveTables)
                {
                    // A table id repeated in the file or already in the map makes Add throw
                    // ArgumentException, which the catch clauses below do not handle.
                    _liveTableInStorage.Add(s.TableId, s);
                }
            }
            catch (XmlException)
            {
                // ignore errors
            }
            catch (IOException)
            {
                // ignore errors
            }
        }

        /// <summary>
        /// Tries to open up to nine times, sleeping 200 ms after each IOException, then makes a
        /// tenth attempt whose exception propagates, so the wait adds up to at most 1.8 s; append
        /// false truncates an existing file.
        /// </summary>
        private static StreamWriter CreateStreamWriter(String path, Encoding encoding)
        {
            StreamWriter sw;
            int attempts = 10, i = 1;
            while (i < attempts)
            {
                try
                {
                    sw = new StreamWriter(path, false, encoding); // Encoding with byte order mark
                    return sw;
                }
                catch (IOException)
                {
                    Thread.Sleep(200);
                }
                i++;
            }
            return new StreamWriter(path, false, encoding); // Encoding with byte order mark
        }

        /// <summary>
        /// Same pattern for reading: nine tries with 200 ms pauses, then a final try that throws on
        /// failure.
        /// </summary>
        private static StreamReader CreateStreamReader(String path, Encoding encoding)
        {
            StreamReader sr;
            int attempts = 10, i = 1;
            while (i < attempts)
            {
                try
                {
                    sr = new StreamReader(path, encoding);
                    return sr;
                }
                catch (IOException)
                {
                    Thread.Sleep(200);
                }
                i++;
            }
            return new StreamReader(path, encoding);
        }

        // action: File operation which either deletes or moves a file
        private static void IOActionWithRetry(Action action)
        {
            // Nine caught attempts with 200 ms pauses, then a tenth outside any try, so a
            // persistent failure reaches the caller; other exception types escape on the first
            // attempt.
            int attempts = 10;
            for (int i = 1; i < attempts; i++)
            {
                try
                {
                    action();
                    return;
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
                Thread.Sleep(200);
            }
            // If the final attempt is also unsuccessful, it will fail with exception
            action();
        }

        /// <summary>
        /// Releases only the timer and does not save pending changes, which Stop does.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_saveTimer != null)
                    {
                        _saveTimer.Dispose();
                        _saveTimer = null;
                    }
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
