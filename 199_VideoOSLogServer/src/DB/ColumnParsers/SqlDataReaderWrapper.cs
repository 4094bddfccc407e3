/*
 * Passes a SqlDataReader's async row advance and by-name column lookup through
 * ISqlDataReaderWrapper, so the column parsers read rows only through that interface.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace VideoOS.LogServer.DB.ColumnParsers
{
    internal class SqlDataReaderWrapper : ISqlDataReaderWrapper
    {
        private readonly SqlDataReader _sqlDataReader;

        public SqlDataReaderWrapper(SqlDataReader sqlDataReader)
        {
            if (sqlDataReader == null)
            {
                throw new ArgumentNullException("sqlDataReader");
            }

            _sqlDataReader = sqlDataReader;
        }

        public async Task<bool> ReadAsync()
        {
            return await _sqlDataReader.ReadAsync();
        }

        public object this[string name]
        {
            // A SQL NULL comes back as DBNull.Value, which the parsers' `as string` casts turn
            // into null.
            get { return _sqlDataReader[name]; }
        }
    }
}
