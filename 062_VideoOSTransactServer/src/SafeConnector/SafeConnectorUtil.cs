using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using VideoOS.Platform;

namespace VideoOS.Transact.Server.SafeConnector
{
    internal static class SafeConnectorUtil
    {
        /// <summary>
        /// Logs the thrown <paramref name="ex"/> and returns True
        /// unless <paramref name="ex"/> is an <see cref="OutOfMemoryException"/>.
        /// </summary>
        /// <param name="typeName">The <see cref="Type.FullName"/> of the Transact connector
        /// from which the exception was thrown.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object,System.Object)")]
        internal static bool HandleConnectorException(string typeName, Exception ex, [CallerMemberName]string memberName = "")
        {
            // Logged as an error with the full exception text, including stack and inner
            // exceptions; memberName comes from the caller, such as Init or Close.
            EnvironmentManager.Instance.Log(true, $"{typeName}.{memberName}", $"Transact connector threw exception:{Environment.NewLine}{ex}");
            // Out-of-memory is left to propagate because the process cannot be expected to
            // continue after it; every other exception counts as handled.
            return !(ex is OutOfMemoryException);
        }
    }
}
