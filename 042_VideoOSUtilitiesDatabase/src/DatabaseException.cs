/*
 * Bridges SqlException into library types. An extension method copies each SqlError into a
 * DatabaseError. DatabaseException keeps an inner SqlException when given one and reports its
 * details, with fixed fallbacks when there is none.
 */
using System;
using System.Data.Common;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database;

internal static class SqlExceptionExtensions
{
    public static DatabaseError[] DatabaseErrors(this SqlException sqlException)
    {
        // Builds a new array on every call, in the same order as SqlException.Errors.
        var dbErrors = new DatabaseError[sqlException.Errors.Count];
        for (int i = 0; i < dbErrors.Length; i++)
        {
            dbErrors[i] = new DatabaseError(sqlException.Errors[i]);
        }

        return dbErrors;
    }
}

public class DatabaseException : DbException
{
    private readonly SqlException _sqlException;
    /// <summary>
    /// The fallback for Number and ErrorCode when no SqlException is wrapped.
    /// </summary>
    private static readonly int InternalError = 80000;
    private static readonly byte InternalErrorClass = 0x00;
    private static readonly DatabaseError[] EmptyDatabaseErrorArray = new DatabaseError[0];

    public DatabaseException()
    {
    }

    public DatabaseException(string message) : base(message)
    {
    }

    /// <summary>
    /// With an inner SqlException of number 50000 and class 16, the message "failed" becomes
    /// "failed error code 50000 class 16".
    /// </summary>
    public DatabaseException(string message, Exception innerException) : base(
        innerException is SqlException
            ? message + $" error code {((SqlException)innerException).Number} class {((SqlException)innerException).Class}"
            : message, innerException)
    {
        if (innerException is SqlException) _sqlException = innerException as SqlException;
    }

    public bool IsObjectNotFoundException => _sqlException?.Number == 208;

    public int Number => _sqlException?.Number ?? InternalError;

    public override int ErrorCode => _sqlException?.ErrorCode ?? InternalError;

    public byte Class => _sqlException?.Class ?? InternalErrorClass;

    public string Procedure => _sqlException?.Procedure ?? string.Empty;

    public int LineNumber => _sqlException?.LineNumber ?? 0;

    public string Server => _sqlException?.Server ?? string.Empty;

    public byte State => _sqlException?.State ?? InternalErrorClass;

    /// <summary>
    /// Without an inner SqlException this returns the shared empty array.
    /// </summary>
    public DatabaseError[] Errors => _sqlException?.DatabaseErrors() ?? EmptyDatabaseErrorArray;
}
