/*
 * Pushes every pending row change in a LicenseDataSet through the adapter inside the caller's SQL
 * transaction. The adapter must have non-null update, delete and insert commands.
 */
using System.Data;

namespace VideoOS.Server.Licensing
{
    /// <summary> Help methods for the dataadapter</summary>
    internal static class UpdateHelper
    {
        public static void UpdateDataAdapter(System.Data.SqlClient.SqlDataAdapter sqlDataAdapter, LicenseDataSet value, System.Data.SqlClient.SqlTransaction transaction)
        {
            sqlDataAdapter.UpdateCommand.Transaction = transaction;
            sqlDataAdapter.DeleteCommand.Transaction = transaction;
            sqlDataAdapter.InsertCommand.Transaction = transaction;
            sqlDataAdapter.Update((DataSet)value);
            // These resets run only when Update returns without throwing, and they detach the
            // commands from the transaction.
            sqlDataAdapter.UpdateCommand.Transaction = null;
            sqlDataAdapter.DeleteCommand.Transaction = null;
            sqlDataAdapter.InsertCommand.Transaction = null;
        }
    }
}
