/*
 * Runs a delegate and rethrows any SqlException as a DatabaseException, with the same message and
 * the SqlException as inner exception; other exceptions pass through. The async forms also catch a
 * SqlException raised while the awaited task completes.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Data.SqlClient;

namespace VideoOS.Utilities.Database;

internal static class DatabaseHelper
{
    public static void WrapSqlException(Action action)
    {
        try
        {
            action();
        }
        catch (SqlException e)
        {
            // The DatabaseException constructor adds the error number and class to this message.
            throw new DatabaseException(e.Message, e);
        }
    }

    public static T WrapSqlException<T>(Func<T> func)
    {
        try
        {
            return func();
        }
        catch (SqlException e)
        {
            throw new DatabaseException(e.Message, e);
        }
    }

    public static async Task WrapSqlExceptionAsync(Func<Task> action)
    {
        try
        {
            await action();
        }
        catch (SqlException e)
        {
            throw new DatabaseException(e.Message, e);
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
            throw new DatabaseException(e.Message, e);
        }
    }
}
