using System;

namespace VideoOS.LogViewer.Export
{
    /// <summary>
    /// Handles the instances creation of different log exporter types.
    /// </summary>
    internal class ExportHandlerFactory : IExportHandlerFactory
    {
        private readonly UI.ViewModels.ITab _selectedTab;
        private readonly VideoOS.Diagnostics.Logging.ILog _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportHandlerFactory"/> class.
        /// </summary>
        /// <param name="selectedTab">The selected tab.</param>
        /// <param name="logger">The logger.</param>
        /// <exception cref="System.ArgumentNullException">logger</exception>
        /// <exception cref="ArgumentNullException">selectedTab</exception>
        public ExportHandlerFactory(UI.ViewModels.ITab selectedTab,VideoOS.Diagnostics.Logging.ILog logger)
        {
            // Both arguments are checked before either field is set, so a failed construction
            // leaves no half-initialized factory.
            if (selectedTab == null) throw new ArgumentNullException("selectedTab");
            if (logger == null) throw new ArgumentNullException("logger");
            _selectedTab = selectedTab;
            _logger = logger;
        }

        /// <summary>       
        /// Creates an instance of <see cref="CSVExportHandler"/>.
        /// </summary>
        /// <returns>An instance of the class implementing the <see cref="IExportHandler"/> interface.</returns>
        public IExportHandler CreateCSVExportHandler()
        {
            // Each CSV exporter gets its own audit logger, so message registration with the Log
            // Server is tracked per exporter rather than shared.
            var auditLogger = new AuditLog.AuditLogger(_logger);
            return new CSVExportHandler(_selectedTab, _logger, auditLogger);
        }
    }
}
