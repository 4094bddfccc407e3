namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    
    
    /// <summary>
    /// Provides information about supported cultures.
    /// </summary>
    [CLSCompliant(true)]
    public interface ICultureProvider {
        
        /// <summary>
        /// Gets a collection of supported cultures.
        /// </summary>
        IEnumerable<CultureInfo> SupportedCultures { get; }
        
        /// <summary>
        /// Gets a collection of exceptions from supported cultures
        /// </summary>
        IEnumerable<Exception> Exceptions { get; }
    }
}
