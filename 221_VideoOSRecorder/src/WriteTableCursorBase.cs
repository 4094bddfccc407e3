/*
 * Appends records to one named media-database table for a single device, opening a channel, the
 * table and a write cursor lazily and tearing them down after errors so that the next call
 * rebuilds them. EnsureCursorExists builds this chain only while storage is online for the device.
 * It raises OnTableOpened each time the table is opened so subclasses can start buffering or
 * commit, and maps four fixed column GUIDs to cursor column ids. AddData calls AddRecords and
 * retries once: a DatabaseException closes the table and cursor and yields false, while any other
 * exception also closes the connection and is rethrown. Close releases everything.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Base class for committing and buffering table cursors.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="Reviewed. Suppression is OK here.")]
    internal abstract class WriteTableCursorBase
    {
        private readonly IMediaDb mediaDb;
        private readonly IStorageAvailability storageAvailability;

        protected RawDbChannel Channel { get; private set; }

        protected ITable Table { get; private set; }

        /// <summary>
        /// Set by EnsureCursorExists and reset to null by CloseTableAndCursor; its non-null state
        /// is what EnsureCursorExists reports.
        /// </summary>
        protected ITableWriteCursor TableWriteCursor { get; set; }

        /// <summary>
        /// Filled only when a cursor is opened and cleared when it is closed; GetColumnIds rejects
        /// any GUID not present here.
        /// </summary>
        protected Dictionary<Guid, int> ColumnIndexes { get; private set; }

        protected Guid DeviceId { get; private set; }

        protected string TableName { get; private set; }

        protected IDeviceLog Logger { get; private set; }

        protected WriteTableCursorBase(IMediaDb mediaDb, IStorageAvailability storageAvailability, Guid deviceId, string tableName, IDeviceLog logger)
        {
            if (mediaDb == null)
            {
                throw new ArgumentNullException("mediaDb");
            }

            if (storageAvailability == null)
            {
                throw new ArgumentNullException("storageAvailability");
            }

            if (tableName == null)
            {
                throw new ArgumentNullException("tableName");
            }

            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            this.mediaDb = mediaDb;
            this.storageAvailability = storageAvailability;
            this.DeviceId = deviceId;
            this.TableName = tableName;
            this.Logger = logger;

            this.Channel = null;
            this.Table = null;
            this.TableWriteCursor = null;
            // All three database handles start null, so the first AddData or EnsureCursorExists
            // call opens them.
            this.ColumnIndexes = new Dictionary<Guid, int>();
        }

        protected bool EnsureCursorExists()
        {
            // An existing cursor short-circuits to true without checking storage; with no cursor
            // and storage offline, it returns false without touching the database.
            if (this.TableWriteCursor == null && this.storageAvailability.IsStorageOnlineForDevice(this.DeviceId))
            {
                try
                {
                    // Each stage is created only if missing, so after a close that keeps the
                    // channel, only the table and cursor are reopened.
                    if (this.Channel == null)
                    {
                        this.Channel = mediaDb.CreateChannel();
                    }

                    if (this.Table == null)
                    {
                        try
                        {
                            this.Table = mediaDb.OpenTable(this.TableName, this.Channel);
                        }
                        catch (OpenTableException)
                        {
                            throw;
                        }

                        // Runs after Table is set but before the write cursor is opened, so
                        // overrides can use Table but not TableWriteCursor.
                        this.OnTableOpened(new TableEventArgs(this.DeviceId, this.TableName));
                    }

                    if (this.TableWriteCursor == null)
                    {
                        this.TableWriteCursor = this.Table.OpenTableWriteCursor();
                        this.ColumnIndexes.Clear();
                        // Only these four columns are mapped; the cursor looks each one up by the
                        // GUID's string form.
                        this.ColumnIndexes.Add(GlobalIDs.MediaColumnGuid, this.TableWriteCursor.GetColumnId(GlobalIDs.MediaColumnGuid.ToString()));
                        this.ColumnIndexes.Add(GlobalIDs.RecordingSequenceGuid, this.TableWriteCursor.GetColumnId(GlobalIDs.RecordingSequenceGuid.ToString()));
                        this.ColumnIndexes.Add(GlobalIDs.MotionSequenceGuid, this.TableWriteCursor.GetColumnId(GlobalIDs.MotionSequenceGuid.ToString()));
                        this.ColumnIndexes.Add(GlobalIDs.MotionLevelGuid, this.TableWriteCursor.GetColumnId(GlobalIDs.MotionLevelGuid.ToString()));
                    }
                }
                catch (DatabaseException dbe)
                {
                    // There is most likely a connection problem to the database
                    this.Logger.LogException(dbe, "EnsureCursorExists");
                    // A database failure is logged and swallowed; the channel is kept unless its
                    // connection is invalid, and the method returns false.
                    this.CloseTableAndCursor(false);
                }
                catch (Exception t)
                {
                    this.Logger.LogException(t, "EnsureCursorExists");
                    // Any other failure drops the connection too, then propagates to the caller.
                    this.CloseTableAndCursor(true);
                    throw; // Some unhandled exception is taking place.
                }
            }

            return this.TableWriteCursor != null;
        }        

        protected void CloseTableAndCursor()
        {
            this.CloseTableAndCursor(false);
        }

        /// <summary>
        /// Close table and table cursor. Optionally close the underlying connection as well.
        /// </summary>
        protected void CloseTableAndCursor(bool closeConnection)
        {
            // Without a channel, the table and cursor cannot be open, so there is nothing to
            // release.
            if (this.Channel != null)
            {
                // The cursor is closed before its table; close errors are ignored, but the fields
                // are cleared in finally so the next EnsureCursorExists reopens them.
                if (this.Channel.Connection.IsValid)
                {
                    if (this.TableWriteCursor != null)
                    {
                        try
                        { 
                            this.Table.CloseTableWriteCursor(this.TableWriteCursor);
                        }
                        catch (DatabaseException)
                        { 
                        }
                        finally
                        {
                            this.TableWriteCursor = null;
                            this.ColumnIndexes.Clear();
                        }
                    }

                    if (this.Table != null)
                    {
                        try
                        { 
                            this.Channel.Connection.CloseTable(this.Table);
                        }
                        catch (DatabaseException)
                        { 
                        }
                        finally
                        {
                            this.Table = null;
                        }
                    }
                }
                else
                {
                    // With a dead connection, closing the table and cursor is not attempted; the
                    // channel is closed and all handles are dropped instead.
                    closeConnection = true;
                }

                if (closeConnection)
                {
                    try
                    { 
                        this.Channel.Close();
                    }
                    catch (DatabaseException)
                    { 
                    }
                    finally
                    {
                        // Clears all three handles even if Channel.Close throws a
                        // DatabaseException.
                        this.TableWriteCursor = null;
                        this.Table = null;
                        this.Channel = null;
                    }
                }
            }
        }

        /// <summary>
        /// Release resources (cursor, table and connection) in a graceful way.
        /// </summary>
        public void Close()
        {
            // Drops the connection as well, unlike the parameterless overload.
            this.CloseTableAndCursor(true);
        }

        /// <summary>
        /// Called inside EnsureCursorExists's try block, so a DatabaseException thrown by an
        /// override is logged, closes the table, and makes EnsureCursorExists return false.
        /// </summary>
        protected virtual void OnTableOpened(TableEventArgs tableEventArgs)
        {
        }

        /// <summary>
        /// Add data to the media database
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Suppression is ok here.")]
        public bool AddData(IEnumerable<Guid> columnList, IEnumerable<ITableWriteCursor.RecordInfo> recordList)
        {
            if (columnList == null)
                throw new ArgumentNullException("columnList");
            if (recordList == null)
                throw new ArgumentNullException("recordList");

            // Add data to the table
            bool result = this.AddRecords(columnList, recordList);
            // For example, a first AddRecords hits a DatabaseException and closes the table and
            // cursor; the second call reopens them through EnsureCursorExists. If that attempt
            // also fails, false is returned.
            if (result == false)
            {
                // Try again - maybe we just had a connection error?
                result = this.AddRecords(columnList, recordList);
            }

            return result;
        }

        /// <summary>
        /// Add records to the media database
        /// </summary>
        private bool AddRecords(IEnumerable<Guid> columnList, IEnumerable<ITableWriteCursor.RecordInfo> recordList)
        {
            try
            {
                if (this.EnsureCursorExists())
                {
                    // Add a new records to the table, we create our own RecordInfo array
                    int[] columnIds = GetColumnIds(columnList);
                    // Column ids are resolved only after the cursor exists, because ColumnIndexes
                    // is empty until then.
                    this.TableWriteCursor.AddRecords(columnIds, recordList.ToArray());
                }
                else
                {
                    // Cursor not present - connection error
                    return false;
                }
            }
            catch (DatabaseException dbe)
            {
                // Connection error - clean up and return false
                this.Logger.LogException(dbe, "AddRecords");
                // Keeps the channel unless its connection is invalid, so the retry only reopens
                // the table and cursor.
                this.CloseTableAndCursor();
                return false;
            }
            catch (Exception t)
            {
                this.Logger.LogException(t, "AddRecords");
                // Non-database errors, including an unknown column from GetColumnIds, drop the
                // connection and are rethrown.
                this.CloseTableAndCursor(true);
                throw; // Some unhandled exception is taking place.
            }

            return true;
        }

        /// <summary>
        /// Given an enumeration of columnIds, convert it to the numeric index inside the media database
        /// </summary>
        /// <param name="columnList"></param>
        /// <returns></returns>
        private int[] GetColumnIds(IEnumerable<Guid> columnList)
        {
            // The result keeps columnList's order; for example, [MediaColumnGuid, MotionLevelGuid]
            // gives the two cursor ids in that order.
            int[] columnIds = new int[columnList.Count()];

            int k = 0;
            foreach (Guid columnId in columnList)
            {
                int value;
                if (ColumnIndexes.TryGetValue(columnId, out value))
                {
                    columnIds[k] = value;
                    ++k;
                }
                else
                {
                    var message = "Column Id not in list: " + columnId;
                    // Fails the whole call on the first unmapped GUID; no partial array is
                    // returned.
                    throw new InvalidOperationException(message);
                }
            }

            return columnIds;
        }
    }
}
