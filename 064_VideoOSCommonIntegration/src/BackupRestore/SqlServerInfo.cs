namespace VideoOS.Common.Integration.BackupRestore
{
    /// <summary>
    /// Contains data about SQL Server on the machine.
    /// </summary>
    public class SqlServerInfo
    {
        /// <summary>
        /// Machine name of computer, where SQL Server is installed.
        /// </summary>
        /// <value>
        /// The name of the machine.
        /// </value>
        public string MachineName { get; set; }

        /// <summary>
        /// Login to SQL Server.
        /// </summary>
        /// <value>
        /// The name of the SQL account.
        /// </value>
        public string SqlAccountName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerInfo"/> class.
        /// </summary>
        /// <param name="machineName">Name of the machine.</param>
        /// <param name="sqlAccountName">Name of the SQL account.</param>
        public SqlServerInfo(string machineName, string sqlAccountName)
        {
            // Both values are stored as given. SqlServiceAccount fills them from the ComputerName
            // and SQLAccountName columns of the read_sqlservice_account result. The setters are
            // public, so callers can change them after construction.
            MachineName = machineName;
            SqlAccountName = sqlAccountName;
        }
    }
}
