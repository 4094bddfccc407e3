// Stand-in for the recorder's media database, namespace VideoOS.Database (native storage; assembly VideoOS.Database.MediaDb):
// the factory of its server, clients and records. The in-process server keeps its banks and tables as folders on the storage:
// a bank is a folder with a bank file (its id and description), a table a folder in it with a table file (its settings,
// metadata and stickers, one escaped "key<TAB>value" a line) and a records file (each record with its column, times and sub
// records). Remote servers are not reached: a socket connection is refused.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Platform.Primitives;

namespace VideoOS.Database
{
    /// <summary>The process's database factory.</summary>
    public class MediaDbFactory : IMediaDbFactory
    {
        public static IMediaDbFactory Instance { get; } = new MediaDbFactory();

        private readonly Server _localServer = new Server();

        public IClient CreateClient() => new Client();

        public IServer CreateServer() => _localServer;

        public IMultiProxy CreateMultiproxy() => new MultiProxy();

        public IMultiClient CreateMulticlient(IMultiProxy multiProxy) => new MultiClient();

        public IConnectionAttributes CreateConnectionAttributesDirect(IServer server) => new ConnectionAttributes((Server)server);

        /// <summary>A remote server is not reached: its connection is refused when made.</summary>
        public IConnectionAttributes CreateConnectionAttributesSocketToken(string host, int port, string token, bool encrypted) => new ConnectionAttributes(null);

        /// <summary>
        /// Like the token variant above, this drops host, port and the encryption flag instead of
        /// addressing a server at that host and port. Because the attributes carry a null server,
        /// Client.Connect always throws ConnectionException for them.
        /// </summary>
        public IConnectionAttributes CreateConnectionAttributesSocketAnonymous(string host, int port, bool encrypted) => new ConnectionAttributes(null);

        public IRecord CreateRecord(DateTime beginTimestamp, DateTime endTimestamp)
        {
            var record = new Record();
            record.SetContent(beginTimestamp, endTimestamp);
            return record;
        }

        public IRecord CreateRecord(IEnumerable<SubRecord> subRecords)
        {
            var record = new Record();
            record.SetContent(subRecords);
            return record;
        }

        public SubRecord CreateSubRecord(DateTime beginTimestamp, DateTime endTimestamp, ReadOnlySharedBuffer data) => new SubRecord(beginTimestamp, endTimestamp, data);

        private sealed class ConnectionAttributes : IConnectionAttributes
        {
            public ConnectionAttributes(Server server)
            {
                Server = server;
            }

            public Server Server { get; }
        }

        /// <summary>The in-process server: its attached banks (folder -> id), the storage configurations applied to them,
        /// the certificate it signs with, its event queue and the stickers' generation.</summary>
        private sealed class Server : IServer
        {
            public readonly Dictionary<string, string> Banks = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public readonly Dictionary<string, StorageConfiguration> Configurations = new Dictionary<string, StorageConfiguration>(StringComparer.OrdinalIgnoreCase);

            public readonly BlockingCollection<IEvent> Events = new BlockingCollection<IEvent>();

            public readonly List<ArchiveLinkProgress> Archiving = new List<ArchiveLinkProgress>();

            public string Certificate;

            public long StickerGeneration;

            public bool Started { get; private set; }

            public void Start(string configuration, IValidateTokenHandler validateTokenHandler) => Started = true;

            /// <summary>Stops serving; the recorder adds its banks again when it starts the server again.</summary>
            public void Stop()
            {
                Started = false;
                lock (Banks) Banks.Clear();
                lock (Configurations) Configurations.Clear();
            }

            public void Dispose() => Stop();

            /// <summary>The folders of the tables in the attached banks (all banks where bankPath is null).</summary>
            public IEnumerable<string> TableFolders(string bankPath)
            {
                string[] banks;
                lock (Banks) banks = bankPath == null ? Banks.Keys.ToArray() : new[] { Store.Norm(bankPath) };
                return banks.Where(Directory.Exists).SelectMany(Directory.GetDirectories).Where(f => File.Exists(Path.Combine(f, Store.TableFile)));
            }

