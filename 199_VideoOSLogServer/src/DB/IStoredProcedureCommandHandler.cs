using Microsoft.Data.SqlClient;
using System.Threading.Tasks;

namespace VideoOS.LogServer.DB
{
    /// <summary>
    ///     Interface for a handler for working with stored procedures returning (i.e. not queries).
    /// </summary>
    internal interface IStoredProcedureCommandHandler
    {
        /// <summary>
        ///     Infinite timeout, as recommended by msdn for <see cref="SqlCommand.CommandTimeout" />.
        /// </summary>
        int InfiniteTimeout { get; }

        /// <summary>
        ///     Executes the named stored procedure asynchronically using the provided parameters.
        /// </summary>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        Task ExecuteWithParameters(string procedureName, SqlParameter[] sqlParameters);

        /// <summary>
        ///     Executes the named stored procedure asynchronically using the provided parameters and timeout.
        /// </summary>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        /// <param name="commandTimeout">Duration of the command. Default value is 30 seconds. Specify To use <see langword="null" /> <see cref="InfiniteTimeout" /> for no timeout.</param>
        Task ExecuteWithParameters(string procedureName, SqlParameter[] sqlParameters, int? commandTimeout);


        /// <summary>
        ///     Executes the named stored procedure asynchronically using the provided parameters.
        /// </summary>
        /// <typeparam name="T">The return type of the procedure.</typeparam>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        /// <param name="returnParamName">Name of the return parameter.</param>
        /// <returns>The return value of the procedure as it exists in the SqlDataReader.</returns>
        Task<T> ExecuteWithParameters<T>(string procedureName, SqlParameter[] sqlParameters, string returnParamName);

        /// <summary>
        ///     Executes the named stored procedure asynchronically using the provided parameters.
        /// </summary>
        /// <typeparam name="T">The return type of the procedure.</typeparam>
        /// <param name="procedureName">
        ///     Name of the procedure. Can include scheme.  Example: "dbo.p_ReadLogs" or just
        ///     "p_ReadLogs".
        /// </param>
        /// <param name="sqlParameters">Parameters used in the procedure.</param>
        /// <param name="returnParamName">Name of the return parameter.</param>
        /// <param name="commandTimeout">Duration of the command. Default value is 30 seconds. Specify To use <see langword="null" /> <see cref="InfiniteTimeout" /> for no timeout.</param>
        /// <returns>The return value of the procedure as it exists in the SqlDataReader.</returns>
        Task<T> ExecuteWithParameters<T>(string procedureName, SqlParameter[] sqlParameters, string returnParamName, int? commandTimeout);
    }
}
