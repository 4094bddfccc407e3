/*
 * Wraps one SqlConnection built from the given connection string and runs stored procedures on it.
 * OpenAsync must finish before either Execute method is called, because both create their
 * SqlCommand on that shared connection. ExecuteReaderAsync hands the open SqlDataReader back to
 * the caller, who advances it through ReadAsync. Dispose releases the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Utilities.Validation;

namespace VideoOS.CUDAPlugin.Database
{
    public class SqlConnector : ISqlConnector
    {
        private SqlConnection _sqlConnection;
        private bool _disposed;

        private string _connectionString = string.Empty;

        public SqlConnector(string connectionString)
        {
            connectionString.NullCheck();
            _connectionString = connectionString;
            _sqlConnection = new SqlConnection(connectionString);
        }

        public async Task OpenAsync(CancellationToken cancellationToken)
        {
            await _sqlConnection.OpenAsync(cancellationToken).ConfigureAwait(false);
        }

        public async Task ExecuteNonQueryAsync(string name, SqlParameter[] parameters,
            CancellationToken cancellationToken)
        {
            name.NullCheck();
            using (var command = new SqlCommand(name, _sqlConnection))
            {
                command.CommandType = CommandType.StoredProcedure;
                // A null parameter array becomes an empty one, because AddRange throws on null.
                command.Parameters.AddRange(parameters ?? new SqlParameter[0]);
                await command.ExecuteNonQueryAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task<SqlDataReader> ExecuteReaderAsync(string name, SqlParameter[] parameters,
            CancellationToken cancellationToken)
        {
            name.NullCheck();
            using (var command = new SqlCommand(name, _sqlConnection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddRange(parameters ?? new SqlParameter[0]);
                // The command is disposed when the using block exits, after the reader is
                // obtained; the returned reader stays open for the caller to read and dispose.
                return await command.ExecuteReaderAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        public async Task<bool> ReadAsync(SqlDataReader dataReader, CancellationToken cancellationToken)
        {
            dataReader.NullCheck();
            return await dataReader.ReadAsync(cancellationToken).ConfigureAwait(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _sqlConnection.Dispose();
            }
        }
    }
}