            /// <summary>The live table of that name, or also a local archive of that name where liveOnly is false.</summary>
            public string FindTable(string tableName, bool liveOnly = true)
            {
                return TableFolders(null).Where(f => string.Equals(Path.GetFileName(f), tableName, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(f => Store.ReadInfo(f).ContainsKey("archiveof") ? 1 : 0)
                    .FirstOrDefault(f => !liveOnly || !Store.ReadInfo(f).ContainsKey("archiveof"));
            }

            public string GetTable(string tableName, bool liveOnly = true) => FindTable(tableName, liveOnly) ?? throw new TableException("No such table: " + tableName);

            public bool HasBank(string bankPath)
            {
                lock (Banks) return Banks.ContainsKey(Store.Norm(bankPath));
            }

            public string BankId(string bankPath)
            {
                lock (Banks) return Banks.TryGetValue(Store.Norm(bankPath), out var id) ? id : null;
            }

            /// <summary>The folders holding the recording of a table: the table and the archives of it, in any bank.</summary>
            public IEnumerable<string> RecordingFolders(string tableName)
            {
                return TableFolders(null).Where(f => string.Equals(Path.GetFileName(f), tableName, StringComparison.OrdinalIgnoreCase)
                    || (Store.ReadInfo(f).TryGetValue("archiveof", out var source) && string.Equals(source, tableName, StringComparison.OrdinalIgnoreCase)));
            }
        }

        private sealed class Client : IClient
        {
            private bool _open;

            public void Open() => _open = true;

            public void Close() => _open = false;

            public IConnection Connect(IConnectionAttributes connectionAttributes)
            {
                var server = ((ConnectionAttributes)connectionAttributes).Server;
                if (!_open || server == null || !server.Started)
                    throw new ConnectionException("The media database server is not reachable");
                return new Connection(server);
            }

            public void Disconnect(IConnection connection) => connection.Dispose();

            public void Dispose() => Close();
        }

        private sealed class Connection : IConnection
        {
            private readonly Server _server;

            public Connection(Server server)
            {
                _server = server;
            }

            public bool IsValid { get; private set; } = true;

            public bool TableExists(string tableName) => _server.FindTable(tableName) != null;

            public string[] ListTableNames(string storagePath, bool includeLocalArchives)
            {
                return _server.TableFolders(storagePath).Where(f => includeLocalArchives || !Store.ReadInfo(f).ContainsKey("archiveof"))
                    .Select(Path.GetFileName).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            }

            public ITable CreateTableExclusively(string tableName, string storagePath)
            {
                lock (_server.Banks)
                {
                    if (!_server.HasBank(storagePath))
                        throw new TableException("No such bank: " + storagePath);
                    if (TableExists(tableName) || Directory.Exists(Path.Combine(storagePath, tableName)))
                        throw new TableException("Table already exists: " + tableName);
                    string folder = Path.Combine(storagePath, tableName);
                    Store.Io(() => Store.WriteInfo(Directory.CreateDirectory(folder).FullName, new Dictionary<string, string>()));
                    return new RecordingTable(folder);
                }
            }

            public ITable OpenTable(string tableName) => new RecordingTable(_server.GetTable(tableName));

            public void CloseTable(ITable table) => table.Dispose();

            public void DeleteTable(string tableName, TableClass tableClass)
            {
                string live = _server.FindTable(tableName);
                var folders = _server.RecordingFolders(tableName).Where(f => f == live ? tableClass.HasFlag(TableClass.Table)
                    : tableClass.HasFlag(Path.GetDirectoryName(f) == Path.GetDirectoryName(live) ? TableClass.LocalArchivesInSameBank : TableClass.LocalArchivesInOtherBanks)).ToList();
                if (folders.Count == 0)
                    throw new TableException("No such table: " + tableName);
                foreach (string folder in folders)
                {
                    if (tableClass.HasFlag(TableClass.StickerLockedData) || !Store.Stickers(folder).Any())
                        Store.Io(() => Directory.Delete(folder, true));
                    else
                        Store.KeepRecords(folder, Store.Locked(folder));
                }
            }

            public ITableDumpReader OpenTableDumpReader(string tableName)
            {
                string folder = _server.FindTable(tableName) ?? throw new TableDumpReaderException("No such table: " + tableName);
                return new TableDump(Path.Combine(folder, Store.RecordsFile), false);
            }

            public void CloseTableDumpReader(ITableDumpReader dumpReader) => dumpReader.Dispose();

            public ITableDumpWriter OpenTableDumpWriter(string tableName)
            {
                string folder = _server.FindTable(tableName) ?? throw new TableDumpWriterException("No such table: " + tableName);
                return new TableDump(Path.Combine(folder, Store.RecordsFile), true);
            }

            public void CloseTableDumpWriter(ITableDumpWriter dumpWriter, string tableName, bool removeTable)
            {
                dumpWriter.Dispose();
                if (removeTable)
                    DeleteTable(tableName, TableClass.Table | TableClass.StickerLockedData);
            }

            public void StartListeningForEvents(uint queueSize) { }

            public IEvent GetEvent(uint timeoutMilliseconds)
            {
                return _server.Events.TryTake(out var dbEvent, (int)Math.Min(timeoutMilliseconds, int.MaxValue)) ? dbEvent : null;
            }

            public void AddBank(string bankPath, string bankId)
            {
                Store.Io(() =>
                {
                    string bankFile = Path.Combine(Directory.CreateDirectory(bankPath).FullName, Store.BankFile);
                    if (!File.Exists(bankFile))
                        Store.WriteInfo(bankPath, new Dictionary<string, string> { ["id"] = bankId }, Store.BankFile);
                });
                lock (_server.Banks) _server.Banks[Store.Norm(bankPath)] = Store.ReadInfo(bankPath, Store.BankFile)["id"];
            }

            public void AddBank(string bankPath, string bankId, string description)
            {
                AddBank(bankPath, bankId);
                SetBankDescription(bankPath, description);
            }

            public bool HasTables(string bankPath) => _server.TableFolders(bankPath).Any();

            public void RemoveBank(string bankPath, bool removeContent)
            {
                lock (_server.Banks)
                {
                    if (!_server.Banks.Remove(Store.Norm(bankPath)))
                        throw new DatabaseException("No such bank: " + bankPath);
                }
                if (removeContent && Directory.Exists(bankPath))
                    Store.Io(() => Directory.Delete(bankPath, true));
            }

            public bool BankExists(string bankPath) => File.Exists(Path.Combine(bankPath, Store.BankFile));

            public DatabaseBankInfo[] ListBanks()
            {
                KeyValuePair<string, string>[] banks;
                lock (_server.Banks) banks = _server.Banks.ToArray();
                return banks.Select(b => BankInfo(b.Key, b.Value, _server.TableFolders(b.Key).ToArray())).ToArray();
            }

            private static DatabaseBankInfo BankInfo(string bankPath, string bankId, string[] tableFolders)
            {
                bool online = Directory.Exists(bankPath);
                return new DatabaseBankInfo
                {
                    Path = bankPath,
                    BankId = bankId,
                    IsOnline = online,
                    UsedSpace = (ulong)tableFolders.Sum(f => Store.ReadRecords(f).Sum(r => r.Size)),
                    LockedSpace = (ulong)tableFolders.Sum(f => Store.ReadRecords(f).Where(Store.Locked(f)).Sum(r => r.Size)),
                    AvailableSpace = online ? (ulong)DriveInfo.GetDrives().Where(d => bankPath.StartsWith(d.Name, StringComparison.OrdinalIgnoreCase)).OrderBy(d => d.Name.Length).Last().AvailableFreeSpace : 0
                };
            }

            public void SetBankDescription(string bankPath, string description)
            {
                var info = Store.ReadInfo(bankPath, Store.BankFile);
                if (!info.ContainsKey("id"))
                    throw new DatabaseException("No bank in " + bankPath);
                info["description"] = description;
                Store.WriteInfo(bankPath, info, Store.BankFile);
            }

            public string GetBankDescription(string bankFolder)
            {
                string bankPath;
                lock (_server.Banks) bankPath = _server.Banks.Keys.FirstOrDefault(b => string.Equals(Path.GetFileName(b.TrimEnd(Path.DirectorySeparatorChar)), bankFolder, StringComparison.OrdinalIgnoreCase)) ?? bankFolder;
                return Store.ReadInfo(bankPath, Store.BankFile).TryGetValue("description", out var description) ? description : string.Empty;
            }

            /// <summary>Refused: the records are kept unencrypted, so no bank takes a password.</summary>
            public void SetBankPassword(string bankPath, string password)
            {
                throw new DatabaseException("The media database does not encrypt its banks: " + bankPath);
            }

            public void ApplyStorageConfiguration(StorageConfiguration configuration)
            {
                lock (_server.Configurations) _server.Configurations[Store.Norm(configuration.Path)] = configuration;
                if (BankExists(configuration.Path))
                    SetBankDescription(configuration.Path, configuration.Description);
            }

            public void ApplyCertificate(string certificateXml) => _server.Certificate = certificateXml;

            public void StartArchiving(string destinationBankPath)
            {
                ArchiveLink[] links;
                lock (_server.Configurations)
                    links = _server.Configurations.Values.Select(c => c.ArchiveLink).Where(l => l != null && Store.Norm(l.DestinationBank) == Store.Norm(destinationBankPath)).ToArray();
                System.Threading.Tasks.Task.Run(() => Archive(links, destinationBankPath));
            }

            private void Archive(ArchiveLink[] links, string destinationBankPath)
            {
                foreach (var link in links)
                {
                    var progress = new ArchiveLinkProgress { SourceBankPath = link.SourceBank, DestinationBankPath = link.DestinationBank, SourceBankID = _server.BankId(link.SourceBank), DestinationBankID = _server.BankId(link.DestinationBank),
                        PoolProgress = new[] { new ArchivePoolProgress { Pool = ArchivePoolType.Video, BeginTime = DateTime.UtcNow } } };
                    lock (_server.Archiving) _server.Archiving.Add(progress);
                    _server.Events.Add(new MediaDbEventArgs(IEvent.Type.ArchiverBegin, progress.DestinationBankID, destinationBankPath, null, null));
                    try
                    {
                        DateTime cutOff = DateTime.UtcNow.AddMinutes(-link.SkipMinutes);
                        foreach (string source in _server.TableFolders(link.SourceBank).ToArray())
                        {
                            var info = Store.ReadInfo(source);
                            string tableName = info.TryGetValue("archiveof", out var archiveOf) ? archiveOf : Path.GetFileName(source);
                            var moved = new List<byte[]>();
                            DateTime lastKept = DateTime.MinValue;
                            foreach (var record in Store.ReadRecords(source).Where(r => r.End < cutOff))
                            {
                                if (!link.OnlyFirstSubRecord || record.SubRecords.Count == 0)
                                    moved.Add(record.Bytes);
                                else if (record.Begin >= lastKept.AddMilliseconds(link.MinimumMillisecsBetweenRecords))
                                {
                                    lastKept = record.Begin;
                                    var first = record.SubRecords[0];
                                    var reduced = new Record();
                                    reduced.SetContent(new[] { new SubRecord(first.Item1, first.Item2, new ReadOnlySharedBuffer(first.Item3)) });
                                    moved.Add(Store.Serialize(record.Column, reduced, record.InSequence));
                                }
                            }
                            if (moved.Count == 0)
                                continue;
                            string destination = _server.TableFolders(link.DestinationBank).FirstOrDefault(f => Store.ReadInfo(f).TryGetValue("archiveof", out var a) && a == tableName)
                                ?? Path.Combine(link.DestinationBank, tableName + "_" + DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            Directory.CreateDirectory(destination);
                            info["archiveof"] = tableName;
                            Store.WriteInfo(destination, info);
                            Store.AppendRecords(destination, moved);
                            Store.KeepRecords(source, r => r.End >= cutOff);
                            _server.Events.Add(new MediaDbEventArgs(IEvent.Type.ArchiverDeviceEnd, progress.DestinationBankID, destinationBankPath, tableName, Path.GetFileName(source)));
                        }
                    }
                    catch (Exception e) when (e is DatabaseException || e is IOException || e is UnauthorizedAccessException)
                    {
                        _server.Events.Add(new MediaDbEventArgs(IEvent.Type.ArchiverError, progress.DestinationBankID, destinationBankPath, null, null));
                    }
                    finally
                    {
                        lock (_server.Archiving) _server.Archiving.Remove(progress);
                        _server.Events.Add(new MediaDbEventArgs(IEvent.Type.ArchiverEnd, progress.DestinationBankID, destinationBankPath, null, null));
                    }
                }
            }

            public ArchiveLinkProgress[] GetArchiveProgress()
            {
                lock (_server.Archiving) return _server.Archiving.ToArray();
            }

            /// <summary>The server repairs no table: none is ever being repaired.</summary>
            public RepairStatus GetRepairStatus() => new RepairStatus();

            public void ConfigureTable(TableConfiguration configuration)
            {
                string folder = _server.GetTable(configuration.Name);
                var info = Store.ReadInfo(folder);
                info["description"] = configuration.Description ?? string.Empty;
                info["group"] = configuration.DataGroupName ?? string.Empty;
                info["prebuffer"] = configuration.Prebuffer == null || configuration.Prebuffer.Mode == PrebufferMode.Off ? "0" : configuration.Prebuffer.MillisecsToKeep.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Store.WriteInfo(folder, info);
            }

            public DatabaseBankInfo GetTableInfo(string tableName)
            {
                string[] folders = _server.RecordingFolders(tableName).ToArray();
                if (folders.Length == 0)
                    throw new TableException("No such table: " + tableName);
                string bankPath = Path.GetDirectoryName(_server.FindTable(tableName, false));
                return BankInfo(bankPath, _server.BankId(bankPath), folders);
            }

            public bool TableHasRecords(string tableName) => _server.RecordingFolders(tableName).Any(f => Store.ReadRecords(f).Any());

            public bool BankHasRecords(string bankPath) => _server.TableFolders(bankPath).Any(f => Store.ReadRecords(f).Any());

            public void MoveTable(string tableName, string sourceBankPath, string destinationBankPath)
            {
                string destination = Path.Combine(destinationBankPath, tableName);
                lock (_server.Banks)
                {
                    if (!_server.HasBank(destinationBankPath))
                        throw new TableException("No such bank: " + destinationBankPath);
                }
                string source = sourceBankPath == null ? _server.GetTable(tableName) : Path.Combine(sourceBankPath, tableName);
                if (!File.Exists(Path.Combine(source, Store.TableFile)))
                    throw new TableException("No such table: " + source);
                if (string.Equals(Path.GetFullPath(source), Path.GetFullPath(destination), StringComparison.OrdinalIgnoreCase))
                    return;
                if (Directory.Exists(destination))
                    throw new TableException("The destination bank holds a table of that name: " + destination);
                Store.Io(() =>
                {
                    Directory.CreateDirectory(destination);
                    foreach (string file in Directory.GetFiles(source))
                        File.Copy(file, Path.Combine(destination, Path.GetFileName(file)));
                    Directory.Delete(source, true);
                });
            }

            public void DeleteRecords(string tableName, bool keepStickerLockedData)
            {
                foreach (string folder in _server.RecordingFolders(tableName).ToArray())
                    Store.KeepRecords(folder, keepStickerLockedData ? Store.Locked(folder) : r => false);
            }

            public void CreateLocalArchive(string tableName)
            {
                string folder = _server.GetTable(tableName);
                string archive = folder + "_" + DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Store.Io(() => Directory.Move(folder, archive));
                SetArchiveSource(Path.GetFileName(archive), tableName);
            }

            public void SetArchiveSource(string tableName, string sourceTableName) => WriteTableMetadataValue(tableName, "archiveof", sourceTableName);

            public string GetArchiveSource(string tableName) => ReadTableMetadataValue(tableName, "archiveof");

            public void WriteTableMetadataValue(string tableName, string metadataId, string metadataValue)
            {
                string folder = _server.GetTable(tableName, false);
                var info = Store.ReadInfo(folder);
                info[metadataId] = metadataValue;
                Store.WriteInfo(folder, info);
            }

            public string ReadTableMetadataValue(string tableName, string metadataId)
            {
                return Store.ReadInfo(_server.GetTable(tableName, false)).TryGetValue(metadataId, out var value) ? value : null;
            }

            public void SetTableDistribution(string tableName, string[] servers) => WriteTableMetadataValue(tableName, "distribution", string.Join(";", servers ?? new string[0]));

            public long CreateSticker(string[] tableNames, Sticker sticker)
            {
                foreach (string tableName in tableNames)
                    WriteTableMetadataValue(tableName, "sticker." + sticker.Id, Store.Format(sticker));
                return System.Threading.Interlocked.Increment(ref _server.StickerGeneration);
            }

            public void RemoveSticker(string[] tableNames, string stickerId)
            {
                foreach (string folder in tableNames.SelectMany(_server.RecordingFolders).ToArray())
                {
                    var info = Store.ReadInfo(folder);
                    if (info.Remove("sticker." + stickerId))
                        Store.WriteInfo(folder, info);
                }
                System.Threading.Interlocked.Increment(ref _server.StickerGeneration);
            }

            public void SetStickers(IEnumerable<ITableStickerData> tables)
            {
                var stickersByTable = tables.ToDictionary(t => t.TableName, t => t.Stickers, StringComparer.OrdinalIgnoreCase);
                foreach (string folder in _server.TableFolders(null).ToArray())
                {
                    var info = Store.ReadInfo(folder);
                    foreach (string key in info.Keys.Where(k => k.StartsWith("sticker.", StringComparison.Ordinal)).ToArray())
                        info.Remove(key);
                    string tableName = info.TryGetValue("archiveof", out var archiveOf) ? archiveOf : Path.GetFileName(folder);
                    if (stickersByTable.TryGetValue(tableName, out var stickers))
                    {
                        foreach (var sticker in stickers)
                            info["sticker." + sticker.Id] = Store.Format(new Sticker { Id = sticker.Id, StartTime = sticker.StartTime, EndTime = sticker.EndTime, ExpiryTime = DateTime.MaxValue });
                    }
                    Store.WriteInfo(folder, info);
                }
                System.Threading.Interlocked.Increment(ref _server.StickerGeneration);
            }

            public Sticker[] ListStickers(string[] tableNames)
            {
                return tableNames.Select(t => _server.FindTable(t, false)).Where(f => f != null)
                    .SelectMany(f => Store.Stickers(f).Select(s => { s.TableName = Path.GetFileName(f); return s; })).ToArray();
            }

            public long GetStickerSize(string tableName, string stickerId)
            {
                return _server.RecordingFolders(tableName).Sum(f => Store.Stickers(f).Where(s => s.Id == stickerId)
                    .Sum(s => Store.ReadRecords(f).Where(r => r.Begin <= s.EndTime && r.End >= s.StartTime).Sum(r => r.Size)));
            }

            public void Dispose() => IsValid = false;
        }

        /// <summary>A table's files: its table file, its records and its stickers.</summary>
        private static class Store
        {
            public const string BankFile = "bank.info";

            public const string TableFile = "table.info";

            public const string RecordsFile = "records.dat";

            /// <summary>A folder's full path without a closing separator: a bank's key.</summary>
            public static string Norm(string path) => Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar);

            public static void Io(Action action)
            {
                try
                {
                    action();
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    throw new DatabaseException(e.Message, e);
                }
            }

            public static Dictionary<string, string> ReadInfo(string folder, string file = TableFile)
            {
                string path = Path.Combine(folder, file);
                var info = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(path))
                {
                    foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(l => l.Length == 2))
                        info[Uri.UnescapeDataString(line[0])] = Uri.UnescapeDataString(line[1]);
                }
                return info;
            }

