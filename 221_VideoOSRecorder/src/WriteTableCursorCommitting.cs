using System;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Provides access to write to a Digester Media Database Table using a Table Write Cursor (committing records immedietly)
    /// </summary>
    internal sealed class WriteTableCursorCommitting : WriteTableCursorBase
    {
        public WriteTableCursorCommitting(IMediaDb mediaDb,
                                IStorageAvailability storageAvailability, 
                                Guid deviceId, 
                                string tableName,
                                IDeviceLog logger
                                ) : base(mediaDb, storageAvailability, deviceId, tableName, logger)
        {
        }

        /// <summary>
        /// Break (close) the current sequence (if any).
        /// </summary>
        /// <param name="timestamp">Currently not used by the media database layer...</param>
        public void BreakSequence(DateTime timestamp)
        {
            if (this.Table != null)
            {
                try
                { 
                    this.Table.BreakSequence(ref timestamp); 
                }
                catch (DatabaseException dbe)
                {
                    // The table stays null after this, so the next AddData call reopens it.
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
    }
}
