using System.Diagnostics;
using Microsoft.Data.SqlClient;

namespace Calbevia.Patch.DbHotfixes.NET8.DbConnectionSlim;

/// <summary>
/// The one place that the wrappers' SQL calls pass through: a <see cref="SqlException"/> is traced
/// and reaches the caller unchanged.
/// </summary>
internal static class DatabaseHelper
{
    public static void WrapSqlException(Action action)
    {
        WrapSqlException<object?>(() =>
        {
            action();
            return null;
        });
    }

    public static T WrapSqlException<T>(Func<T> func)
    {
        try
        {
            return func();
        }
        catch (SqlException e)
        {
            Trace.WriteLine($"SQL error {e.Number}: {e.Message}");
            throw;
        }
    }

    public static async Task<T> WrapSqlExceptionAsync<T>(Func<Task<T>> func)
    {
        try
        {
            return await func();
        }
        catch (SqlException e)
        {
            Trace.WriteLine($"SQL error {e.Number}: {e.Message}");
            throw;
        }
    }
}
