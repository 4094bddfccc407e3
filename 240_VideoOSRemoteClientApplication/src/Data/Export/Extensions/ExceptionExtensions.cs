/*
 * Turns an exception and its chain of inner exceptions into one line of text, outermost first, so
 * a whole failure chain can be logged in one string.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Extensions {
    using System;
    using System.Linq;
    using System.Text;

    internal static class ExceptionExtensions {
        /// <summary>
        /// Walks the InnerException chain, appending each type's full name, the first stack line in
        /// parentheses when a stack trace exists, and a "-&gt;" separator. An
        /// InvalidOperationException that wraps an IOException, neither of them thrown, gives
        /// "System.InvalidOperationException-&gt;System.IO.IOException". A null argument gives an
        /// empty string.
        /// </summary>
        public static string GetExceptionTypeHierarchy(this Exception exception) {
            var builder = new StringBuilder();
            while (exception != null) {
                builder.Append(exception.GetType().FullName ?? "");
                if (exception.StackTrace != null) {
                    // Only the first line is kept, which is the frame where that exception was
                    // thrown.
                    var firstStack = exception.StackTrace.Split(new [] {Environment.NewLine}, StringSplitOptions.None).FirstOrDefault();
                    if (firstStack != null) {
                        // If we have a PDB, this will often be a nice source code reference
                        builder.Append(" (from " + firstStack +")");
                    }
                }

                builder.Append("->");

                exception = exception.InnerException;
            }

            // cut last "->"
            if (builder.Length > 2) {
                // Every pass adds a trailing "->", so the last two characters are dropped. The
                // check leaves an empty builder alone when the input was null.
                builder.Length -= 2;
            }

            return builder.ToString();
        }
    }
}
