using System.Data;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database;

/// <summary>
/// A parameter of a <see cref="DatabaseCommand"/>; it wraps the <see cref="SqlParameter"/> that
/// the command sends.
/// </summary>
public sealed class DatabaseParameter
{
    public DatabaseParameter()
        : this(new SqlParameter())
    {
    }

    public DatabaseParameter(string parameterName, object value)
        : this(new SqlParameter(parameterName, value))
    {
    }

    public DatabaseParameter(string parameterName, SqlDbType sqlDbType)
        : this(new SqlParameter(parameterName, sqlDbType))
    {
    }

    public DatabaseParameter(string parameterName, SqlDbType sqlDbType, int size)
        : this(new SqlParameter(parameterName, sqlDbType, size))
    {
    }

    public DatabaseParameter(string parameterName, object value, int size)
        : this(new SqlParameter(parameterName, value) { Size = size })
    {
    }

    internal DatabaseParameter(SqlParameter parameter)
    {
        Parameter = parameter;
    }

    /// <summary>
    /// The wrapped parameter
    /// </summary>
    public SqlParameter Parameter { get; }

    public string ParameterName
    {
        get => Parameter.ParameterName;
        set => Parameter.ParameterName = value;
    }

    /// <summary>
    /// The value sent, or for output parameters the value returned after execution.
    /// </summary>
    public object Value
    {
        get => Parameter.Value;
        set => Parameter.Value = value;
    }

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

    public ParameterDirection Direction
    {
        get => Parameter.Direction;
        set => Parameter.Direction = value;
    }

    public bool IsNullable
    {
        get => Parameter.IsNullable;
        set => Parameter.IsNullable = value;
    }

    /// <summary>
    /// The type name of a table-valued parameter
    /// </summary>
    public string TypeName
    {
        get => Parameter.TypeName;
        set => Parameter.TypeName = value;
    }

    /// <summary>
    /// The type name of a user-defined type parameter (such as a geography)
    /// </summary>
    public string UdtTypeName
    {
        get => Parameter.UdtTypeName;
        set => Parameter.UdtTypeName = value;
    }

    public string SourceColumn
    {
        get => Parameter.SourceColumn;
        set => Parameter.SourceColumn = value;
    }
}
