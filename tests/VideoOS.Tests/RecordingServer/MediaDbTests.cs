/*
 * Tests the recorder's media database end to end against a database server run in this process.
 * Each test builds the database in its constructor and disposes it afterwards. A test that reads
 * or writes first calls AddStorage, which registers a bank folder and creates one track table.
 * Write then fills that table through a committing write cursor, and the read assertions check the
 * order and neighbours that come back. The failure test runs the same calls without a usable bank
 * or table, and after the database has stopped.
 */
extern alias RecordingServer;
using System;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Database;
using VideoOS.Platform.Primitives;
using RecordingServer::VideoOS.Recorder;
using Xunit;

namespace VideoOS.Tests.RecordingServer
{
    /// <summary>The recorder's media database over the in-process database server, on a storage folder of its own.</summary>
    public sealed class MediaDbTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a fresh temporary folder under a new GUID, so parallel or
        /// repeated runs never share database files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "mediadb-" + Guid.NewGuid());
        private readonly Guid _storageId = Guid.NewGuid();
        /// <summary>
        /// The track id serves two roles: its string form names the table when it is created and
        /// written, and the Guid itself opens it for reading.
        /// </summary>
        private readonly Guid _trackId = Guid.NewGuid();
        private readonly MediaDb _mediaDb;

