using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Event arguments for when a table has been opened.
    /// </summary>
    internal sealed class TableEventArgs : EventArgs
    {
        public Guid DeviceId { get; private set; }

        public string TableName { get; private set; }

        /// <summary>
        /// Neither value is validated; they are carried as given.
        /// </summary>
        public TableEventArgs(Guid deviceId, string tableName)
        {
            this.DeviceId = deviceId;
            this.TableName = tableName;
        }
    }
}