            public static void WriteInfo(string folder, Dictionary<string, string> info, string file = TableFile)
            {
                File.WriteAllLines(Path.Combine(folder, file), info.Select(i => Uri.EscapeDataString(i.Key) + "\t" + Uri.EscapeDataString(i.Value ?? string.Empty)));
            }

            public static string Format(Sticker sticker)
            {
                return string.Join("|", sticker.StartTime.Ticks, sticker.EndTime.Ticks, sticker.ExpiryTime.Ticks, Uri.EscapeDataString(sticker.Headline ?? string.Empty), Uri.EscapeDataString(sticker.AddedBy ?? string.Empty));
            }

            public static List<Sticker> Stickers(string folder)
            {
                return ReadInfo(folder).Where(i => i.Key.StartsWith("sticker.", StringComparison.Ordinal)).Select(i =>
                {
                    string[] v = i.Value.Split('|');
                    return new Sticker
                    {
                        Id = i.Key.Substring("sticker.".Length),
                        StartTime = new DateTime(long.Parse(v[0]), DateTimeKind.Utc),
                        EndTime = new DateTime(long.Parse(v[1]), DateTimeKind.Utc),
                        ExpiryTime = new DateTime(long.Parse(v[2]), DateTimeKind.Utc),
                        Headline = Uri.UnescapeDataString(v[3]),
                        AddedBy = Uri.UnescapeDataString(v[4])
                    };
                }).ToList();
            }