        public MediaDbTests()
        {
            // As MediaDbManager.Initialize creates it, on a failover recorder (which keeps no file of its live tables).
            var rawDb = new RawDbInProcess(MediaDbFactory.Instance, NullLogger.Instance, "<Server/>", new MediaDbTokenValidator(new Uri("http://127.0.0.1:1/"), NullLogger.Instance), Path.Combine(_root, "tables"));
            _mediaDb = new MediaDb(rawDb, MediaDbFactory.Instance, true, null, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1), null, null);
            // Start must run before any channel or cursor is asked for; once Stop has run,
            // CreateChannel throws, as the second test shows.
            _mediaDb.Start(10, 100);
        }

        public void Dispose()
        {
            // The database is disposed before its folder is deleted, because the database works in
            // folders under the root.
            _mediaDb.Dispose();
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Registers the storage's bank at the root folder and creates the track table on a single
        /// channel. The channel is disposed once both steps are done; the later cursors do not need
        /// it.
        /// </summary>
        private RecordingStorageConfigurationInfo AddStorage()
        {
            var storage = new RecordingStorageConfigurationInfo(_storageId, _root, "Local", 60, 1024, false, "None", null, null, Guid.Empty, Guid.NewGuid());
            using (var channel = _mediaDb.CreateChannel())
            {
                _mediaDb.AddDatabase(null, _storageId, storage.BankId, _root, _storageId.ToString(), channel);
                _mediaDb.CreateAndConfigureTableLight(_trackId.ToString(), "Camera 1", "Group", "Camera", storage, channel);
            }
            return storage;
        }

        /// <summary>
        /// Writes one record per given second, each a single 500 ms subrecord whose two-byte
        /// payload is the second followed by 1. The cursor is always closed, even when a write
        /// fails.
        /// </summary>
        private bool Write(params int[] seconds)
        {
            var factory = MediaDbFactory.Instance;
            var cursor = _mediaDb.GetWriteTableCursorCommitting(Guid.NewGuid(), _trackId.ToString(), new OnlineStorage(), new DeviceLog());
            try
            {
                // All stops at the first AddData that returns false, so a failed write skips the
                // seconds after it and makes Write return false.
                return seconds.All(s => cursor.AddData(new[] { GlobalIDs.MediaColumnGuid }, new[] { new ITableWriteCursor.RecordInfo(
                    factory.CreateRecord(new[] { factory.CreateSubRecord(Time(s), Time(s).AddMilliseconds(500), new ReadOnlySharedBuffer(new[] { (byte)s, (byte)1 })) }), true) }));
            }
            finally
            {
                cursor.Close();
            }
        }

        private static DateTime Time(int second) => new DateTime(2026, 12, 14, 8, 0, second, DateTimeKind.Utc);

        [Fact]
        public void ARecordingWrittenToATrackTableIsReadBackInTimeOrder()
        {
            AddStorage();

            // The seconds are written out of order, in the order 2, 0, 1, so the reads below show
            // that the table orders records by time and not by insertion.
            Assert.True(Write(2, 0, 1));

            using (var cursor = _mediaDb.GetReadTableCursor(new[] { _trackId }))
            {
                // The time 1.2 s falls inside the record that spans 1.0 s to 1.5 s, so an exact
                // match lands on that record. Its payload is therefore {1, 1}.
                Assert.True(cursor.MoveTo(GlobalIDs.MediaColumnGuid, Time(1).AddMilliseconds(200), SearchCriteria.ExactMatch));
                var record = cursor.GetRecord(GlobalIDs.MediaColumnGuid, out var previous, out var next);
                var data = new byte[2];
                record.GetSubRecords().Single().GetUnmanagedData().CopyTo(0, data, 0, 2);
                Assert.Equal(new byte[] { 1, 1 }, data);
                // The out parameters give the neighbouring records, which begin at 0 s and 2 s.
                Assert.Equal(Time(0), previous.m_BeginTimeStamp);
                Assert.Equal(Time(2), next.m_BeginTimeStamp);
                // From the record at 1 s there is one more record, the one at 2 s, and then the
                // end of the table.
                Assert.True(cursor.MoveNext(GlobalIDs.MediaColumnGuid));
                Assert.False(cursor.MoveNext(GlobalIDs.MediaColumnGuid));
            }
            // The record at 0 s covers the time 0.001 s, yet the call returns 1 s. The result is
            // the first record that begins after the given time.
            Assert.Equal(Time(1), _mediaDb.FindFirstMediaAfterTime(_trackId, Time(0).AddMilliseconds(1)));
            Assert.True(_mediaDb.TableHasData(_trackId, false));
        }

        [Fact]
        public void BankAndTableFailuresAreReportedAsTheRecorderExpects()
        {
            // Creates the root folder and puts a file named "file" in it, so the bank path below
            // names a file rather than a folder.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(_root).FullName, "file"), "");
            using (var channel = _mediaDb.CreateChannel())
            {
                // A storage folder that cannot be made (a file stands in its path).
                Assert.Throws<AddDatabaseException>(() => _mediaDb.AddDatabase(null, _storageId, Guid.NewGuid(), Path.Combine(_root, "file"), _storageId.ToString(), channel));
                // No table was ever created for this track id, so opening it by name fails.
                Assert.Throws<OpenTableException>(() => _mediaDb.OpenTable(_trackId.ToString(), channel));
            }
            // A cursor on a table that is not there writes nothing and says so.
            Assert.False(Write(0));

            // Once stopped, the database refuses new channels. Dispose still runs afterwards, on
            // the stopped database.
            _mediaDb.Stop();
            Assert.Throws<DatabaseStoppedException>(() => _mediaDb.CreateChannel());
        }

        /// <summary>
        /// Reports every storage and archive as online, so the write cursor never holds back data
        /// waiting for storage to come online.
        /// </summary>
        private sealed class OnlineStorage : IStorageAvailability
        {
            public Guid FindStorageIdForDevice(Guid deviceId) => Guid.Empty;
            public bool IsStorageOnlineForDevice(Guid deviceId) => true;
            public bool IsStorageOnline(Guid storageId) => true;
            public bool IsArchiveOnline(Guid archiveId) => true;
            public bool AreAllStoragesOnline() => true;
            public bool AreAllStoragesAndArchivesOnline() => true;
        }

        /// <summary>
        /// Discards every entry and reports debug logging as off.
        /// </summary>
        private sealed class DeviceLog : IDeviceLog
        {
            public bool IsLogDebugEnabled => false;
            public void LogDebug(string entry) { }
            public void LogWarning(string entry) { }
            public void LogError(string entry) { }
            public void LogException(Exception exception, string comment) { }
            public void LogMethod(bool begin) { }
        }
    }
}
