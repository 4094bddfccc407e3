/*
 * Defines the adapter's exception type; wrapping keeps the source exception's message and inner
 * exception, not the source itself.
 */
using System;

namespace VideoOS.Installer.SQLExpressAdapter
{
    class SqlExpressAdapterException : Exception
    {
        internal SqlExpressAdapterException(Exception exception)
            : base(exception.Message, exception.InnerException)
        {
        }
        internal SqlExpressAdapterException(string message)
            : base(message)
        {
        }

    }
}
