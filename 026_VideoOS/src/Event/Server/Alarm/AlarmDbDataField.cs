namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Contains information about the alarm field columns in the DB.
    /// </summary>
    public class AlarmDbDataField
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmDbDataField"/> class.
        /// </summary>
        /// <param name="dbTableName">Name of the DB table.</param>
        /// <param name="dbColumnName">Name of the DB column.</param>
        /// <param name="filterName">Name of the filter.</param>
        public AlarmDbDataField(string dbTableName, string dbColumnName, string filterName)
        {
            // Values are stored as given; null or empty names are not rejected here.
            DbTableName = dbTableName;
            DbColumnName = dbColumnName;
            DbFilterName = filterName;
        }

        /// <summary>
        /// Gets the name of the DB table.
        /// </summary>
        public string DbTableName { get; }

        /// <summary>
        /// Gets the name of the DB column.
        /// </summary>
        public string DbColumnName { get; }

        /// <summary>
        /// Gets the name of the filter.
        /// </summary>
        public string DbFilterName { get; }
    }

}
