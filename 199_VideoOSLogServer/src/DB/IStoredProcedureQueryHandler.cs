using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Threading.Tasks;
using VideoOS.LogServer.DB.ColumnParsers;

namespace VideoOS.LogServer.DB
{
    /// <summary>
    ///     Interface for a handler for working with stored procedures returning query results.
    /// </summary>
    internal interface IStoredProcedureQueryHandler
    {
        /// <summary>
        ///     Executes the named stored procedure asynchonically using the provided parameters,
        ///     and returns the queried count of server instances
        /// </summary>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        Task<int> QueryInstanceCount(string procedureName, SqlParameter[] sqlParameters);

        /// <summary>
        ///     Executes the named stored procedure asynchonically using the provided parameters,
        ///     and returns the queried count of server instances. Allows for specifying the
        ///     timeout for the query.
        /// </summary>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        /// <param name="timeout">Query timeout in ms. Specify To use <see langword="null" /> <see cref="IStoredProcedureCommandHandler.InfiniteTimeout"/> for no timeout.</param>
        Task<int> QueryInstanceCount(string procedureName, SqlParameter[] sqlParameters, int? timeout);


        /// <summary>
        ///     Executes the named stored procedure asynchonically using the provided parameters.
        /// </summary>
        /// <typeparam name="T">The returning type of the query.</typeparam>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        /// <param name="columnParser">
        ///     For parsing result sets by column. If
        ///     <see langword="null" /> the first implementation of <see cref="IColumnParser{T}" /> will be
        ///     tried for with <typeparamref name="T" />.
        /// </param>
        Task<IEnumerable<T>> QueryWithParameters<T>(string procedureName, SqlParameter[] sqlParameters, IColumnParser<T> columnParser);

        /// <summary>
        ///     Executes the named stored procedure asynchonically using the provided parameters and timeout.
        /// </summary>
        /// <typeparam name="T">The returning type of the query.</typeparam>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        /// <param name="columnParser">
        ///     For parsing result sets by column. If
        ///     <see langword="null" /> the first implementation of <see cref="IColumnParser{T}" /> will be
        ///     tried for with <typeparamref name="T" />.
        /// </param>
        /// <param name="timeout">Query timeout in ms. Specify To use <see langword="null" /> <see cref="IStoredProcedureCommandHandler.InfiniteTimeout"/> for no timeout.</param>
        Task<IEnumerable<T>> QueryWithParameters<T>(string procedureName, SqlParameter[] sqlParameters, IColumnParser<T> columnParser, int? timeout);
    }
}