            /// <summary>Whether a record of the table lies (partly) in the time of one of its stickers.</summary>
            public static Func<StoredRecord, bool> Locked(string folder)
            {
                var stickers = Stickers(folder);
                return r => stickers.Any(s => r.Begin <= s.EndTime && r.End >= s.StartTime);
            }

            /// <summary>A record as the records file holds it: column, begin and end ticks, whether in sequence, its sub
            /// records (begin and end ticks, length, bytes).</summary>
            public static byte[] Serialize(int column, IRecord record, bool inSequence)
            {
                using (var stream = new MemoryStream())
                using (var writer = new BinaryWriter(stream))
                {
                    var subRecords = record.GetSubRecords();
                    writer.Write(column);
                    writer.Write(record.BeginTimestamp.ToUniversalTime().Ticks);
                    writer.Write(record.EndTimestamp.ToUniversalTime().Ticks);
                    writer.Write(inSequence);
                    writer.Write(subRecords.Length);
                    foreach (var subRecord in subRecords)
                    {
                        writer.Write(subRecord.BeginTimestamp.ToUniversalTime().Ticks);
                        writer.Write(subRecord.EndTimestamp.ToUniversalTime().Ticks);
                        using (var data = subRecord.GetUnmanagedData())
                        {
                            var bytes = new byte[data == null ? 0 : (int)data.Length];
                            data?.CopyTo(0, bytes, 0, (ulong)bytes.Length);
                            writer.Write(bytes.Length);
                            writer.Write(bytes);
                        }
                    }
                    writer.Flush();
                    return stream.ToArray();
                }
            }

