using System.Globalization;

namespace VideoOS.Installer.UI.Framework.Globalization
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Provides the cultures supported and the errors that occured while creating them
    /// </summary>
    [CLSCompliant(true)]
    public interface ICultureProvider
    {
        IEnumerable<CultureInfo> SupportedCultures { get; }

        /// <summary>
        /// Can be non-empty while SupportedCultures is populated, because failing names may be
        /// skipped.
        /// </summary>
        IEnumerable<Exception> Exceptions { get; }
    }
}
