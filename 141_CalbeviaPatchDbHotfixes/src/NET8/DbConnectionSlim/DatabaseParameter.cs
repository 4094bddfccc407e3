/*
 * Wraps a SqlParameter, either created here or passed in, and forwards SqlDbType and Size straight
 * to it, with Parameter exposing the underlying object.
 */
using System.Data;
using Microsoft.Data.SqlClient;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// Thin wrapper for <see cref="SqlParameter"/>.
/// </summary>
public sealed class DatabaseParameter
{
    public DatabaseParameter()
        : this(new SqlParameter())
    {
    }

    /// <summary>
    /// SqlParameter infers its type from the value given here, and setting SqlDbType afterwards
    /// overrides that.
    /// </summary>
    public DatabaseParameter(string parameterName, object value)
        : this(new SqlParameter(parameterName, value))
    {
    }

    public DatabaseParameter(SqlParameter parameter)
    {
        Parameter = parameter;
    }

    public SqlParameter Parameter { get; }

    public SqlDbType SqlDbType
    {
        get => Parameter.SqlDbType;
        set => Parameter.SqlDbType = value;
    }

    public int Size
    {
        get => Parameter.Size;
        set => Parameter.Size = value;
    }
}
