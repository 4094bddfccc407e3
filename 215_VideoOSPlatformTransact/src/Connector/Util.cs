using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Transact.Internal;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Connector
{
    /// <summary>
    /// Utility functions that you need occasionally.
    /// Calls the error and info functions in <see cref="VideoOS.Platform.Transact.Internal.Environment.Log"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public static class Util
    {
        /// <summary>
        /// Writes the specified text to the log.
        /// </summary>
        /// <param name="error">Whether this is an error message (info if false).</param>
        /// <param name="where">Who is calling the log - typically the own class - use this.GetType()</param>
        /// <param name="text">The message to write to the log</param>
        public static void Log(bool error, string where, string text)
        {
            // Goes straight to the shared platform log with no null check, so this throws a
            // NullReferenceException if the host has not set Environment.Log yet.
            if (error)
                Environment.Log.Error(where, text);
            else
                Environment.Log.Info(where, text);
        }
    }
}
