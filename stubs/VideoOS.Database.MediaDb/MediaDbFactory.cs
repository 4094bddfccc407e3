// Stand-in for the recorder's media database, namespace VideoOS.Database (native storage; assembly VideoOS.Database.MediaDb):
// the factory of its server, clients and records. The server keeps the tables created in this process by name and holds no
// recordings: writes are taken and dropped, reads find nothing, and no database event comes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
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

        /// <summary>The in-process server: the names of its tables.</summary>
        private sealed class Server : IServer
        {
            public readonly HashSet<string> Tables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            public bool Started { get; private set; }

            public void Start(string configuration, IValidateTokenHandler validateTokenHandler) => Started = true;

            public void Stop() => Started = false;

            public void Dispose() => Stop();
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

            public bool TableExists(string tableName)
            {
                lock (_server.Tables) return _server.Tables.Contains(tableName);
            }

            public string[] ListTableNames(string storagePath, bool includeLocalArchives)
            {
                lock (_server.Tables) return _server.Tables.ToArray();
            }

            public ITable CreateTableExclusively(string tableName, string storagePath)
            {
                lock (_server.Tables)
                {
                    if (!_server.Tables.Add(tableName))
                        throw new TableException("Table already exists: " + tableName);
                }
                return new RecordingTable();
            }

            public void CloseTable(ITable table) => table.Dispose();

            public void DeleteTable(string tableName, TableClass tableClass)
            {
                lock (_server.Tables)
                {
                    if (!_server.Tables.Remove(tableName))
                        throw new TableException("No such table: " + tableName);
                }
            }

            public ITableDumpReader OpenTableDumpReader(string tableName)
            {
                if (!TableExists(tableName))
                    throw new TableDumpReaderException("No such table: " + tableName);
                return new TableDump();
            }

            public void CloseTableDumpReader(ITableDumpReader dumpReader) => dumpReader.Dispose();

            public ITableDumpWriter OpenTableDumpWriter(string tableName)
            {
                if (!TableExists(tableName))
                    throw new TableDumpWriterException("No such table: " + tableName);
                return new TableDump();
            }

            public void CloseTableDumpWriter(ITableDumpWriter dumpWriter, string tableName, bool removeTable)
            {
                dumpWriter.Dispose();
                if (removeTable)
                {
                    lock (_server.Tables)
                        _server.Tables.Remove(tableName);
                }
            }

            public void StartListeningForEvents(uint queueSize) { }

            public IEvent GetEvent(uint timeoutMilliseconds)
            {
                Thread.Sleep((int)Math.Min(timeoutMilliseconds, int.MaxValue));
                return null;
            }

            public void Dispose() => IsValid = false;
        }

        /// <summary>A table that takes records and keeps none.</summary>
        private sealed class RecordingTable : ITable, ITableWriteCursor
        {
            private static readonly string[] ColumnNames =
            {
                "7EA9B53B-749E-420b-891B-43B238F6144E", "8B742DF9-5BA1-49df-ACE1-66E54F5DC295",
                "908D3E34-3510-4372-9E3F-20C53B92490A", "A127BE95-B3ED-4F0B-999B-07EFE8D16F9F",
                "F3F39289-0372-410D-8936-802B1E627567"
            };

            public ITableWriteCursor OpenTableWriteCursor() => this;

            public void CloseTableWriteCursor(ITableWriteCursor cursor) { }

            public void BeginBufferingRecords() { }

            public void CommitRecords(ref DateTime timestamp) { }

            public void ClearBuffer(bool commit) { }

            public void BreakSequence(ref DateTime timestamp) { }

            public int GetColumnId(string columnName)
            {
                int index = Array.FindIndex(ColumnNames, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    throw new TableException("No such column: " + columnName);
                return index;
            }

            public void AddRecords(int[] columnIds, ITableWriteCursor.RecordInfo[] records) { }

            public void Dispose() { }
        }

        /// <summary>The dump of a table that holds no recordings: no chunks.</summary>
        private sealed class TableDump : ITableDumpReader, ITableDumpWriter
        {
            public int GetNumberOfChunks() => 0;

            public IChunk GetNextChunk() => throw new TableDumpReaderException("The table's dump has no chunks");

            public void PutNextChunk(IChunk chunk) { }

            public void Dispose() { }
        }

        /// <summary>The proxy of the servers: its tables are browsable and hold nothing to read.</summary>
        private sealed class MultiProxy : IMultiProxy
        {
            public void Start(IServer server, string serverId) { }

            public void Stop() { }

            public bool HasAllServersBeenTriedForSynchronization(string tableName) => true;

            public bool IsTableBrowsable(string tableName) => true;

            public ITableReadCursor OpenTableReadCursor(string[] tableNames) => new EmptyReadCursor();

            public void Dispose() => Stop();
        }

        private sealed class MultiClient : IMultiClient
        {
            public void Open() { }

            public void Dispose() { }
        }

        private sealed class EmptyReadCursor : ITableReadCursor
        {
            public int GetColumnId(string columnName) => new RecordingTable().GetColumnId(columnName);

            public DateTime GetCursorTime() => DateTime.MinValue;

            public IRecord[] GetRecords(int[] columnIds, bool findPrevNextFirstColumn, out DateTimeSlice previous, out DateTimeSlice next)
            {
                throw new DatabaseException("The cursor is not on a record");
            }

            public DateTimeSlice GetTimeSlice(int columnId) => DateTimeSlice.Invalid;

            public bool MoveFirst(int columnId) => false;

            public bool MoveLast(int columnId) => false;

            public bool MoveNext(int columnId) => false;

            public bool MovePrevious(int columnId) => false;

            public bool MoveTo(int columnId, DateTime timestamp, SearchCriteria searchCriteria) => false;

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