            public static void AppendRecords(string folder, IEnumerable<byte[]> records)
            {
                Io(() =>
                {
                    using (var stream = new FileStream(Path.Combine(folder, RecordsFile), FileMode.Append, FileAccess.Write, FileShare.Read))
                    {
                        foreach (byte[] record in records)
                            stream.Write(record, 0, record.Length);
                    }
                });
            }

            public static List<StoredRecord> ReadRecords(string folder)
            {
                var records = new List<StoredRecord>();
                string path = Path.Combine(folder, RecordsFile);
                if (!File.Exists(path))
                    return records;
                byte[] content;
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    content = new byte[stream.Length];
                    stream.Read(content, 0, content.Length);
                }
                using (var reader = new BinaryReader(new MemoryStream(content)))
                {
                    while (reader.BaseStream.Position < content.Length)
                    {
                        long start = reader.BaseStream.Position;
                        var record = new StoredRecord { Column = reader.ReadInt32(), Begin = new DateTime(reader.ReadInt64(), DateTimeKind.Utc), End = new DateTime(reader.ReadInt64(), DateTimeKind.Utc), InSequence = reader.ReadBoolean() };
                        int count = reader.ReadInt32();
                        for (int i = 0; i < count; i++)
                        {
                            var begin = new DateTime(reader.ReadInt64(), DateTimeKind.Utc);
                            var end = new DateTime(reader.ReadInt64(), DateTimeKind.Utc);
                            byte[] data = reader.ReadBytes(reader.ReadInt32());
                            record.SubRecords.Add(Tuple.Create(begin, end, data));
                        }
                        record.Bytes = new byte[reader.BaseStream.Position - start];
                        Array.Copy(content, start, record.Bytes, 0, record.Bytes.Length);
                        records.Add(record);
                    }
                }
                return records;
            }

