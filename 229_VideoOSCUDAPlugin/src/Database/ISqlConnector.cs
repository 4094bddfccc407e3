/*
 * Wraps a disposable SQL connection that is opened asynchronously and then runs named commands
 * with parameter arrays, either for no result or for a data reader whose rows are advanced through
 * ReadAsync.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace VideoOS.CUDAPlugin.Database
{
    public interface ISqlConnector : IDisposable
    {
        Task OpenAsync(CancellationToken cancellationToken);

        Task ExecuteNonQueryAsync(string name, SqlParameter[] parameters, CancellationToken cancellationToken);

        Task<SqlDataReader> ExecuteReaderAsync(string name, SqlParameter[] parameters, CancellationToken cancellationToken);

        Task<bool> ReadAsync(SqlDataReader dataReader, CancellationToken cancellationToken);
    }
}
