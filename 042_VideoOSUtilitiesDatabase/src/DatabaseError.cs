using System;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database;

/// <summary>
/// Read-only view over a SqlError exposing the fields the retry logic and callers inspect, chiefly
/// Number and Class.
/// </summary>
[Serializable]
public class DatabaseError
{
    // ReSharper disable once InconsistentNaming
    private readonly SqlError _sqlError;

    /// <summary>
    /// Every property forwards to this SqlError, so a null argument fails on first property access
    /// rather than here.
    /// </summary>
    public DatabaseError(SqlError sqlError)
    {
        _sqlError = sqlError;
    }

    /// <summary>
    /// Gets a number that identifies the type of error.
    /// </summary>
    public int Number
    {
        get
        {
            return _sqlError.Number;
        }
    }

    /// <summary>
    /// Gets a numeric error code from SQL Server that represents an error, warning or
    /// "no data found" message
    /// </summary>
    public byte State => _sqlError.State;

    /// <summary>
    /// Gets the severity level of the error returned from SQL Server.The class values are defined from
    /// 0 through 25.For more information, see Severities in
    /// Database Engine Errors.
    /// </summary>
    public byte Class => _sqlError.Class;

    /// <summary>
    /// Gets the name of the instance of the SQL Server database engine that generated the
    /// error.
    /// </summary>
    public string Server => _sqlError.Server;

    /// <summary>
    /// Gets the name of the provider that generated the error.
    /// </summary>
    public string Source => _sqlError.Source;

    /// <summary>
    /// Gets the name of the stored procedure or remote procedure call (RPC) that generated the error.
    /// </summary>
    public string Procedure => _sqlError.Procedure;

    /// <summary>
    /// Gets the one-based line number within a Transact-SQL command batch or stored procedure that
    /// contains the error. This allows the error to be easily located in the Transact-SQL code.
    /// </summary>
    public int LineNumber => _sqlError.LineNumber;

    /// <summary>
    /// Gets the text describing the error.
    /// </summary>
    public string Message => _sqlError.Message;
}
