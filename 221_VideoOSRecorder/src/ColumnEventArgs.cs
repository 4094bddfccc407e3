using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Event arguments for events indicating table schema changes.
    /// </summary>
    public class ColumnEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the changed table's device id.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Gets the name of the changed table.
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Gets the changed column's id.
        /// </summary>
        public Guid ColumnId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnEventArgs"/> class.
        /// </summary>
        /// <param name="deviceId">
        /// The changed table's device id.
        /// </param>
        /// <param name="tableName">
        /// The changed table's current name.
        /// </param>
        /// <param name="columnId">
        /// The changed table's column id.
        /// </param>
        public ColumnEventArgs(Guid deviceId, string tableName, Guid columnId)
        {
            // Plain value holder; tableName is stored as given, even when null or empty.
            this.DeviceId = deviceId;
            this.TableName = tableName;
            this.ColumnId = columnId;
        }
    }
}