            /// <summary>Rewrites the records file with only the records that keep says so of.</summary>
            public static void KeepRecords(string folder, Func<StoredRecord, bool> keep)
            {
                var kept = ReadRecords(folder).Where(keep).Select(r => r.Bytes).ToList();
                Io(() => File.Delete(Path.Combine(folder, RecordsFile)));
                AppendRecords(folder, kept);
            }
        }

        private sealed class StoredRecord
        {
            public int Column;

            public DateTime Begin;

            public DateTime End;

            public bool InSequence;

            public readonly List<Tuple<DateTime, DateTime, byte[]>> SubRecords = new List<Tuple<DateTime, DateTime, byte[]>>();

            public byte[] Bytes;

            public long Size => SubRecords.Sum(s => (long)s.Item3.Length);

            public DateTimeSlice Slice => new DateTimeSlice(Begin, End);

            public IRecord ToRecord()
            {
                var record = new Record();
                if (SubRecords.Count == 0)
                    record.SetContent(Begin, End);
                else
                    record.SetContent(SubRecords.Select(s => new SubRecord(s.Item1, s.Item2, new ReadOnlySharedBuffer(s.Item3))));
                return record;
            }
        }

        /// <summary>A table in its folder: records are written at once, or while buffering held back (the table's prebuffer
        /// time at most) until committed from a time on.</summary>
        private sealed class RecordingTable : ITable, ITableWriteCursor
        {
            internal static readonly string[] ColumnNames =
            {
                "7EA9B53B-749E-420b-891B-43B238F6144E", "8B742DF9-5BA1-49df-ACE1-66E54F5DC295",
                "908D3E34-3510-4372-9E3F-20C53B92490A", "A127BE95-B3ED-4F0B-999B-07EFE8D16F9F",
                "F3F39289-0372-410D-8936-802B1E627567"
            };

