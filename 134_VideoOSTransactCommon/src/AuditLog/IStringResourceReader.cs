/*
 * Looks up a named string for a culture, so AuditLogger can use another text source.
 */
using System.Globalization;

namespace VideoOS.Transact.Common.AuditLog
{
    public interface IStringResourceReader
    {
        string GetString(string name, CultureInfo culture);
    }
}
