/*
 * Forwards the DbDataReader members to one wrapped SqlDataReader and returns its results
 * unchanged. It also adds SqlClient-specific getters for SqlXml, SqlBinary and SqlGuid, plus
 * parameterless ReadAsync and NextResultAsync. No SqlException is converted here, so errors while
 * reading reach callers as SqlException. The wrapper owns the reader: disposal clears the field
 * and disposes the SqlDataReader once.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database;

public sealed class DatabaseDataReader : DbDataReader
{
    private SqlDataReader _sqlDataReader;

    /// <summary>
    /// Takes ownership of the given reader; it is not checked for null here.
    /// </summary>
    public DatabaseDataReader(SqlDataReader sqlDataReader)
    {
        _sqlDataReader = sqlDataReader;
    }

    /// <summary>
    /// The indexers return the SqlDataReader's values as they are, including DBNull.Value for SQL
    /// nulls.
    /// </summary>
    public override object this[int ordinal] => _sqlDataReader[ordinal];

    public override object this[string name] => _sqlDataReader[name];

    public override int Depth => _sqlDataReader.Depth;

    public override int FieldCount => _sqlDataReader.FieldCount;

    public override bool HasRows => _sqlDataReader.HasRows;

    public override bool IsClosed => _sqlDataReader.IsClosed;

    public override void Close()
    {
        _sqlDataReader.Close();
    }

    public override int RecordsAffected => _sqlDataReader.RecordsAffected;

    public override bool GetBoolean(int ordinal)
    {
        return _sqlDataReader.GetBoolean(ordinal);
    }

    public override byte GetByte(int ordinal)
    {
        return _sqlDataReader.GetByte(ordinal);
    }

    /// <summary>
    /// Offsets, buffer handling and the returned count are those of SqlDataReader.GetBytes;
    /// GetChars below works the same way.
    /// </summary>
    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
    {
        return _sqlDataReader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
    }

    public override char GetChar(int ordinal)
    {
        return _sqlDataReader.GetChar(ordinal);
    }

    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
    {
        return _sqlDataReader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
    }

    public override string GetDataTypeName(int ordinal)
    {
        return _sqlDataReader.GetDataTypeName(ordinal);
    }

    public override DateTime GetDateTime(int ordinal)
    {
        return _sqlDataReader.GetDateTime(ordinal);
    }

    public override decimal GetDecimal(int ordinal)
    {
        return _sqlDataReader.GetDecimal(ordinal);
    }

    public override double GetDouble(int ordinal)
    {
        return _sqlDataReader.GetDouble(ordinal);
    }

    public override IEnumerator GetEnumerator()
    {
        throw new NotImplementedException();
    }

    public override Type GetFieldType(int ordinal)
    {
        return _sqlDataReader.GetFieldType(ordinal);
    }

    public override float GetFloat(int ordinal)
    {
        return _sqlDataReader.GetFloat(ordinal);
    }

    public override Guid GetGuid(int ordinal)
    {
        return _sqlDataReader.GetGuid(ordinal);
    }

    public override short GetInt16(int ordinal)
    {
        return _sqlDataReader.GetInt16(ordinal);
    }

    public override int GetInt32(int ordinal)
    {
        return _sqlDataReader.GetInt32(ordinal);
    }

    public override long GetInt64(int ordinal)
    {
        return _sqlDataReader.GetInt64(ordinal);
    }

    public override string GetName(int ordinal)
    {
        return _sqlDataReader.GetName(ordinal);
    }

    public override int GetOrdinal(string name)
    {
        return _sqlDataReader.GetOrdinal(name);
    }

    public override string GetString(int ordinal)
    {
        return _sqlDataReader.GetString(ordinal);
    }

    public override object GetValue(int ordinal)
    {
        return _sqlDataReader.GetValue(ordinal);
    }

    public override int GetValues(object[] values)
    {
        return _sqlDataReader.GetValues(values);
    }

    public override bool IsDBNull(int ordinal)
    {
        return _sqlDataReader.IsDBNull(ordinal);
    }

    public override bool NextResult()
    {
        return _sqlDataReader.NextResult();
    }

    public override bool Read()
    {
        return _sqlDataReader.Read();
    }

    /// <summary>
    /// Returns the SqlDataReader's task directly without awaiting it, so no extra async state
    /// machine is added.
    /// </summary>
    public override Task<bool> ReadAsync(CancellationToken cancellationToken)
    {
        return _sqlDataReader.ReadAsync(cancellationToken);
    }

    public override Task<bool> NextResultAsync(CancellationToken cancellationToken)
    {
        return _sqlDataReader.NextResultAsync(cancellationToken);
    }

    /// <summary>
    /// A SqlClient-specific getter with no DbDataReader counterpart, reachable only through this
    /// type.
    /// </summary>
    public SqlXml GetSqlXml(int i)
    {
        return _sqlDataReader.GetSqlXml(i);
    }

    public override Stream GetStream(int i)
    {
        return _sqlDataReader.GetStream(i);
    }

    /// <summary>
    /// Awaits the SqlDataReader call; the overload below also passes a cancellation token.
    /// </summary>
    public async Task<bool> IsDBNullAsync(int i)
    {
        return await _sqlDataReader.IsDBNullAsync(i);
    }

    public async Task<bool> IsDBNullAsync(int ordinal, CancellationToken cancellationToken)
    {
        return await _sqlDataReader.IsDBNullAsync(ordinal, cancellationToken);
    }

    /// <summary>
    /// Only the first call with disposing true does any work. The field is nulled before disposal,
    /// so later calls skip it, and GC.SuppressFinalize runs once.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && _sqlDataReader != null)
        {
            var sq = _sqlDataReader;
            _sqlDataReader = null;
            sq.Dispose();
            GC.SuppressFinalize(this);
        }
    }

    public SqlBinary GetSqlBinary(int i)
    {
        return _sqlDataReader.GetSqlBinary(i);
    }

    public SqlGuid GetSqlGuid(int i)
    {
        return _sqlDataReader.GetSqlGuid(i);
    }

    /// <summary>
    /// These parameterless forms return the tasks of the SqlDataReader's own parameterless
    /// overloads.
    /// </summary>
    public Task<bool> ReadAsync()
    {
        return _sqlDataReader.ReadAsync();
    }

    public Task<bool> NextResultAsync()
    {
        return _sqlDataReader.NextResultAsync();
    }

    /// <summary>
    /// Hides the inherited Dispose for callers typed as DatabaseDataReader. It takes the same
    /// Dispose(true) path, so a second call does nothing.
    /// </summary>
    public new void Dispose()
    {
        Dispose(true);
    }
}