            private readonly string _folder;
            private readonly List<Tuple<DateTime, byte[]>> _buffer = new List<Tuple<DateTime, byte[]>>();
            private bool _buffering;
            private bool _sequenceBroken;

            public RecordingTable(string folder)
            {
                _folder = folder;
            }

            public ITableWriteCursor OpenTableWriteCursor() => this;

            public void CloseTableWriteCursor(ITableWriteCursor cursor) { }

            public void BeginBufferingRecords() => _buffering = true;

            public void CommitRecords(ref DateTime timestamp)
            {
                DateTime from = timestamp.ToUniversalTime();
                lock (_buffer)
                {
                    Store.AppendRecords(_folder, _buffer.Where(b => b.Item1 >= from).Select(b => b.Item2));
                    _buffer.Clear();
                    _buffering = false;
                }
            }

            public void ClearBuffer(bool commit)
            {
                lock (_buffer)
                {
                    if (commit)
                        Store.AppendRecords(_folder, _buffer.Select(b => b.Item2));
                    _buffer.Clear();
                }
            }

            public void BreakSequence(ref DateTime timestamp) => _sequenceBroken = true;

            public int GetColumnId(string columnName) => ColumnIndex(columnName);

            internal static int ColumnIndex(string columnName)
            {
                int index = Array.FindIndex(ColumnNames, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    throw new TableException("No such column: " + columnName);
                return index;
            }

            public void AddRecords(int[] columnIds, ITableWriteCursor.RecordInfo[] records)
            {
                if (columnIds.Length != records.Length)
                    throw new AddRecordsException("One column is needed for each record");
                var serialized = records.Select((r, i) => Tuple.Create(r.record.EndTimestamp.ToUniversalTime(), Store.Serialize(columnIds[i], r.record, r.inSequence && !_sequenceBroken))).ToList();
                _sequenceBroken = false;
                lock (_buffer)
                {
                    if (!_buffering)
                    {
                        Store.AppendRecords(_folder, serialized.Select(s => s.Item2));
                        return;
                    }
                    _buffer.AddRange(serialized);
                    long.TryParse(Store.ReadInfo(_folder).TryGetValue("prebuffer", out var ms) ? ms : "0", out long prebuffer);
                    DateTime oldest = serialized.Max(s => s.Item1).AddMilliseconds(-prebuffer);
                    _buffer.RemoveAll(b => b.Item1 < oldest);
                }
            }

            public void Dispose() { }
        }

        /// <summary>A table's records file read or written in chunks.</summary>
        private sealed class TableDump : ITableDumpReader, ITableDumpWriter
        {
            private const int ChunkSize = 1 << 20;
            private readonly FileStream _stream;

            public TableDump(string recordsFile, bool write)
            {
                _stream = write ? new FileStream(recordsFile, FileMode.Append, FileAccess.Write) : new FileStream(recordsFile, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
            }

            public int GetNumberOfChunks() => (int)((_stream.Length + ChunkSize - 1) / ChunkSize);

            public IChunk GetNextChunk()
            {
                var data = new byte[Math.Min(ChunkSize, _stream.Length - _stream.Position)];
                if (data.Length == 0)
                    throw new TableDumpReaderException("The table's dump has no more chunks");
                _stream.Read(data, 0, data.Length);
                return new Chunk { Data = data };
            }

            public void PutNextChunk(IChunk chunk) => _stream.Write(((Chunk)chunk).Data, 0, ((Chunk)chunk).Data.Length);

            public void Dispose() => _stream.Dispose();
        }

        private sealed class Chunk : IChunk
        {
            public byte[] Data;

            public void Dispose() { }
        }

        /// <summary>The proxy of the servers: the local server's tables, all browsable.</summary>
        private sealed class MultiProxy : IMultiProxy
        {
            private Server _server;

            public string Token { get; private set; }

            public void Start(IServer server, string serverId) => _server = (Server)server;

            public void Stop() => _server = null;

            public bool HasAllServersBeenTriedForSynchronization(string tableName) => true;

            public bool IsTableBrowsable(string tableName) => true;

            public ITableReadCursor OpenTableReadCursor(string[] tableNames)
            {
                var server = _server ?? throw new ConnectionException("The media database proxy is not started");
                return new ReadCursor(tableNames.SelectMany(server.RecordingFolders).SelectMany(Store.ReadRecords));
            }

            public void SetToken(string token) => Token = token;

            public void Dispose() => Stop();
        }

        private sealed class MultiClient : IMultiClient
        {
            public void Open() { }

            public void Dispose() { }
        }

        /// <summary>Reads the records of tables, by column in time order; the cursor stands at a record of one column.</summary>
        private sealed class ReadCursor : ITableReadCursor
        {
            private readonly List<StoredRecord>[] _columns;
            private int _column = -1;
            private int _index = -1;

