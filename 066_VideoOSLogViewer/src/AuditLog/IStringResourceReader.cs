/*
 * Looks up a named resource string for a specific culture; a reader can be injected into
 * AuditLogger.
 */
using System.Globalization;

namespace VideoOS.LogViewer.AuditLog
{
    internal interface IStringResourceReader
    {
        string GetString(string name, CultureInfo culture);
    }
}
