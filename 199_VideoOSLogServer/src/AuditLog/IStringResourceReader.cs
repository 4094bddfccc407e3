using System.Globalization;

namespace VideoOS.LogServer.AuditLog
{
    /// <summary>
    /// String retriever for log messages.
    /// </summary>
    internal interface IStringResourceReader
    {
        /// <summary>
        /// Retrieves the string <paramref name="name"/> for the provided <paramref name="culture"/>.
        /// </summary>
        /// <param name="name">Name of the string.</param>
        /// <param name="culture">For which culture to retrieve the string.</param>
        /// <returns>The string for the culture.</returns>
        string GetString(string name, CultureInfo culture);
    }
}
