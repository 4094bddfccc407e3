/*
 * Presents reads over a set of tables as one cursor, where some of the tables may be live ones
 * that do not exist yet. Every public move, record and time call first gets the shared inner
 * cursor from GetTableCursor. That method opens the cursor lazily over the tables whose live
 * status has been removed, and drops and reopens it whenever a live table has come into existence.
 * Caller column Guids are mapped to the inner cursor's integer column ids and cached until that
 * cursor is replaced. Most calls retry once on a fresh inner cursor after a DatabaseException, and
 * Dispose releases the inner cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Database;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder
{
    internal sealed class ReadTableCursor : IReadTableCursor
    {
        #region Members
        private IRawDb _rawDb;
        /// <summary>
        /// Inner cursor shared by all calls. It is null until GetTableCursor opens it and null
        /// again after DisposeCursor, so the next call reopens it.
        /// </summary>
        private ITableReadCursor _tableReadCursor;
        /// <summary>
        /// Kept as passed and enumerated again each time the inner cursor is opened, to find which
        /// tables are readable.
        /// </summary>
        private IEnumerable<Guid> _tableIds;

        /// <summary>
        /// Statuses of tables not yet known to exist. An entry is removed once its table exists,
        /// which puts that table into the next inner cursor.
        /// </summary>
        private List<ILiveTableStatus> _liveTableStatus = new List<ILiveTableStatus>();
        /// <summary>
        /// Maps caller column Guids to column ids of the current inner cursor. It is cleared
        /// whenever that cursor is replaced, because the ids belong to it.
        /// </summary>
        private Dictionary<Guid, int> _columnIndices = new Dictionary<Guid, int>();
        #endregion

        #region Construction
        /// <summary>
        /// Rejects null or empty input and a status count that differs from the table id count; for
        /// example, three table ids with two statuses throws. Statuses are later matched to tables
        /// by TableId, not by position.
        /// </summary>
        public ReadTableCursor(IRawDb rawDb, IEnumerable<Guid> tableIds, IEnumerable<ILiveTableStatus> liveTableStatuses)
        {
            if (rawDb == null) throw new ArgumentNullException("rawDb");
            if (tableIds == null) throw new ArgumentNullException("tableIds");
            if (tableIds.Count() == 0) throw new ArgumentException("No table ids given", "tableIds");
            if (liveTableStatuses == null) throw new ArgumentNullException("liveTableStatuses");
            if (liveTableStatuses.Count() == 0 || liveTableStatuses.Count() != tableIds.Count())
                throw new ArgumentException("Invalid no of statuses", "liveTableStatuses");

            _rawDb = rawDb;
            _tableIds = tableIds;

            _liveTableStatus.AddRange(liveTableStatuses);
        }
        #endregion

        #region IReadTableCursor
        /// <summary>
        /// On a DatabaseException the inner cursor is dropped and reopened and the same search is
        /// repeated once; a second failure propagates to the caller.
        /// </summary>
        public bool MoveTo(Guid columnId, System.DateTime timeStamp, SearchCriteria searchCriteria)
        {
            var openedCursor = GetTableCursor(false);
            try
            {
                return openedCursor.MoveTo(GetDbColumnId(columnId), timeStamp, searchCriteria);
            }
            catch (DatabaseException)
            {
                // If any search fails once, we need to create a new cursor in case the table in the grip didnt look complete
                openedCursor = GetTableCursor(true);
                // GetTableCursor(true) has cleared the column cache, so the column id is resolved
                // again against the new cursor.
                return openedCursor.MoveTo(GetDbColumnId(columnId), timeStamp, searchCriteria);
            }
        }
        /// <summary>
        /// Uses the same single retry on a fresh inner cursor as MoveTo.
        /// </summary>
        public bool MoveFirst(Guid columnId)
        {
            var openedCursor = GetTableCursor(false);
            try
            {
                return openedCursor.MoveFirst(GetDbColumnId(columnId));
            }
            catch (DatabaseException)
            {
                // If any search fails once, we need to create a new cursor in case the table in the grip didnt look complete
                openedCursor = GetTableCursor(true);
                return openedCursor.MoveFirst(GetDbColumnId(columnId));
            }
        }
        /// <summary>
        /// Uses the same single retry on a fresh inner cursor as MoveTo.
        /// </summary>
        public bool MoveLast(Guid columnId)
        {
            var openedCursor = GetTableCursor(false);
            try
            {
                return openedCursor.MoveLast(GetDbColumnId(columnId));
            }
            catch (DatabaseException)
            {
                // If any search fails once, we need to create a new cursor in case the table in the grip didnt look complete
                openedCursor = GetTableCursor(true);
                return openedCursor.MoveLast(GetDbColumnId(columnId));
            }
        }
        /// <summary>
        /// A step is relative to the old cursor's position, which a fresh cursor does not have, so
        /// the retry instead searches forward from the time read before the failed step.
        /// </summary>
        public bool MoveNext(Guid columnId)
        {
            var openedCursor = GetTableCursor(false);

            var timeStamp = DateTime.MinValue;

            try
            {
                // Read before moving so the position is known if the step throws. If this read
                // itself throws, timeStamp stays MinValue.
                timeStamp = openedCursor.GetCursorTime();
                return openedCursor.MoveNext(GetDbColumnId(columnId));
            }
            catch (DatabaseException)
            {
                // MinValue means no position was captured, so there is nothing to resume from and
                // the original exception is rethrown.
                if (timeStamp != DateTime.MinValue)
                {
                    #region New cursor and search for current timestamp
                    openedCursor = GetTableCursor(true);
                    // A search with SearchCriteria.Next from the captured time takes the place of
                    // the step that failed.
                    return openedCursor.MoveTo(GetDbColumnId(columnId), timeStamp, SearchCriteria.Next);
                    #endregion New cursor and search for current timestamp
                }
                throw; //rethrow if no timestamp
            }
        }
        /// <summary>
        /// Mirrors MoveNext, but the retry resumes with SearchCriteria.Previous from the captured
        /// time.
        /// </summary>
        public bool MovePrevious(Guid columnId)
        {
            var openedCursor = GetTableCursor(false);

            var timeStamp = DateTime.MinValue;

            try
            {
                timeStamp = openedCursor.GetCursorTime();
                return openedCursor.MovePrevious(GetDbColumnId(columnId));
            }
            catch (DatabaseException)
            {
                if (timeStamp != DateTime.MinValue)
                {
                    #region New cursor and search for current timestamp
                    openedCursor = GetTableCursor(true);
                    return openedCursor.MoveTo(GetDbColumnId(columnId), timeStamp, SearchCriteria.Previous);
                    #endregion New cursor and search for current timestamp
                }
                throw; //rethrow if no timestamp
            }
        }
        /// <summary>
        /// Single-column form of GetRecords; returns the first element of the inner cursor's result
        /// array.
        /// </summary>
        public IRecord GetRecord(Guid columnId)
        {
            var rec = this.GetRecords(new Guid[] { columnId });
            return rec[0];
        }
        public IRecord GetRecord(Guid columnId, out DateTimeSlice previous, out DateTimeSlice next)
        {
            var rec = this.GetRecords(new Guid[] { columnId }, out previous, out next);
            return rec[0];
        }
        /// <summary>
        /// Passes false so the inner cursor is not asked for the previous and next slices; the out
        /// values are discarded.
        /// </summary>
        public IRecord[] GetRecords(Guid[] columnIds)
        {
            DateTimeSlice previous, next;
            return this.GetRecords(columnIds, false, out previous, out next);
        }
        /// <summary>
        /// Passes true so the inner cursor fills the previous and next slices.
        /// </summary>
        public IRecord[] GetRecords(Guid[] columnIds, out DateTimeSlice previous, out DateTimeSlice next)
        {
            return this.GetRecords(columnIds, true, out previous, out next);
        }
        /// <summary>
        /// Resolves every column to its id in caller order and reads them in one inner call. This
        /// path makes no retry, so a DatabaseException reaches the caller.
        /// </summary>
        private IRecord[] GetRecords(Guid[] columnIds, bool findPrevNextFirstColumn, out DateTimeSlice dtPrev, out DateTimeSlice dtNext)
        {
            var openedCursor = GetTableCursor(false);
            IRecord[] dataResult = null;


            var dbColumns = new System.Collections.ArrayList();
            foreach (var id in columnIds)
            {
                dbColumns.Add(GetDbColumnId(id));
            }

            // The ArrayList holds boxed ints, which ToArray(typeof(int)) turns back into an int[].
            dataResult = openedCursor.GetRecords((int[])dbColumns.ToArray(typeof(int)), findPrevNextFirstColumn, out dtPrev, out dtNext);
            return dataResult;
        }
        /// <summary>
        /// Uses the same single retry on a fresh inner cursor as MoveTo.
        /// </summary>
        public DateTimeSlice GetTimeSlice(Guid columnId)
        {
            var openedCursor = GetTableCursor(false);
            try
            {
                return openedCursor.GetTimeSlice(GetDbColumnId(columnId));
            }
            catch (DatabaseException)
            {
                // If any search fails once, we need to create a new cursor in case the table in the grip didnt look complete
                openedCursor = GetTableCursor(true);
                return openedCursor.GetTimeSlice(GetDbColumnId(columnId));
            }
        }
        public DateTime GetCursorTime()
        {
            var openedCursor = GetTableCursor(false);
            try
            {
                return openedCursor.GetCursorTime();
            }
            catch (DatabaseException)
            {
                // If any search fails once, we need to create a new cursor in case the table in the grip didnt look complete
                openedCursor = GetTableCursor(true);
                return openedCursor.GetCursorTime();
            }
        }
        #endregion

        /// <summary>
        /// Returns the shared inner cursor after applying live-status changes. Once any listed
        /// table exists, all existing ones leave the list and the cursor is rebuilt to cover them.
        /// Example: tables A and B, each with a status. While neither exists, no table lacks a
        /// status and a cursor that finds nothing is used. Once A exists, its status is dropped and
        /// the next call reopens over A.
        /// </summary>
        private ITableReadCursor GetTableCursor(bool createNew)
        {
            var nowLive = _liveTableStatus.Any(lts => lts.TableExist);
            if (nowLive)
            {
                //We can now remove the live tables - they will be moved with an archive
                _liveTableStatus.RemoveAll(lts => lts.TableExist);
            }
            //On creating new cursor, or first move from live
            if (createNew | nowLive)
            {
                DisposeCursor();
                _columnIndices.Clear();
            }
            if (_tableReadCursor == null)
            {
                // Tables with no remaining live status count as present. The query is lazy and
                // reads _liveTableStatus when enumerated.
                var missingStatus = _tableIds.Where(tid => !_liveTableStatus.Exists(lts => lts.TableId == tid));
                if (missingStatus.Any())
                {
                    var tables = missingStatus.Select(tid => tid.ToString());
                    //Check for sync status of tables. throw MediaStorageReaderException if not complete
                    foreach (var t in tables)
                    {
                        // A table that has not been tried on all servers, or is not browsable,
                        // aborts the open with a MediaStorageReaderException. _tableReadCursor
                        // stays null, so the next call checks again.
                        if (!_rawDb.MulticlientProxy.HasAllServersBeenTriedForSynchronization(t) ||
                            !_rawDb.MulticlientProxy.IsTableBrowsable(t))
                        {
                            throw new Common.Integration.Media.MediaStorageReaderException("Table not ready yet", true);
                        }
                    }

                    _tableReadCursor = _rawDb.MulticlientProxy.OpenTableReadCursor(tables.ToArray());
                }
                else
                {
                    // When every table still awaits its live status there is nothing to open. This
                    // cursor lets reads start and is replaced once a live table exists, because
                    // nowLive then forces a rebuild.
                    _tableReadCursor = new FailAnyMovementCursor();
                }
            }
            return _tableReadCursor;
        }

        /// <summary>
        /// Releases the inner cursor. A DatabaseException from Dispose is swallowed and the field
        /// is nulled in every case, so GetTableCursor can always open a new one.
        /// </summary>
        private void DisposeCursor()
        {
            try
            {
                if (_tableReadCursor != null)
                {
                    _tableReadCursor.Dispose();
                }
            }
            catch (DatabaseException)
            {
                // Database exceptions can be thrown due to a broken connection among other things.
                // The cursor is still considered disposed however, and a new one can be made
            }
            finally
            {
                _tableReadCursor = null;
            }
        }

        /// <summary>
        /// Resolves a column Guid through the current inner cursor by its string form and caches
        /// the id until the next cursor rebuild.
        /// </summary>
        private int GetDbColumnId(System.Guid columnId)
        {
            if (!_columnIndices.ContainsKey(columnId))
            {
                var openedCursor = GetTableCursor(false);
                _columnIndices.Add(columnId, openedCursor.GetColumnId(columnId.ToString()));
            }
            return _columnIndices[columnId];
        }

        /// <summary>
        /// Cursor that returns "not found" on all move operations
        /// Used so a read operation can at least begin even though tables might not exist. 
        /// MoveTo will for instance fail, but MoveLast or MoveNext might succeed in finding existing media later in the read chain
        /// </summary>
        private class FailAnyMovementCursor : ITableReadCursor
        {
            /// <summary>
            /// Hands out 0, 1, 2 and so on in call order, so each resolved column gets a distinct
            /// id. The move methods here ignore the id.
            /// </summary>
            int newColumnId = 0;
            #region ITableReadCursor
            public int GetColumnId(string columnName)
            {
                return newColumnId++;
            }

            public bool MoveFirst(int columnId)
            {
                return false;
            }

            public bool MoveLast(int columnId)
            {
                return false;
            }

            public bool MoveNext(int columnId)
            {
                return false;
            }

            public bool MovePrevious(int columnId)
            {
                return false;
            }

            public bool MoveTo(int columnId, DateTime timeStamp, SearchCriteria criteria)
            {
                return false;
            }

            /// <summary>
            /// MinValue marks that this cursor has no position.
            /// </summary>
            public DateTime GetCursorTime()
            {
                return DateTime.MinValue;
            }

            #region Unsupported
            /// <summary>
            /// Reading data needs a successful move, which this cursor never makes, so these calls
            /// throw.
            /// </summary>
            public int GetNoOfSubRecords(int columnId)
            {
                throw new InvalidOperationException("Not allowed to be called when move operation has failed");
            }
            public IRecord[] GetRecords(int[] columnIds, bool findPrevNextFirstColumn, out DateTimeSlice dtPrev, out DateTimeSlice dtNext)
            {
                throw new InvalidOperationException("Not allowed to be called when move operation has failed");
            }
            public DateTimeSlice GetTimeSlice(int columnId)
            {
                throw new InvalidOperationException("Not allowed to be called when move operation has failed");
            }
            #endregion Unsupported
            #endregion

            #region Necessary junk
            public void Dispose() { }
            #endregion Necessary junk
        }

        #region IDisposable
        #region Construction/Destruction
        #region Member variables
        /// <summary>
        /// Makes a second Dispose a no-op.
        /// </summary>
        bool disposedValue = false;
        #endregion Member variables

        /// <summary>
        /// Only the inner cursor is released, and only when disposing is true; either way the
        /// object is marked disposed.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    DisposeCursor();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion Construction/Destruction
        #endregion IDisposable
    }
}