            public ReadCursor(IEnumerable<StoredRecord> records)
            {
                var all = records.ToList();
                _columns = Enumerable.Range(0, RecordingTable.ColumnNames.Length).Select(c => all.Where(r => r.Column == c).OrderBy(r => r.Begin).ToList()).ToArray();
            }

            private DateTime Time => _index < 0 ? DateTime.MinValue : _columns[_column][_index].Begin;

            public int GetColumnId(string columnName) => RecordingTable.ColumnIndex(columnName);

            public DateTime GetCursorTime() => Time;

            public IRecord[] GetRecords(int[] columnIds, bool findPrevNextFirstColumn, out DateTimeSlice previous, out DateTimeSlice next)
            {
                if (_index < 0)
                    throw new DatabaseException("The cursor is not on a record");
                previous = next = DateTimeSlice.Invalid;
                int first = At(columnIds[0]);
                if (findPrevNextFirstColumn && first >= 0)
                {
                    var column = _columns[columnIds[0]];
                    previous = first > 0 ? column[first - 1].Slice : DateTimeSlice.Invalid;
                    next = first + 1 < column.Count ? column[first + 1].Slice : DateTimeSlice.Invalid;
                }
                return columnIds.Select(c => At(c) < 0 ? null : _columns[c][At(c)].ToRecord()).ToArray();
            }

            /// <summary>The record of the column at the cursor: the one it stands on, else the latest that begins by its time.</summary>
            private int At(int columnId)
            {
                if (columnId == _column)
                    return _index;
                DateTime time = Time;
                return _columns[columnId].FindLastIndex(r => r.Begin <= time && r.End >= time);
            }

            public DateTimeSlice GetTimeSlice(int columnId) => At(columnId) < 0 ? DateTimeSlice.Invalid : _columns[columnId][At(columnId)].Slice;

            public bool MoveFirst(int columnId) => Set(columnId, 0);

            public bool MoveLast(int columnId) => Set(columnId, _columns[columnId].Count - 1);

            public bool MoveNext(int columnId) => Set(columnId, columnId == _column ? _index + 1 : Find(columnId, Time, SearchCriteria.Next));

            public bool MovePrevious(int columnId) => Set(columnId, columnId == _column ? _index - 1 : Find(columnId, Time, SearchCriteria.Previous));

            public bool MoveTo(int columnId, DateTime timestamp, SearchCriteria searchCriteria) => Set(columnId, Find(columnId, timestamp.ToUniversalTime(), searchCriteria));

            private int Find(int columnId, DateTime time, SearchCriteria searchCriteria)
            {
                var column = _columns[columnId];
                int exact = column.FindLastIndex(r => r.Begin <= time && r.End >= time);
                int atOrBefore = column.FindLastIndex(r => r.Begin <= time);
                int after = column.FindIndex(r => r.Begin > time);
                switch (searchCriteria)
                {
                    case SearchCriteria.ExactMatch:
                        return exact;
                    case SearchCriteria.ExactOrNearestMatch:
                    case SearchCriteria.NearestMatch:
                    case SearchCriteria.Nearest:
                        if (exact >= 0 || after < 0)
                            return exact >= 0 ? exact : atOrBefore;
                        return atOrBefore < 0 || column[after].Begin - time < time - column[atOrBefore].End ? after : atOrBefore;
                    case SearchCriteria.NearestEarlier:
                    case SearchCriteria.AnteceedingEqualAndSkippingDeleted:
                        return atOrBefore;
                    case SearchCriteria.Previous:
                    case SearchCriteria.AnteceedingAndSkippingDeleted:
                        return column.FindLastIndex(r => r.Begin < time);
                    case SearchCriteria.NearestLater:
                    case SearchCriteria.RecedingEqualAndSkippingDeleted:
                        return column.FindIndex(r => r.Begin >= time);
                    default:
                        return after;
                }
            }

            private bool Set(int columnId, int index)
            {
                if (index < 0 || index >= _columns[columnId].Count)
                    return false;
                _column = columnId;
                _index = index;
                return true;
            }

            public void Dispose() { }
        }

        private sealed class Record : IRecord
        {
            private SubRecord[] _subRecords = new SubRecord[0];

            public DateTime BeginTimestamp { get; private set; }

            public DateTime EndTimestamp { get; private set; }

            public long Size => _subRecords.Sum(s => s.Size);

            public ISubRecord[] GetSubRecords() => _subRecords.ToArray<ISubRecord>();

            public void SetContent(DateTime beginTimestamp, DateTime endTimestamp)
            {
                _subRecords = new SubRecord[0];
                BeginTimestamp = beginTimestamp;
                EndTimestamp = endTimestamp;
            }

            public void SetContent(IEnumerable<SubRecord> subRecords)
            {
                _subRecords = subRecords.ToArray();
                BeginTimestamp = _subRecords.Length > 0 ? _subRecords[0].BeginTimestamp : DateTime.MinValue;
                EndTimestamp = _subRecords.Length > 0 ? _subRecords[_subRecords.Length - 1].EndTimestamp : DateTime.MinValue;
            }

            public void Dispose() { }
        }
    }
}
