using System.Collections.Generic;
using System.Globalization;

namespace VideoOS.Utilities.Globalization
{
    /// <summary>
    /// Provider of Cultures.
    /// Manages the list of SupportedCultures used by the System.
    /// During startup, errors may occur when trying to query for available cultures. All those exceptions are registered
    /// internally and is available by public access through the property Exceptions after startup.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface ICultureProvider
    {
        /// <summary>
        /// Gets an IEnumerable of available supported cultures.
        /// </summary>
        IEnumerable<CultureInfo> SupportedCultures { get; }

        /// <summary>
        /// Gets an IEnumerable with all exceptions thrown during startup.
        /// </summary>
        IEnumerable<System.Exception> Exceptions { get; }
    }
}
