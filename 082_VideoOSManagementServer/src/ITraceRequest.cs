using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for a request with tracing information
    /// </summary>
    public interface ITraceRequest
    {
        /// <summary>
        /// Returns whether tracing is enabled for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint to check.</param>
        /// <returns>True if enabled, otherwise false.</returns>
        bool IsTracing(int tracepoint);

        /// <summary>
        /// Trace a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="level">The tracing level.</param>
        /// <param name="area">The area, e.g. Schedule.</param>
        /// <param name="layer">The layer, e.g. Manager.</param>
        /// <param name="format">Tracing format.</param>
        /// <param name="args">Arguments to tracepoint.</param>
        void Trace(int tracepoint, TraceLevel level, string area, string layer, string format, params object[] args);

        /// <summary>
        /// Trace enter for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="area">The area, e.g. Schedule.</param>
        /// <param name="layer">The layer, e.g. Manager.</param>
        /// <param name="methodName">The method name.</param>
        void TraceEnter(int tracepoint, string area, string layer, [CallerMemberName] string methodName = null);

        /// <summary>
        /// Trace leave for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="area">The area, e.g. Schedule.</param>
        /// <param name="layer">The layer, e.g. Manager.</param>
        /// <param name="methodName">The method name.</param>
        void TraceLeave(int tracepoint, string area, string layer, [CallerMemberName] string methodName = null);

        /// <summary>
        /// Trace start of web request for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="area">The area, e.g. Schedule.</param>
        /// <param name="layer">The layer, e.g. Manager.</param>
        /// <param name="methodName">The method name.</param>
        void TraceWebRequestStart(int tracepoint, string area, string layer, string methodName);

        /// <summary>
        /// Trace end of web request for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="area">The area, e.g. Schedule.</param>
        /// <param name="layer">The layer, e.g. Manager.</param>
        /// <param name="methodName">The method name.</param>
        void TraceWebRequestStop(int tracepoint, string area, string layer, string methodName);

        /// <summary>
        /// Trace an exception for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="area">The area, e.g. Schedule.</param>
        /// <param name="layer">The layer, e.g. Manager.</param>
        /// <param name="ex">The exception.</param>
        void TraceException(int tracepoint, string area, string layer, Exception ex);

        /// <summary>
        /// Trace an exception for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="level">The tracing level.</param>
        /// <param name="area">The area, e.g. Schedule.</param>
        /// <param name="layer">The layer, e.g. Manager.</param>
        /// <param name="ex">The exception.</param>
        void TraceException(int tracepoint, TraceLevel level, string area, string layer, Exception ex);

        /// <summary>
        /// Trace a SQL execution for a specific tracepoint.
        /// </summary>
        /// <param name="tracepoint">The tracepoint.</param>
        /// <param name="dataSource">The datasource (server/ip or Network address).</param>
        /// <param name="database">The database which invoked the command.</param>
        /// <param name="operation">The name of the operation.</param>
        /// <param name="retries">Number of retires before the command suceeded/gave up.</param>
        /// <param name="success">If the command was a success.</param>
        /// <param name="executionTime">The execution time.</param>
        void TraceSql(int tracepoint, string dataSource, string database, string operation, short retries, bool success, int executionTime);
    }
}
