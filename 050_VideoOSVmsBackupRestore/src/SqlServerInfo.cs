/*
 * Holds a machine name and an SQL account name, both changeable after construction.
 */
namespace VideoOS.Vms.BackupRestore
{
    public class SqlServerInfo
    {
        /// <summary>
        /// Stores both arguments as given, null included, with no validation.
        /// </summary>
        public SqlServerInfo(string machineName, string sqlAccountName)
        {
            this.MachineName = machineName;
            this.SqlAccountName = sqlAccountName;
        }

        public string MachineName { get; set; }
        public string SqlAccountName { get; set; }
    }
}
