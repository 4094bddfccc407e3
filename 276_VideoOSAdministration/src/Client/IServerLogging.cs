using System.Globalization;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Interface to search and filter log objects.
    /// This relates to events created in the event sever and transferred to log server.
    /// </summary>
    public interface IServerLogging
    {
        /// <summary>
        /// This method is called by management clients to access the log.
        /// </summary>
        /// <param name="logQuery">Query for log object.</param>
        /// <returns>Log query results.</returns>
        LogQueryResult QueryLog(LogQuery logQuery);

        /// <summary>
        /// Query log object and export to CSV format.
        /// </summary>
        /// <param name="logQuery">Query for log object.</param>
        /// <param name="codePage">Codepage to use when exporting. Use either 65001 or Encoding.UTF8.CodePage for UTF-8</param>
        /// <param name="culture">CultureInfo to get export format from</param>
        byte[] QueryLogExport(LogQuery logQuery, int codePage, CultureInfo culture);

        /// <summary>
        /// Query log object and export to CSV format.
        /// </summary>
        /// <param name="logQuery">Query for log object.</param>
        /// <param name="codePage">Codepage to use when exporting. Use either 65001 or Encoding.UTF8.CodePage for UTF-8</param>
        /// <param name="cultureName">Name of the CultureInfo to get export format from</param>
        byte[] QueryLogExport(LogQuery logQuery, int codePage, string cultureName);

        /// <summary>
        /// Queries log object for field filter.
        /// </summary>
        /// <param name="logFilter">The log filter.</param>
        /// <returns>Log field query results</returns>
        LogEntryField[] QueryLogFilter(LogFilter logFilter);
    }
}
