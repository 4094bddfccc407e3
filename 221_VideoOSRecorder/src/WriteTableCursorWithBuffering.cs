using System;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Provides access to write to a Digester Media Database Table using a Table Write Cursor (buffering records)
    /// </summary>
    internal sealed class WriteTableCursorWithBuffering : WriteTableCursorBase
    {
        /// <summary>
        /// Also decides what OnTableOpened does after a reconnect, so the chosen mode survives a
        /// connection loss.
        /// </summary>
        public bool IsCommitting { get; private set; }

        public WriteTableCursorWithBuffering(IMediaDb mediaDb,
                                IStorageAvailability storageAvailability, 
                                Guid deviceId, 
                                string tableName,
                                bool committing,
                                IDeviceLog logger
                                ) : base(mediaDb, storageAvailability, deviceId, tableName, logger)
        {
            this.IsCommitting = committing;
        }

        public void BeginBufferingRecords()
        {
            // The mode is set before trying the database, so a failed call still reapplies
            // buffering when the table reopens.
            this.IsCommitting = false;

            try
            {
                if (this.EnsureCursorExists())
                {
                    Logger.LogDebug("BeginBufferingRecords");
                    this.Table.BeginBufferingRecords();
                }
            }
            catch (DatabaseException dbe)
            {
                Logger.LogException(dbe, "BeginBufferingRecords");
                // There is most likely a connection problem to the database, close for now (next time, we will try again)
                this.CloseTableAndCursor();
            }
            catch (Exception t)
            {
                Logger.LogException(t, "BeginBufferingRecords");
                // Connection error - clean up
                this.CloseTableAndCursor(true);
                throw; // Some unhandled exception is taking place.
            }
        }

        public void CommitRecords(DateTime timestamp)
        {
            // The mode is set first so that a reconnect commits the records even if this call
            // fails.
            this.IsCommitting = true;

            try
            {
                if (this.EnsureCursorExists())
                {
                    Logger.LogDebug("CommitRecords");
                    this.Table.CommitRecords(ref timestamp);
                }
            }
            catch (AddRecordsException are)
            {
                // The cursor is kept open here because the failure comes from an earlier
                // AddRecords, not from the connection.
                Logger.LogException(are, "CommitRecords");
                // Failed to add record due to prior AddRecords call, most likely because of low throughput... Just try again next time.
            }
            catch (DatabaseException dbe)
            {
                Logger.LogException(dbe, "CommitRecords");
                // There is most likely a connection problem to the database, close for now (next time, we will try again)
                this.CloseTableAndCursor();
            }
            catch (Exception t)
            {
                Logger.LogException(t, "CommitRecords");                
                // Connection error - clean up
                this.CloseTableAndCursor(true);
                throw; // Some unhandled exception is taking place.
            }
        }

        public void BreakSequence(DateTime timestamp)
        {
            // Sequence breaks are only passed on in committing mode; while buffering they are
            // ignored.
            if (!this.IsCommitting)
            {
                return;
            }

            if (this.Table != null)
            {
                try
                { 
                    Logger.LogDebug("BreakSequence");
                    this.Table.BreakSequence(ref timestamp); 
                }
                catch (DatabaseException dbe)
                {
                    Logger.LogException(dbe, "BreakSequence");
                    // There is most likely a connection problem to the database, close for now (next time, we will try again)
                    this.CloseTableAndCursor();
                }
                catch (Exception t)
                {
                    Logger.LogException(t, "BreakSequence");
                    // Connection error - clean up                    
                    this.CloseTableAndCursor(true);
                    throw; // Some unhandled exception is taking place.
                }
            }
        }

        /// <summary>
        /// Clear the internal buffer (normally happens automatically).
        /// This method is used to make motion and events (i.e. non-continuous recordings) very prompt.
        /// </summary>
        public void ClearPrebuffer()
        {
            // Only meaningful while buffering; in committing mode there is no prebuffer to clear.
            if (this.IsCommitting)
            {
                return;
            }

            if (this.Table != null)
            {
                try
                {
                    Logger.LogDebug("ClearPrebuffer");
                    this.Table.ClearBuffer(false);
                }
                catch (DatabaseException dbe)
                {
                    Logger.LogException(dbe, "ClearPrebuffer");
                    // There is most likely a connection problem to the database, close for now (next time, we will try again)
                    this.CloseTableAndCursor();
                }
                catch (Exception t)
                {
                    Logger.LogException(t, "ClearPrebuffer");
                    // Connection error - clean up
                    this.CloseTableAndCursor(true);
                    throw; // Some unhandled exception is taking place.
                }
            }
        }

        protected override void OnTableOpened(TableEventArgs tableEventArgs)
        {
            base.OnTableOpened(tableEventArgs);

            // Reapplies the current mode to a freshly opened table, since a reopened table does
            // not keep the earlier buffering or commit state.
            if (!this.IsCommitting)
            {
                // Start buffering the records
                Logger.LogDebug("OnTableOpened, BeginBufferingRecords");
                this.Table.BeginBufferingRecords();
            }
            else
            {
                // Commit data
                try
                {
                    Logger.LogDebug("OnTableOpened, CommitRecords()");
                    // The commit timestamp is taken at reopen time because the caller's original
                    // timestamp is not kept.
                    DateTime timestamp = DateTime.UtcNow;
                    this.Table.CommitRecords(ref timestamp);
                }
                catch (AddRecordsException are)
                {
                    Logger.LogException(are, "OnTableOpened");
                    // Failed to add record, most likely because of low throughput... Just try again next time.
                }
            }
        }
    }
}
